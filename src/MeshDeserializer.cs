/*
 * Rebuilds a Mesh from a binary stream in the writer's order: vertices, normals, uvs, then
 * triangles. Each section is an Int32 count followed by that many floats or ints. A WWW download
 * is first wrapped in a memory stream.
 */
using UnityEngine;
using System.IO;

// Reads back the .utm files that MeshSerializer writes.
[System.Serializable]
public class MeshDeserializer
{
	public static Mesh ReadMesh(WWW www){
		return ReadMesh(new BinaryReader(new MemoryStream(www.bytes)));
	}

	public static Mesh ReadMesh(BinaryReader reader){
		Mesh m = new Mesh();
		m.vertices = ReadVectors(reader);
		m.normals = ReadVectors(reader);
		m.uv = new Vector2[reader.ReadInt32()];
		for(int i = 0; i < m.uv.Length; i++){
			// C# evaluates arguments left to right, so x is read before y, just as the writer
			// wrote them.
			m.uv[i] = new Vector2(reader.ReadSingle(), reader.ReadSingle());
		}
		m.triangles = new int[reader.ReadInt32()];
		for(int i = 0; i < m.triangles.Length; i++){
			m.triangles[i] = reader.ReadInt32();
		}
		return m;
	}

	static Vector3[] ReadVectors(BinaryReader reader){
		Vector3[] vectors = new Vector3[reader.ReadInt32()];
		for(int i = 0; i < vectors.Length; i++){
			vectors[i] = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		}
		return vectors;
	}
}
