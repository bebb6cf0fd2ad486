/*
 * Rebuilds a scene from line-based text held in whirld.data, or from the default.utw resource when
 * that is null, and writes a scene back into whirld.data in the same form. Each line is split on
 * semicolons: the first field names a scene object or resource, or one of the kinds msh, txt and
 * ter, and later fields carry position, rotation and scale as comma triples, or a data source.
 * Load is a coroutine that yields while downloads finish. The objects table is shared with Save,
 * which consults it to decide which names need mesh export and child recursion.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.IO;

[System.Serializable]
public class WhirldUTW
{
    public Whirld whirld;
    /// <summary>
    /// Maps an object name to its GameObject; Load keeps the first object seen under each name, and
    /// Save records each name it has handled.
    /// </summary>
    public Hashtable objects = new Hashtable();
    /// <summary>
    /// Maps a txt line's second field to a new empty GameObject; ter lines look their texture up
    /// here by their sixth field.
    /// </summary>
    public Hashtable Texts = new Hashtable();
    public Array txtArr = new Array();
    /// <summary>
    /// Meshes read from msh lines, in file order.
    /// </summary>
    public Array mshArr = new Array();
    public Array trnArr = new Array();
    public int readChr;
	
	public WhirldUTW(Whirld lnk) {
		whirld = lnk;
	}
	
	public IEnumerator Load(){
    	TextAsset file = (TextAsset)Resources.Load("default.utw");	// Level files come through as text.
		string[] lines;
		
        // Text already in whirld.data wins over the bundled resource; with neither, the status
        // becomes WWWError and the coroutine ends before touching the scene.
        if(whirld.data != null){ 
			lines = whirld.data.Split("\n"[0]);
		} else {
	        if(file){
	            lines = file.text.Split("\n"[0]);
	        }else{
				whirld.info = "Error Loading";
				whirld.status = WorldLoadCode.WWWError;
	            Debug.Log("Error Loading");
				yield break;
	        }
		}
		        
		// Clearing here keeps entries from an earlier load from answering this load's terrain
		// lookups.
		Texts.Clear();
			
		GameObject g;
		foreach(string li in lines){
	        string[] li2 = li.Split(";"[0]);
	        // Blank lines, including the empty piece after a final newline, have an empty first
	        // field and are skipped.
	        if(li2[0] != ""){
	            // An existing scene object with this name is reused; only when none exists is the
	            // same-named resource instantiated at the origin.
	            g = GameObject.Find(li2[0]);
				Debug.Log(li2[0]);
				
				if(g == null){
					if(li2[0] != "txt"){
						g = (GameObject)GameObject.Instantiate(Resources.Load(li2[0]), new Vector3(0,0,0), new Quaternion(0,0,0,0));
						g.name = li2[0];
					}
				}
				
	            if(g != null && objects[g.name] == null){ objects[g.name] = g; }
				
				// For example 'Tree;1,2,3;0,90,0;1,1,1' places Tree at (1,2,3), turns it 90
				// degrees about Y and keeps unit scale.
				if(li2.Length > 3 && (li2[0] != "msh" && li2[0] != "txt" && li2[0] != "ter")){
					g.transform.localPosition = new Vector3(UnityBuiltins.parseFloat(li2[1].Split(","[0])[0]), UnityBuiltins.parseFloat(li2[1].Split(","[0])[1]), UnityBuiltins.parseFloat(li2[1].Split(","[0])[2]));
					g.transform.rotation = Quaternion.Euler(UnityBuiltins.parseFloat(li2[2].Split(","[0])[0]), UnityBuiltins.parseFloat(li2[2].Split(","[0])[1]), UnityBuiltins.parseFloat(li2[2].Split(","[0])[2]));
					g.transform.localScale = new Vector3(UnityBuiltins.parseFloat(li2[3].Split(","[0])[0]), UnityBuiltins.parseFloat(li2[3].Split(","[0])[1]), UnityBuiltins.parseFloat(li2[3].Split(","[0])[2]));
				}
				
				if(li2[0] == "msh"){	// These are added seperately.
					string url = li2[1];
					
		            if(url.StartsWith("http://")){
						var mesh = new WWW(url);
						yield return mesh;
						
						mshArr.Add(MeshDeserializer.ReadMesh(mesh));
					} else {
						url += ".utm";
						// A path resolving outside the working directory is skipped unread, and
						// the remaining lines still load.
						string meshPath = ResolveMeshPath(url);
						if(meshPath == null){
							Debug.Log("Mesh path outside world folder: " + url);
							continue;
						}
						FileStream stream = new FileStream(meshPath, FileMode.Open);
						// Disposing the reader also closes the underlying stream.
						using(BinaryReader reader = new BinaryReader(stream))
				   		{
				   			mshArr.Add(MeshDeserializer.ReadMesh(reader));
				   		}
				   	}
				}

	            if(li2[0] == "txt"){	// Again, separate.
					g = new GameObject();
					Texts[li2[1]] = g;
                }
				
				if(li2[0] == "ter"){			
					// Slash-separated settings: entry 0 is the size, 1 the heightmap resolution, 2
					// the detail resolution, 4 the height mode, and 5 to 7 tune generated heights.
					string[] sets = li2[3].Split("/"[0]);			
					// The coroutine waits for this download in every mode, though only raw reads
					// its bytes.
					var mydat = new WWW(li2[1]);
					yield return mydat;
						
					Debug.Log("Terrain Set Start ok");
					var tld = new TerrainData();
					tld.heightmapResolution = UnityBuiltins.parseInt(sets[1]);
					tld.SetDetailResolution(UnityBuiltins.parseInt(sets[2]), 16);
					tld.size = WhirldLib.Vector3Match(sets[0]);
	
					int noise = UnityBuiltins.parseInt(sets[5]);
					// Grid centre by integer division: a resolution of 129 gives 64.
					int curr = UnityBuiltins.parseInt(sets[1]) / 2;
					float[,] hmap = tld.GetHeights(0, 0, UnityBuiltins.parseInt(sets[1]), UnityBuiltins.parseInt(sets[1]));
					int i,j;

					// raw maps the byte at j*res+i to hmap[i,j], scaled into 0..1, so 255 is full
					// height and 51 is 0.2.
					if(sets[4] == "raw"){
						int res = tld.heightmapResolution;
						hmap = new float[res,res];
						for (i = 0; i < res; i+=1) {
							for (j = 0; j < res; j+=1) {
								hmap[i, j] = mydat.bytes[(j * res) + i]/255.0f;
							}
						}
	                    tld.SetHeights(0, 0, hmap);
					} else if(sets[4] == "waveform") {
						for (i = 0; i < UnityBuiltins.parseInt(sets[1]); i+=1) {
							for (j = 0; j < UnityBuiltins.parseInt(sets[1]); j+=1) {
								// Entry 7 divided by the squared distance from the centre, raised
								// to the Perlin value over entry 6 and then to entry 7, all over
								// entry 5 times one million.
								hmap[j, i] = UnityBuiltins.parseInt(sets[7]) / Mathf.Pow(
									Mathf.Pow(
										Mathf.Pow(j - curr, 2) + Mathf.Pow(i - curr, 2)
									, WhirldLib.perlin((float)i / curr, (float)j / curr) / UnityBuiltins.parseInt(sets[6])), UnityBuiltins.parseInt(sets[7]))
								/ (noise * 1000000.0f);
							}
						}
						
						for (i = 0; i < UnityBuiltins.parseInt(sets[1]); i+=1) {
							for (j = 0; j < UnityBuiltins.parseInt(sets[1]); j+=1) {
								// Divides every sample by 2 to the power 14 minus curr/4; at
								// resolution 129 that is 2 to the -2, so samples are multiplied by
								// four.
								hmap[j, i] = hmap[j, i] / Mathf.Pow(2, 4 + 10 - (curr / 4));
							}
						}
											
						tld.SetHeights(0, 0, hmap);
					}else{
	                    tld.SetHeights(0, 0, WhirldLib.HmapDigest(WhirldLib.perlin(UnityBuiltins.parseInt(sets[1]), UnityBuiltins.parseInt(sets[1]) / UnityBuiltins.parseInt(sets[5])), UnityBuiltins.parseInt(sets[1])));
					}
					
					// The sixth field names a Texts entry, which is splatted only when it is a
					// square Texture2D.
					if(Texts.Contains(li2[5])){ 
	    				var terText = Texts[li2[5]] as Texture2D;
						if(terText?.GetType() == typeof(Texture2D) && (terText.width == terText.height)){ 
		    				Splatt.SplattTerrain(tld, terText);	// Texture splatt
	    				}
	    			}
	    				
					// Post terrain calls
					TerrainCollider tc = (TerrainCollider)g.AddComponent(typeof(TerrainCollider));
					tc.terrainData = tld;
					
					objects[g.name] = g;
				}
	        }
		}	
    }
    
	/// <summary>
	/// Returns the full path only when it stays inside the working directory, else null; with base
	/// /game/, '../x.utm' becomes /x.utm and yields null, and the added trailing separator keeps a
	/// sibling folder like /gameX from matching.
	/// </summary>
	private static string ResolveMeshPath(string path){
		string baseDir = Path.GetFullPath(Directory.GetCurrentDirectory());
		if(!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())){
			baseDir += Path.DirectorySeparatorChar;
		}
		string full = Path.GetFullPath(Path.Combine(baseDir, path));
		return full.StartsWith(baseDir, System.StringComparison.Ordinal) ? full : null;
	}
    
	public void Save(){	
		Save(null);
	}
	
	/// <summary>
	/// Appends one line per direct child of trobj, or of the world when trobj is null; a child
	/// whose name is neither in objects nor a loadable resource is recursed into, so its own
	/// children follow it.
	/// </summary>
	public void Save(Transform trobj){
	
		foreach(Transform tr in (trobj != null ? trobj : whirld.world.transform)){
			// Position and scale are local but rotation is world rotation; identity rotation and
			// unit scale are written as 0,0,0 and 1,1,1.
			whirld.data += tr.gameObject.name + ";" + tr.localPosition.x + "," + tr.localPosition.y + "," + tr.localPosition.z + ";" + (tr.rotation != Quaternion.identity ? tr.rotation.eulerAngles.x + "," + tr.rotation.eulerAngles.y + "," + tr.rotation.eulerAngles.z : "0,0,0") + ";" + (tr.localScale != Vector3.one ? tr.localScale.x + "," + tr.localScale.y + "," + tr.localScale.z : "1,1,1") + "\n";
			
			if(!objects.ContainsKey(tr.gameObject.name)){
				var isResource = Resources.Load(tr.gameObject.name);
				if(!isResource){
					var mshFilter = (MeshFilter)tr.gameObject.GetComponent(typeof(MeshFilter));
					if (mshFilter){
						// Prepending puts msh lines before the object lines in the saved text; the
						// mesh file is written under the same name.
						whirld.data = "msh;http://domain.com/" + tr.gameObject.name + ".utm\n" + whirld.data;
						MeshSerializer.WriteMeshToFileForWeb(mshFilter.mesh, tr.gameObject.name + ".utm", false);
					}

					Save(tr);
				}
				// Recording the name, even with a null resource, stops later children of that name
				// from being exported or recursed into again.
				objects.Add(tr.gameObject.name, isResource);
			}
		}
		
		// Only the outermost call reports success, since recursive calls pass a transform.
		if(trobj == null){
			whirld.info = "World Saved";
			whirld.status = WorldLoadCode.Success;
		}
	}
	
	/// <summary>
	/// Builds a mesh from space-separated records v, n, u and t; vertex, normal and uv records
	/// append in order, while each t record replaces the whole index list, so only the last counts,
	/// e.g. 't 0 1 2' gives one triangle.
	/// </summary>
	public void MeshRead(GameObject o, Array dat){
		Mesh m = new Mesh();
		Array verts = new Array();
		Array norms = new Array();
		Array uvs = new Array();
		int[] tris = null;
		
		foreach(string dt in dat){
			string[] d = dt.Split(" "[0]);
			if(d[0] == "v"){
				verts.Add(new Vector3(UnityBuiltins.parseFloat(d[1]), UnityBuiltins.parseFloat(d[2]), UnityBuiltins.parseFloat(d[3])));
			}else if(d[0] == "n"){
				norms.Add(new Vector3(UnityBuiltins.parseFloat(d[1]), UnityBuiltins.parseFloat(d[2]), UnityBuiltins.parseFloat(d[3])));
			}else if(d[0] == "u"){
				uvs.Add(new Vector2(UnityBuiltins.parseFloat(d[1]), UnityBuiltins.parseFloat(d[2])));
			}else if(d[0] == "t"){
				var i = 1;
				tris = new int[d.Length - 1];
				while(i < d.Length){
			    	tris[i - 1] = UnityBuiltins.parseInt(d[i]);
					i++;
				}
			}
		}
		
		m.vertices = (Vector3[])verts.ToBuiltin(typeof(Vector3));
		m.normals = (Vector3[])norms.ToBuiltin(typeof(Vector3));
		m.uv = (Vector2[])uvs.ToBuiltin(typeof(Vector2));
		m.triangles = tris;
		
		// The filter and collider share the same mesh instance.
		o.AddComponent(typeof(MeshFilter));
		((MeshFilter)o.GetComponent(typeof(MeshFilter))).mesh = m;
		o.AddComponent(typeof(MeshRenderer));
		
		o.AddComponent(typeof(MeshCollider));
		((MeshCollider)o.GetComponent(typeof(MeshCollider))).mesh = m;
	}
	
	public void Main(){
	
	}
}
