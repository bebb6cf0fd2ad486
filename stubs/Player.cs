// Stand-in for the Unity player: plays the host's part for the scripts in src/, printing what happens.
using UnityEngine;
using System.Collections;
using System.IO;

public class Player {
	public static void Main(string[] args) {
		// Scene 0: the loading screen, while level 1 streams in a quarter a frame.
		GameObject scene0 = new GameObject();
		Init init = (Init)scene0.AddComponent(typeof(Init));
		init.txt = (GUIText)scene0.AddComponent(typeof(GUIText));
		for (int frame = 0; Application.loadedLevel != 1; frame++) {
			Application.streamProgress = frame / 4f;
			init.Update();
			if (Application.loadedLevel != 1) Debug.Log(init.txt.text);
		}

		// Level 1: load the world, arrange what it made under the world, and save it.
		Whirld whirld = (Whirld)new GameObject().AddComponent(typeof(Whirld));
		whirld.world = new GameObject();
		whirld.data = args.Length > 0 ? File.ReadAllText(args[0]) : null;
		IEnumerator load = whirld.Load();
		while (load.MoveNext()) {}
		Debug.Log(whirld.status + ": " + whirld.info);
		foreach (GameObject g in whirld.utw.objects.Values) g.transform.parent = whirld.world.transform;
		whirld.Save();
		Debug.Log(whirld.data);
		Debug.Log(whirld.status + ": " + whirld.info);
	}
}
