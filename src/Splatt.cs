using UnityEngine;

[System.Serializable]
public class Splatt
{
	// Lays the texture once over the whole terrain.
	public static void SplattTerrain(TerrainData tld, Texture2D tex){
		SplatPrototype splat = new SplatPrototype();
		splat.texture = tex;
		splat.tileSize = new Vector2(tld.size.x, tld.size.z);
		tld.splatPrototypes = new SplatPrototype[]{ splat };
	}
}
