/*
 * Turns the mesh inside out at start: every normal is negated, and the first two indices of each
 * triangle are swapped so the winding, and with it the visible face, reverses. The flipped mesh is
 * then given to the MeshCollider. filter.mesh gives this object its own mesh instance, so other
 * objects' meshes are not changed.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
public class ReverseNormals : MonoBehaviour
{
	public ReverseNormals () {}

	void Start()
	{
		MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;

		if (filter != null)
		{
			Mesh mesh = filter.mesh;

		    Vector3[] normals = mesh.normals;
            for (int i = 0; i < normals.Length; i++) {
                normals[i] = -normals[i];
            }

			mesh.normals = normals;

			for (int m = 0; m < mesh.subMeshCount; m++)
			{
				int[] triangles = mesh.GetTriangles(m);
				// Swapping two of the three indices reverses the winding; for example, (a, b, c)
				// becomes (b, a, c).
				for (int i = 0; i < triangles.Length; i += 3)
				{
					int temp = triangles[i + 0];
					triangles[i + 0] = triangles[i + 1];
					triangles[i + 1] = temp;
				}
				mesh.SetTriangles(triangles, m);
			}
		}

		GetComponent<MeshCollider>().sharedMesh = filter.mesh;
	}
}
