// Stand-in for Unity's renderer side: meshes keep their arrays (normals and bounds are computed), materials, renderers,
// cameras, canvas groups and the canvas renderer that keeps a UI element's geometry. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader here, unlike Unity, whose Shader.Find returns null for a
            // shader it cannot find.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader { get; private set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    /// <summary>
    /// As in the engine, vertices and uv hand out copies, so writing into what they return leaves the mesh as it was;
    /// the other getters hand out the arrays the mesh holds.
    /// </summary>
    public sealed class Mesh : Object
    {
        List<int[]> subMeshes = new List<int[]> { new int[0] };
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value; } }
        /// <summary>
        /// Unlike Unity, whose mesh getters return copies, this hands out the held array, so
        /// writing into it changes the mesh.
        /// </summary>
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = value; } }
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Bounds bounds { get; private set; }

        /// <summary>
        /// Unity returns a copy here; with one submesh this stub returns the held array, and its
        /// setter keeps the given array itself.
        /// </summary>
        public int[] triangles
        {
            get
            {
                if (subMeshes.Count == 1)
                    return subMeshes[0];
                var all = new List<int>();
                foreach (int[] list in subMeshes)
                    all.AddRange(list);
                return all.ToArray();
            }
            set { subMeshes = new List<int[]> { value }; }
        }

        public int subMeshCount
        {
            get { return subMeshes.Count; }
            set
            {
                while (subMeshes.Count < value)
                    subMeshes.Add(new int[0]);
                subMeshes.RemoveRange(value, subMeshes.Count - value);
            }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])subMeshes[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            // Unity by default recalculates the bounds after SetTriangles; this stub leaves bounds
            // as they were until RecalculateBounds.
            subMeshes[submesh] = (int[])triangles.Clone();
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            tangents = new Vector4[0];
            colors32 = new Color32[0];
            subMeshes = new List<int[]> { new int[0] };
        }

        /// <summary>
        /// Each vertex gets the normalised sum of the normals of the triangles that use it, weighted by their area.
        /// </summary>
        public void RecalculateNormals()
        {
            var result = new Vector3[m_Vertices.Length];
            int[] all = triangles;
            for (int i = 0; i + 2 < all.Length; i += 3)
            {
                Vector3 face = Vector3.Cross(m_Vertices[all[i + 1]] - m_Vertices[all[i]], m_Vertices[all[i + 2]] - m_Vertices[all[i]]);
                for (int j = 0; j < 3; j++)
                    result[all[i + j]] += face;
            }
            for (int i = 0; i < result.Length; i++)
                result[i] = result[i].normalized;
            normals = result;
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Vector3 min = vertices[0], max = vertices[0];
            foreach (Vector3 v in vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>
        /// Unity reorders for the GPU's vertex cache only; with no GPU the order stays as it is.
        /// </summary>
        public void Optimize()
        {
            RecalculateBounds();
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField]
        Mesh m_Mesh;

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        Material[] m_Materials = new Material[0];

        public Material[] materials
        {
            // Unity's getter gives a new array of per-renderer copies of the materials; this one
            // gives the held array and the materials themselves.
            get { return m_Materials; }
            set { m_Materials = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = new Material[] { value }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                    if (camera.enabled && camera.tag == "MainCamera")
                        return camera;
                return null;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        float m_Alpha = 1;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;

        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255) };
    }

    /// <summary>
    /// Keeps the geometry last given to it, as a mesh.
    /// </summary>
    public class CanvasRenderer : Component
    {
        Mesh mesh;

        public void SetMesh(Mesh mesh)
        {
            this.mesh = mesh;
        }

        public void SetVertices(UIVertex[] vertices, int size)
        {
            var positions = new Vector3[size];
            var uv = new Vector2[size];
            var result = new Mesh { colors32 = new Color32[size] };
            for (int i = 0; i < size; i++)
            {
                positions[i] = vertices[i].position;
                uv[i] = vertices[i].uv0;
                result.colors32[i] = vertices[i].color;
            }
            result.vertices = positions;
            result.uv = uv;
            mesh = result;
        }

        public Mesh GetMesh()
        {
            return mesh;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The canvas draws over the screen, so a screen point is a point in the canvas.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            // Unity returns false when the point cannot be projected onto the rectangle's plane;
            // this stub always returns true and ignores cam.
            return true;
        }
    }
}
