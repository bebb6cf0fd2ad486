using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WhirldLib
{
	public static Vector3 Vector3Match(string s){
		string[] v = s.Split(","[0]);
		return new Vector3(UnityBuiltins.parseFloat(v[0]), UnityBuiltins.parseFloat(v[1]), UnityBuiltins.parseFloat(v[2]));
	}

	// Smooth value noise between 0 and 1; at whole coordinates it is the lattice's value, never 0.
	public static float perlin(float x, float y){
		int xi = (int)System.Math.Floor(x), yi = (int)System.Math.Floor(y);
		float fx = x - xi, fy = y - yi;
		fx = fx * fx * (3 - 2 * fx);
		fy = fy * fy * (3 - 2 * fy);
		float low = Lattice(xi, yi) + (Lattice(xi + 1, yi) - Lattice(xi, yi)) * fx;
		float high = Lattice(xi, yi + 1) + (Lattice(xi + 1, yi + 1) - Lattice(xi, yi + 1)) * fx;
		return low + (high - low) * fy;
	}

	// A res by res heightmap of noise, read from the place in the noise that the value picks.
	public static float[,] HmapDigest(float value, int res){
		float[,] hmap = new float[res, res];
		for(int i = 0; i < res; i++){
			for(int j = 0; j < res; j++){
				hmap[i, j] = perlin(value * 1000 + i / 8.0f, j / 8.0f);
			}
		}
		return hmap;
	}

	static float Lattice(int x, int y){
		int h = (x * 374761393 + y * 668265263 + 1013904223) * 1274126177;
		return (((h ^ h >> 16) & 0xffff) + 1) / 65537.0f;
	}
}
