/*
 * Generates a closed cylinder mesh of height 1 and radius 0.5 on demand, with caps, side, UVs and
 * tangents, and assigns it to the MeshFilter. Rebuild fills the vertex, normal, UV and triangle
 * arrays in a fixed index layout, hands them to a new Mesh, and then calls calculateMeshTangents
 * on that mesh. Nothing in the class rebuilds by itself, so callers set radialSegments and call
 * Rebuild. AssignDefaultShader is separate and only sets a white material.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ProceduralCap : MonoBehaviour
{
    private const int DEFAULT_RADIAL_SEGMENTS = 8;
    private const int MIN_RADIAL_SEGMENTS = 3;
    private const float DEFAULT_RADIUS = 0.5f;

    /// <summary>
    /// Values below 3 are raised to 3 by Rebuild, which writes the change back into this field.
    /// </summary>
    public int radialSegments = DEFAULT_RADIAL_SEGMENTS;
    private float radius = DEFAULT_RADIUS;

    private Mesh modelMesh;
    private MeshFilter meshFilter;
    private int numVertexColumns;

    public void AssignDefaultShader()
    {
        MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
        // Creates a new material on every call rather than reusing one.
        renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
        renderer.sharedMaterial.color = Color.white;
    }

    public void Rebuild()
    {
        // Clear out old mesh reference.
        modelMesh = new Mesh();
        // Each Rebuild allocates a fresh Mesh and assigns it to the filter.
        modelMesh.name = "ProceduralCapMesh";

        // Grab the mesh filter.
        meshFilter = gameObject.GetComponent<MeshFilter>();
        meshFilter.mesh = modelMesh;

        // Sanity checks.
        if (radialSegments < MIN_RADIAL_SEGMENTS)
        {
            radialSegments = MIN_RADIAL_SEGMENTS;
        }

        // Basic properties.
        float height = 1;
        // The height and both radii are fixed here, so every rebuild produces the same size; only
        // the segment count varies.
        float r0 = 0.5f, r1 = 0.5f;
        int heightSegments = 1;

        // Vertex layout for n segments: bottom centre at 0, bottom ring at 1..n, top centre at
        // n+1, top ring at n+2..2n+1, n side pairs (top, bottom) from 2n+2, and a seam pair at
        // 4n+2. That makes 4n+4 vertices, so n=8 gives 36.
        int nbVerticesCap = radialSegments + 1;

        // Vertices per cap, two caps.
        Vector3[] verts = new Vector3[nbVerticesCap + nbVerticesCap +
            radialSegments * heightSegments * 2 + 2];

        int vert = 0;
        float _2pi = Mathf.PI * 2f;

        // Bottom cap.
        verts[vert++] = new Vector3(0f, 0f, 0f);
        // Ring vertex k sits at angle k/n·2π, so the last ring vertex lands at 2π, the same point
        // as angle 0.
        while (vert <= radialSegments)
        {
            float t = (float)vert / radialSegments * _2pi;
            verts[vert] = new Vector3(Mathf.Cos(t) * r0, 0f, Mathf.Sin(t) * r0);
            vert++;
        }

        // Top cap.
        verts[vert++] = new Vector3(0f, height, 0f);
        while (vert <= radialSegments * 2 + 1)
        {
            // Subtracting n+1 restarts the angle count at 1/n·2π for the top ring.
            float t = (float)(vert - radialSegments - 1) / radialSegments * _2pi;
            verts[vert] = new Vector3(Mathf.Cos(t) * r1, height, Mathf.Sin(t) * r1);
            vert++;
        }

        // Only top and bottom sides of the cylinder got vertices... now for the main middle side.
        int v = 0;
        // Stops at length−4 to leave the last two slots free for the seam pair; each pass fills
        // two slots and advances one segment.
        while (vert <= verts.Length - 4)
        {
            float t = (float)v / radialSegments * _2pi;
            verts[vert] = new Vector3(Mathf.Cos(t) * r1, height, Mathf.Sin(t) * r1);
            verts[vert + 1] = new Vector3(Mathf.Cos(t) * r0, 0f, Mathf.Sin(t) * r0);
            vert += 2;
            v++;
        }

        // Duplicate last row of vertices to overwrite normals and UVs.
        verts[vert] = verts[radialSegments * 2 + 2];
        // The seam pair repeats the first side pair's positions, so it can carry u=1 while the
        // first pair carries u=0.
        verts[vert + 1] = verts[radialSegments * 2 + 3];

        // Normals.
        Vector3[] normales = new Vector3[verts.Length];

        // Bottom cap normals.
        vert = 0;
        // These assigned normals, and the side normals below, are replaced when RecalculateNormals
        // runs after Optimize.
        while (vert <= radialSegments)
        {
            normales[vert++] = Vector3.up;
        }

        // Top cap normals.
        while (vert <= radialSegments * 2 + 1)
        {
            normales[vert++] = Vector3.down;
        }

        // Middle normals.
        v = 0;
        while (vert <= verts.Length - 4)
        {
            float t = v / (float)radialSegments * _2pi;
            float cos = Mathf.Cos(t), sin = Mathf.Sin(t);
            normales[vert] = new Vector3(cos, 0f, sin);
            normales[vert + 1] = normales[vert];
            vert += 2;
            v++;
        }

        // Duplicate last rows of normals to conform with verts.
        normales[vert] = normales[radialSegments * 2 + 2];
        normales[vert + 1] = normales[radialSegments * 2 + 3];

        // UVs.
        Vector2[] uvs = new Vector2[verts.Length];

        // Bottom cap UVs.
        vert = 0;
        // Cap UVs map each ring onto a disc of radius 0.5 centred at (0.5, 0.5); a vertex at angle
        // t gets (0.5+0.5·cos t, 0.5+0.5·sin t).
        uvs[vert++] = new Vector2(0.5f, 0.5f);
        while (vert <= radialSegments)
        {
            float r = vert / (float)radialSegments * _2pi;
            uvs[vert] = new Vector2(Mathf.Cos(r) * .5f + .5f, Mathf.Sin(r) * .5f + .5f);
            vert++;
        }

        // Top cap UVs.
        uvs[vert++] = new Vector2(0.5f, 0.5f);
        while (vert <= radialSegments * 2 + 1)
        {
            float r = (vert - radialSegments - 1) / (float)radialSegments * _2pi;
            uvs[vert] = new Vector2(Mathf.Cos(r) * .5f + .5f, Mathf.Sin(r) * .5f + .5f);
            vert++;
        }

        // Middle UVs.
        v = 0;
        while (vert <= uvs.Length - 4)
        {
            // Side u runs from 0 to (n−1)/n along the pairs, with v=1 on the top row and v=0 on
            // the bottom row.
            float t = (float)v / radialSegments;
            uvs[vert] = new Vector2(t, 1f);
            uvs[vert + 1] = new Vector2(t, 0f);
            vert += 2;
            v++;
        }

        // Duplicate last rows of UVs to conform with verts.
        uvs[vert] = new Vector2(1f, 1f);
        uvs[vert + 1] = new Vector2(1f, 0f);

        // Tris.
        int nbFaces = radialSegments + radialSegments + radialSegments * 2;
        // 4n faces times three, plus three more ints, gives 12n+3 ints, or 4n+1 triangles (99 ints
        // for n=8). These are n in the bottom fan, n+1 in the top fan and 2n on the side.
        int[] triangles = new int[nbFaces * 3 + 3];

        // Bottom cap triangles.
        int tri = 0;
        int i = 0;
        // Bottom fan around vertex 0; the triangle after the loop closes the ring back to vertex
        // 1.
        while (tri < radialSegments - 1)
        {
            triangles[i] = 0;
            triangles[i + 1] = tri + 1;
            triangles[i + 2] = tri + 2;
            tri++;
            i += 3;
        }
        triangles[i] = 0;
        triangles[i + 1] = tri + 1;
        triangles[i + 2] = 1;
        tri++;
        i += 3;

        // Top cap triangles.
        while (tri < radialSegments * 2)
        {
            // Top fan around centre n+1, with vertex order reversed relative to the bottom fan so
            // it faces the other way.
            triangles[i] = tri + 2;
            triangles[i + 1] = tri + 1;
            triangles[i + 2] = nbVerticesCap;
            tri++;
            i += 3;
        }
       
        triangles[i] = nbVerticesCap + 1;
        triangles[i + 1] = tri + 1;
        triangles[i + 2] = nbVerticesCap;
        tri++;
        i += 3;
        // The second increment skips to 2n+2, the first side vertex.
        tri++;

        // Middle triangles.
        while (tri <= nbFaces)
        {
            // Each pass builds one quad from the pairs at tri and tri+2; for n=8 the first pass
            // gives (20,19,18) and (20,21,19). The last pass, at tri=4n, reaches the seam vertices
            // 4n+2 and 4n+3.
            triangles[i] = tri + 2;
            triangles[i + 1] = tri + 1;
            triangles[i + 2] = tri + 0;
            tri++;
            i += 3;

            triangles[i] = tri + 1;
            triangles[i + 1] = tri + 2;
            triangles[i + 2] = tri + 0;
            tri++;
            i += 3;
        }

        // Assign everything to the model mesh.
        modelMesh.Clear();
        modelMesh.vertices = verts;
        modelMesh.normals = normales;
        modelMesh.uv = uvs;
        modelMesh.triangles = triangles;
        // Bounds are computed before Optimize and normals after it, and tangents come last because
        // they read the final normals and UVs.
        modelMesh.RecalculateBounds();
        modelMesh.Optimize();
        modelMesh.RecalculateNormals();

        // Setup the tangents.
        calculateMeshTangents(modelMesh);
    }
    

    /// <summary>
    /// For each triangle, solves the position deltas against the UV deltas to get the s and t
    /// directions, then adds them to all three of its vertices.
    /// </summary>
    private void calculateMeshTangents(Mesh mesh)
    {
        int[] triangles = mesh.triangles;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = mesh.uv;
        Vector3[] normals = mesh.normals;

        int triangleCount = triangles.Length;
        int vertexCount = vertices.Length;

        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];

        Vector4[] tangents = new Vector4[vertexCount];

        for (long a = 0; a < triangleCount; a += 3L)
        {
            long i1 = triangles[a + 0];
            long i2 = triangles[a + 1L];
            long i3 = triangles[a + 2L];

            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];

            Vector2 w1 = uv[i1];
            Vector2 w2 = uv[i2];
            Vector2 w3 = uv[i3];

            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;

            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;

            float div = s1 * t2 - s2 * t1;
            // A triangle with collinear UVs (div 0) adds zero vectors instead of dividing by zero.
            float r = div == 0.0f ? 0.0f : 1.0f / div;
            Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
            Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;

            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
        }

        for (long a = 0; a < vertexCount; ++a)
        {
            Vector3 n = normals[a];
            Vector3 t = tan1[a];

            // Makes the accumulated tangent perpendicular to the normal and unit length.
            Vector3.OrthoNormalize(ref n, ref t);
            tangents[(int)a].x = t.x;
            tangents[(int)a].y = t.y;
            tangents[(int)a].z = t.z;

            // w is −1 when the accumulated t direction points opposite cross(n, t), which marks
            // mirrored UVs.
            tangents[(int)a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
        }

        mesh.tangents = tangents;
    }
}
