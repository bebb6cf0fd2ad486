/*
 * Loads or saves the world text in data through a WhirldUTW that holds a reference back to this
 * component, and reports the result in status and info.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Whirld : MonoBehaviour
{
	public string data;
	public string info;
	public WorldLoadCode status = WorldLoadCode.Idle;
	public WorldFormats format = WorldFormats.UTW;
	public GameObject world;
	public WhirldUTW utw;

	public Whirld() {
		utw = new WhirldUTW(this);
	}

	public IEnumerator Load(){
		status = WorldLoadCode.Working;
		if(format != WorldFormats.UTW){
			status = WorldLoadCode.formatUnsupported;
			info = "World format " + format + " is not supported";
			yield break;
		}
		IEnumerator loading = utw.Load();
		while(loading.MoveNext()){
			yield return loading.Current;
		}
		// Success only replaces a status that is still Working, so any other status set while
		// loading stays.
		if(status == WorldLoadCode.Working){
			status = WorldLoadCode.Success;
			info = "World Loaded";
		}
	}

	public void Save(){
		data = "";
		utw.Save();
	}
}
