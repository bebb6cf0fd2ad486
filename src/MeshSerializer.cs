using UnityEngine;
using System.IO;

// Writes a mesh as .utm: vertices, normals, uvs and triangles, each a count and then its numbers.
[System.Serializable]
public class MeshSerializer
{
	public static void WriteMeshToFileForWeb(Mesh mesh, string filename, bool saveTangents){
		using(BinaryWriter writer = new BinaryWriter(File.Create(filename))){
			WriteVectors(writer, mesh.vertices);
			WriteVectors(writer, mesh.normals);
			writer.Write(mesh.uv.Length);
			foreach(Vector2 u in mesh.uv){
				writer.Write(u.x);
				writer.Write(u.y);
			}
			writer.Write(mesh.triangles.Length);
			foreach(int t in mesh.triangles){
				writer.Write(t);
			}
		}
	}

	static void WriteVectors(BinaryWriter writer, Vector3[] vectors){
		writer.Write(vectors.Length);
		foreach(Vector3 v in vectors){
			writer.Write(v.x);
			writer.Write(v.y);
			writer.Write(v.z);
		}
	}
}
