/*
 * Checks the loading screen and a world's loading and saving by running each coroutine to its end
 * on one thread, then comparing the objects, texts, meshes and terrain heights left behind with
 * the values written in.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the scene and the current folder, run one at a time.
public class WorldTests {
	public WorldTests() {
		// xUnit makes a new instance for each test, so each test starts in a fresh temporary
		// folder and files like tri.utm or hut.utm never carry over.
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
	}

	/// <summary>
	/// No engine steps coroutines here, so Load is driven by calling MoveNext until it returns
	/// false.
	/// </summary>
	static Whirld Load(string data, WorldFormats format = WorldFormats.UTW) {
		Whirld whirld = (Whirld)new GameObject().AddComponent(typeof(Whirld));
		whirld.world = new GameObject();
		whirld.data = data;
		whirld.format = format;
		IEnumerator load = whirld.Load();
		while (load.MoveNext()) {}
		return whirld;
	}

	[Fact]
	public void LoadingScreenShowsProgressThenLoadsLevel1() {
		Init init = (Init)new GameObject().AddComponent(typeof(Init));
		init.txt = new GUIText();
		// 0.456 is expected as 46%, rounded from 45.6, and the level stays 0 until progress
		// reaches 1.
		Application.streamProgress = 0.456f;
		init.Update();
		Assert.Equal("46%", init.txt.text);
		Assert.Equal(0, Application.loadedLevel);
		Application.streamProgress = 1;
		init.Update();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LoadPlacesObjectsTextsMeshesAndTerrains() {
		Mesh tri = new Mesh { vertices = new[] { new Vector3(1, 2, 3) }, normals = new Vector3[0], uv = new Vector2[0], triangles = new[] { 0 } };
		MeshSerializer.WriteMeshToFileForWeb(tri, "tri.utm", false);
		File.WriteAllBytes("hills.raw", new byte[] { 0, 51, 102, 255 });
		// Four lines: an object with position, rotation and scale, a text, a mesh read from
		// tri.utm, and a terrain whose heights come from hills.raw.
		Whirld whirld = Load("ground;1,2,3;0,90,0;2,2,2\ntxt;sign\nmsh;tri\nter;file://hills.raw;0;8,4,8/2/16/0/raw/1/1/1;0;sign\n");

		Assert.Equal(WorldLoadCode.Success, whirld.status);
		Transform ground = ((GameObject)whirld.utw.objects["ground"]).transform;
		Assert.Equal(new Vector3(1, 2, 3), ground.localPosition);
		Assert.Equal(new Vector3(0, 90, 0), ground.rotation.eulerAngles);
		Assert.Equal(new Vector3(2, 2, 2), ground.localScale);
		Assert.True(whirld.utw.Texts.Contains("sign"));
		Assert.Equal(tri.vertices, ((Mesh)whirld.utw.mshArr[0]).vertices);
		TerrainCollider collider = (TerrainCollider)((GameObject)whirld.utw.objects["ter"]).GetComponent(typeof(TerrainCollider));
		Assert.Equal(new Vector3(8, 4, 8), collider.terrainData.size);
		// Each byte is divided by 255 and the first index runs fastest: byte 1 (51) lands at [1,0]
		// and byte 2 (102) at [0,1].
		Assert.Equal(new float[,] { { 0, 102 / 255f }, { 51 / 255f, 1 } }, collider.terrainData.GetHeights(0, 0, 2, 2));
		collider.gameObject.name = "";	// so that the next ter line makes a terrain of its own

		// An empty address with waveform makes heights without any file, and a 5 by 5 grid is read
		// back.
		collider = (TerrainCollider)((GameObject)Load("ter;;0;1,1,1/5/16/0/waveform/1/1/1;0;x").utw.objects["ter"]).GetComponent(typeof(TerrainCollider));
		float[,] wave = collider.terrainData.GetHeights(0, 0, 5, 5);
		Assert.NotEqual(wave[0, 1], wave[1, 0]);	// equally far from the centre, but the noise differs
	}

	[Fact]
	public void LoadSkipsMeshOutsideFolderAndRefusesOtherFormats() {
		// A mesh name that climbs out of the folder with .. is skipped, yet the load still
		// succeeds.
		Whirld whirld = Load("msh;../outside\n");
		Assert.Equal(WorldLoadCode.Success, whirld.status);
		Assert.Empty(whirld.utw.mshArr);
		Assert.Equal(WorldLoadCode.formatUnsupported, Load("tower;0,0,0;0,0,0;1,1,1", WorldFormats.BZW).status);
	}

	[Fact]
	public void SaveWritesWorldLinesAndMeshesThatLoadReadsBack() {
		Whirld whirld = Load("");
		GameObject tower = (GameObject)Object.Instantiate(Resources.Load("tower"), new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
		tower.transform.parent = whirld.world.transform;
		GameObject hut = new GameObject("hut");
		// Three vertices, normals and uvs and one triangle, given as v, n, u and t lines.
		whirld.utw.MeshRead(hut, new UnityScript.Lang.Array { "v 0 0 0", "v 1 0 0", "v 0 1 0", "n 0 0 1", "n 0 0 1", "n 0 0 1", "u 0 0", "u 1 0", "u 0 1", "t 0 1 2" });
		hut.transform.parent = whirld.world.transform;
		// A child of hut checks that nested objects are saved after their parent.
		new GameObject("door").transform.parent = hut.transform;

		whirld.Save();
		Assert.Equal("msh;http://domain.com/hut.utm\ntower;1,2,3;0,90,0;1,1,1\nhut;0,0,0;0,0,0;1,1,1\ndoor;0,0,0;0,0,0;1,1,1\n", whirld.data);
		Assert.Equal(WorldLoadCode.Success, whirld.status);
		Assert.Equal("World Saved", whirld.info);
		whirld.data = whirld.data.Split('\n', 2)[1];	// the mesh line's host is a placeholder
		IEnumerator reload = whirld.Load();
		while (reload.MoveNext()) {}
		Assert.Equal(WorldLoadCode.Success, whirld.status);
		Mesh made = ((MeshFilter)hut.GetComponent(typeof(MeshFilter))).mesh;
		Mesh read = (Mesh)Load("msh;hut").utw.mshArr[0];
		Assert.Equal(made.vertices, read.vertices);
		Assert.Equal(made.triangles, read.triangles);
	}
}
