/*
 * Checks what the drawing helpers compute: a procedural cylinder cap, the component that turns its
 * faces inward, a path outliner writing one quad per edge into a vertex buffer, the quest map's
 * ring sectors and a memory readout. The Outline helpers give the outliner one pass per join, each
 * at distance 2 in opaque red. Has looks for any vertex within 0.001 of a point. MeshRecorder
 * keeps the mesh its graphic hands to mesh modifiers, so it can be compared with the canvas mesh.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MeshRecorder : MonoBehaviour, IMeshModifier
{
    public Mesh mesh;

    public void ModifyMesh(Mesh mesh)
    {
        this.mesh = mesh;
    }
}

/// <summary>
/// Jobs 29 and 30: what the drawing helpers compute, through the stand-in renderer.
/// </summary>
public class GraphicsTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from the statics' first
    /// values.
    /// </summary>
    public GraphicsTests()
    {
        Game.Reset();
    }

    [Fact]
    public void CapBuildsACylinderWithTangentsAndAWhiteMaterial()
    {
        var cap = new GameObject("Cap").AddComponent<ProceduralCap>();
        cap.Rebuild();
        Mesh mesh = cap.GetComponent<MeshFilter>().mesh;
        // With eight radial segments there are 36 vertices and 99 triangle indices. Each vertex is
        // either on the axis at radius 0 or on the rim at radius 0.5 in the XZ plane.
        Assert.Equal(4 * 8 + 4, mesh.vertices.Length);
        Assert.Equal(12 * 8 + 3, mesh.triangles.Length);
        Assert.All(mesh.vertices, v => Assert.Equal(v == new Vector3(0, v.y, 0) ? 0 : 0.5f, new Vector2(v.x, v.z).magnitude, 3));
        for (int i = 0; i < mesh.vertices.Length; i++)
        {
            // Tangents carry a handedness of ±1 in w and lie at right angles to the normal.
            Assert.Equal(1, Math.Abs(mesh.tangents[i].w));
            Assert.Equal(0, Vector3.Dot(mesh.normals[i], new Vector3(mesh.tangents[i].x, mesh.tangents[i].y, mesh.tangents[i].z)), 3);
        }

        // Two segments are raised to three on rebuild, giving 4 * 3 + 4 = 16 vertices.
        cap.radialSegments = 2;
        cap.Rebuild();
        Assert.Equal(3, cap.radialSegments);
        Assert.Equal(4 * 3 + 4, cap.GetComponent<MeshFilter>().mesh.vertices.Length);
        cap.AssignDefaultShader();
        Assert.Equal(Color.white, cap.GetComponent<MeshRenderer>().sharedMaterial.color);
    }

    [Fact]
    public void ReversedMeshFacesInwardAndIsTheCollidersMesh()
    {
        var cap = new GameObject("Room").AddComponent<ProceduralCap>();
        cap.Rebuild();
        Mesh mesh = cap.GetComponent<MeshFilter>().mesh;
        // The normals are copied because ReverseNormals changes this same mesh when the stepped
        // frame runs it.
        Vector3[] normals = (Vector3[])mesh.normals.Clone();
        int[] triangles = mesh.GetTriangles(0);
        cap.gameObject.AddComponent<ReverseNormals>();
        Frames.Step();

        // Each normal is negated and each triangle's first two indices swap, e.g. (0, 1, 2)
        // becomes (1, 0, 2), which turns its winding around.
        Assert.Equal(normals.Select(n => -n), mesh.normals);
        int[] reversed = mesh.GetTriangles(0);
        for (int i = 0; i < triangles.Length; i += 3)
            Assert.Equal(new[] { triangles[i + 1], triangles[i], triangles[i + 2] }, reversed.Skip(i).Take(3));
        Assert.Same(mesh, cap.GetComponent<MeshCollider>().sharedMesh);
    }

    static RawVertexBuffer Outline(Vector2[] path, PathOutliner.Direction direction, params PathOutliner.Join[] passes)
    {
        return Outline(path, true, direction, passes);
    }

    static RawVertexBuffer Outline(Vector2[] path, bool closed, PathOutliner.Direction direction, params PathOutliner.Join[] passes)
    {
        var outliner = new PathOutliner();
        foreach (PathOutliner.Join join in passes)
            outliner.AddPass(2, new Color32(255, 0, 0, 255), join);
        var buffer = new RawVertexBuffer();
        outliner.Outline(buffer, path, closed, direction);
        return buffer;
    }

    static bool Has(RawVertexBuffer buffer, float x, float y)
    {
        return buffer.ToList().Any(v => Math.Abs(v.position.x - x) < 0.001f && Math.Abs(v.position.y - y) < 0.001f);
    }

    [Fact]
    public void OutlineWritesAQuadPerEdgeOfEachPassMitredInsideOrOutside()
    {
        // The square runs counter-clockwise, so Forward offsets inside, moving corner (0, 0) to
        // (2, 2), and Backward offsets outside, to (-2, -2). Two passes in both directions give 2
        // * 2 * 4 edges * 4 vertices = 64.
        Vector2[] square = { new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10), new Vector2(0, 10) };
        RawVertexBuffer forward = Outline(square, PathOutliner.Direction.Forward, PathOutliner.Join.Miter);
        Assert.Equal(4 * 4, forward.size);
        Assert.True(Has(forward, 2, 2) && Has(forward, 8, 8) && Has(forward, 0, 0));
        Assert.All(forward.ToList(), v => Assert.Equal(new Color32(255, 0, 0, 255), v.color));

        RawVertexBuffer backward = Outline(square, PathOutliner.Direction.Backward, PathOutliner.Join.Miter);
        Assert.True(Has(backward, -2, -2) && Has(backward, 12, 12));
        Assert.Equal(2 * 2 * 4 * 4, Outline(square, PathOutliner.Direction.Both, PathOutliner.Join.Miter, PathOutliner.Join.Miter).size);
    }

    [Fact]
    public void BevelsCutTheClockwiseTurnsAndCollinearPointsStayOnTheOffsetLine()
    {
        // Clockwise, Forward lands outside. Each corner's bevel adds a quad, 8 quads in all, and
        // with cut ≈ 0.828 the cut corner ends at (-2, 10.828) and (-0.828, 12).
        Vector2[] clockwise = { new Vector2(0, 0), new Vector2(0, 10), new Vector2(10, 10), new Vector2(10, 0) };
        RawVertexBuffer bevelled = Outline(clockwise, PathOutliner.Direction.Forward, PathOutliner.Join.Bevel);
        Assert.Equal(8 * 4, bevelled.size);
        // The corner's point (-2, 12) is cut by an edge at the pass's distance, 2 (√2 - 1) from each side's end.
        float cut = 2 * ((float)Math.Sqrt(2) - 1);
        Assert.False(Has(bevelled, -2, 12));
        Assert.True(Has(bevelled, -2, 10 + cut) && Has(bevelled, -cut, 12));
        Assert.True(Has(Outline(clockwise, PathOutliner.Direction.Forward, PathOutliner.Join.Miter), -2, 12));

        Vector2[] straight = { new Vector2(0, 0), new Vector2(5, 0), new Vector2(10, 0), new Vector2(10, 10) };
        // The collinear point (5, 0) still gets its own edge quad, with its offset (5, 2) on the
        // line y = 2, and the turn at (10, 0) mitres to (8, 2).
        RawVertexBuffer split = Outline(straight, PathOutliner.Direction.Forward, PathOutliner.Join.Miter);
        Assert.Equal(4 * 4, split.size);
        Assert.True(Has(split, 5, 2) && Has(split, 8, 2));
    }

    [Fact]
    public void OpenPathIsOutlinedToItsEndWithMitresAndBevels()
    {
        Vector2[] corner = { new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10) };
        // An open path draws only its two edges, ending square at (0, 2) and (8, 10), with its one
        // corner mitred to (8, 2).
        RawVertexBuffer mitred = Outline(corner, false, PathOutliner.Direction.Forward, PathOutliner.Join.Miter);
        Assert.Equal(2 * 4, mitred.size);
        Assert.True(Has(mitred, 0, 2) && Has(mitred, 8, 2) && Has(mitred, 8, 10));

        Vector2[] clockwise = { new Vector2(0, 0), new Vector2(0, 10), new Vector2(10, 10) };
        RawVertexBuffer bevelled = Outline(clockwise, false, PathOutliner.Direction.Forward, PathOutliner.Join.Bevel);
        float cut = 2 * ((float)Math.Sqrt(2) - 1);
        // Two edge quads plus one bevel quad for the single clockwise corner.
        Assert.Equal(3 * 4, bevelled.size);
        Assert.True(Has(bevelled, -2, 0) && Has(bevelled, -2, 10 + cut) && Has(bevelled, -cut, 12) && Has(bevelled, 10, 12));
    }

    [Fact]
    public void QuestMapSectorsDrawTheirRingsInTheFlagsColourAndAreHitOnlyInsideRingAndAngle()
    {
        Game.Start();
        Game.Do("click PvE");
        LevelFlag flag = UnityEngine.Object.FindObjectsOfType<LevelFlag>().First(f => f.numPhase == 1);
        Sector ring = flag.one_1;
        Mesh drawn = ring.canvasRenderer.GetMesh();
        // The ring is 16 quads with every vertex between radius 35 and 45, coloured as its flag at
        // alpha 0.8.
        Assert.Equal(4 * 16, drawn.vertices.Length);
        Assert.All(drawn.vertices, v => Assert.InRange(new Vector2(v.x, v.y).magnitude, 34.99f, 45.01f));
        Color32 colour = new Color(flag.color.r, flag.color.g, flag.color.b, 0.8f);
        Assert.All(drawn.colors32, c => Assert.Equal(colour, c));

        Vector3 centre = ring.transform.position;
        // A hit needs the point inside both the ring's radii and its angle. At 40 above the centre
        // it hits, at 30 and 50 it falls off the radii, and at 40 below it falls outside the
        // angle; a non-interactable ring takes no hit.
        Assert.True(ring.Raycast(new Vector2(centre.x, centre.y + 40), null));
        Assert.False(ring.Raycast(new Vector2(centre.x, centre.y + 30), null));
        Assert.False(ring.Raycast(new Vector2(centre.x, centre.y + 50), null));
        Assert.False(ring.Raycast(new Vector2(centre.x, centre.y - 40), null));
        ring.interactble = false;
        Assert.False(ring.Raycast(new Vector2(centre.x, centre.y + 40), null));

        MeshRecorder recorder = ring.gameObject.AddComponent<MeshRecorder>();
        ring.color = Color.red;
        // Setting the colour redraws through the mesh modifiers, which receive the very mesh the
        // canvas renderer holds, with the same vertices.
        Assert.Same(recorder.mesh, ring.canvasRenderer.GetMesh());
        Assert.Equal(drawn.vertices, recorder.mesh.vertices);

        // A whole ring from 300 degrees is hit below its centre, at 270.
        ring.interactble = true;
        ring.startAngle = 300;
        ring.angle = 360;
        Assert.True(ring.Raycast(new Vector2(centre.x, centre.y - 40), null));
    }

    [Fact]
    public void ProfileTextShowsGraphicsAndSystemMemoryEachFrame()
    {
        var text = new GameObject("Memory", typeof(RectTransform)).AddComponent<Text>();
        text.gameObject.AddComponent<ProfileScript>().debugText = text;
        Frames.Step();
        // One frame writes graphics memory, then system memory, joined by " / ".
        Assert.Equal(SystemInfo.graphicsMemorySize + " / " + SystemInfo.systemMemorySize, text.text);
    }
}
