/*
 * A growable UIVertex array in which size counts the used entries and vertices may hold spare
 * capacity. ReserveMore grows the array ahead of time so that the Push calls that follow find
 * room. ToList and ToMesh pass on only the first size entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class RawVertexBuffer{

	public int size {get; private set;}
	public UIVertex[] vertices = new UIVertex[0];

	public RawVertexBuffer() {
	}

	public void ReserveMore(int capacity) {
		System.Array.Resize(ref vertices, vertices.Length + capacity);
	}

	public int Push() {
		size++;
		// Grows the array by one only when the new index, size-1, would fall past its end.
		if (size >= vertices.Length) {
			System.Array.Resize (ref vertices, size);
           }
           return size - 1;
	}

	public int Push(Vector2 position, Color32 color) {
		int index = Push();
		// Sets only x and y, so the z, uv and other fields keep whatever the array held.
		vertices[index].position.x = position.x;
		vertices[index].position.y = position.y;
		vertices[index].color = color;

		return index;
	}

	public System.Collections.Generic.List<UIVertex> ToList() {
		var list = new System.Collections.Generic.List<UIVertex>(vertices);
		// Strips the reserved but unused tail, for example 8 entries with size 5 leave 5.
		if (vertices.Length > size) {
			list.RemoveRange(size, vertices.Length - size);
		}

		return list;
	}

	/// <summary>
	/// Fills the used entries into arrays of its own, then gives them to the mesh: the mesh's
	/// getters return copies.
	/// </summary>
	public Mesh ToMesh() {
		var mesh = new Mesh();
		var positions = new Vector3[size];
		var uv = new Vector2[size];

		for (int i = 0; i < size; i++) {
			var vertex = vertices[i];
			positions[i] = vertex.position;
			uv[i] = vertex.uv0;
		}

		mesh.vertices = positions;
		mesh.uv = uv;
		return mesh;
	}

}
