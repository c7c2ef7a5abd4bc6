/*
 * Tests PathWalker moving a ColoredMesh around a fixed square of path elements. It also tests the
 * strip mesh PathRenderer builds, the points BezierPath draws, and what LevelRenderSettings
 * applies to fog, light, sky, background and rim colour. Walk builds each walker scene, with the
 * walker at (10, 0, 0), so world positions are the element positions shifted 10 along x. At speed
 * 1 the tests expect one unit of path per 50 frames.
 */
using UnityEngine;
using System.Collections.Generic;
using Xunit;

public class PathTests : SceneTest
{
    /// <summary>
    /// The four corners of a 2 by 2 square. Each is followed by an int that the tests read back as
    /// the mesh's colour once it passes that element.
    /// </summary>
    static readonly List<PathElement> s_square = Levels.Path(Vector3.zero, 0, new Vector3(2, 0, 0), 1, new Vector3(2, 2, 0), 2, new Vector3(0, 2, 0), 3);

    /// <summary>
    /// Builds materials, a kinematic platform with a ColoredMesh, and a walker over s_square that
    /// drives it. Scene runs the build and a first frame before returning, so mesh is already
    /// assigned when Walk returns it.
    /// </summary>
    static ColoredMesh Walk(bool _smooth, float _speed, int _stop = 0)
    {
        ColoredMesh mesh = null;
        Scene(() =>
        {
            Levels.Make("Materials", Vector3.zero).AddComponent<MaterialProvider>();
            GameObject platform = Levels.Make("Platform", Vector3.zero);
            platform.AddComponent<MeshRenderer>();
            mesh = platform.AddComponent<ColoredMesh>();
            platform.rigidbody.isKinematic = true;
            PathWalker walker = Levels.Make("Path", new Vector3(10, 0, 0)).AddComponent<PathWalker>();
            walker.m_coloredMesh = mesh;
            walker.m_walk = true;
            walker.m_speed = _speed;
            walker.m_useBezierPath = _smooth;
            walker.m_pathElements = s_square;
            walker.m_stopElement = _stop;
        });
        return mesh;
    }

    [Fact]
    public void AWalkerMovesItsMeshAlongTheRawPathAndRecoloursIt()
    {
        ColoredMesh mesh = Walk(false, 1);
        Assert.Equal(0, mesh.m_colorIdx);
        // At 50 frames per unit, 150 frames cover 3 units: 2 to element 1, then 1 up the edge
        // toward (2, 2). That is (12, 1, 0) in world space, with colour 1 and its material.
        Frames(150);
        Assert.True(Vector3.Distance(new Vector3(12, 1, 0), mesh.transform.position) < 0.05f);
        Assert.Equal(1, mesh.m_colorIdx);
        Assert.Equal(MaterialProvider.instance.GetMaterial(1), mesh.GetComponent<MeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void ANegativeSpeedWalksBackward()
    {
        // Speed -1 heads from element 0 to element 3 at (0, 2). After 50 frames, or one unit, the
        // mesh is at (10, 1, 0) with colour 3.
        ColoredMesh mesh = Walk(false, -1);
        Frames(50);
        Assert.Equal(3, mesh.m_colorIdx);
        Assert.True(Vector3.Distance(new Vector3(10, 1, 0), mesh.transform.position) < 0.05f);
    }

    [Fact]
    public void TheSmoothedPathCurvesThroughTheElements()
    {
        ColoredMesh mesh = Walk(true, 1);
        Frames(150);
        Assert.Equal(1, mesh.m_colorIdx);
        Vector3 p = mesh.transform.position;
        // The smoothed curve only has to stay near x = 12 and between y = 0.2 and 1.8, not on the
        // straight edge.
        Assert.True(Mathf.Abs(p.x - 12) < 0.3f && p.y > 0.2f && p.y < 1.8f, p.ToString());
    }

    [Fact]
    public void ASmoothedWalkerReturnsToItsStopElementWhenEnabledAgain()
    {
        // With stop element 2, disabling and re-enabling the walker brings the mesh back near
        // element 2, at (12, 2, 0), with colour 2 within one frame.
        ColoredMesh mesh = Walk(true, 1, 2);
        Frames(50);
        PathWalker walker = Find<PathWalker>();
        walker.enabled = false;
        walker.enabled = true;
        Frames(1);
        Assert.Equal(2, mesh.m_colorIdx);
        Assert.True(Vector3.Distance(new Vector3(12, 2, 0), mesh.transform.position) < 0.5f, mesh.transform.position.ToString());
    }

    [Fact]
    public void PathRendererBuildsAClosedStripOfQuads()
    {
        PathRenderer renderer = null;
        // The walker here has no mesh to move. The renderer only reads its path elements.
        Scene(() =>
        {
            GameObject go = Levels.Make("Path", Vector3.zero);
            go.AddComponent<PathWalker>().m_pathElements = s_square;
            renderer = go.AddComponent<PathRenderer>();
            renderer.m_pathWalker = go.GetComponent<PathWalker>();
        });
        Mesh mesh = renderer.GetComponent<MeshFilter>().mesh;
        // The strip has 33 quads, each with four vertices and six triangle indices, all at z = -2.
        // The first two vertices of each quad lie about 1 apart.
        Assert.Equal(33 * 4, mesh.vertices.Length);
        Assert.Equal(33 * 6, mesh.triangles.Length);
        Assert.All(mesh.vertices, v => Assert.Equal(-2, v.z, 3));
        for (int i = 0; i < 33 * 4; i += 4)
            Assert.InRange(Vector3.Distance(mesh.vertices[i], mesh.vertices[i + 1]), 0.9f, 1.001f);
    }

    [Fact]
    public void BezierPointsStartAndEndOnTheAnchors()
    {
        BezierPath path = new BezierPath();
        // Seven control points make two cubic curves, and 8 segments each give 2 × 8 + 1 = 17
        // points. Points 0, 8 and 16 are the anchors. The first curve is straight with evenly
        // spaced controls, so its point 4 at t = 0.5 is (0 + 3 + 6 + 3) / 8 = 1.5.
        path.SEGMENTS_PER_CURVE = 8;
        path.SetControlPoints(new List<Vector3> { Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0), new Vector3(4, 3, 0), new Vector3(5, 3, 0), new Vector3(6, 3, 0) });
        List<Vector3> points = path.GetDrawingPoints(BezierInterpolationMode.Mode0);
        Assert.Equal(17, points.Count);
        Assert.Equal(Vector3.zero, points[0]);
        Assert.Equal(new Vector3(1.5f, 0, 0), points[4]);
        Assert.Equal(new Vector3(3, 0, 0), points[8]);
        Assert.Equal(new Vector3(6, 3, 0), points[16]);
    }

    [Fact]
    public void LevelRenderSettingsSetFogLightSkyBackgroundAndRim()
    {
        LevelRenderSettings settings = null;
        // The level is registered by hand so that material 2 can be fetched after Start but before
        // the first frame applies the settings.
        Host.RegisterLevel(0, () =>
        {
            Levels.MainCamera(Vector3.zero);
            Levels.Make("Materials", Vector3.zero).AddComponent<MaterialProvider>();
            settings = Levels.Make("Settings", Vector3.zero).AddComponent<LevelRenderSettings>();
            settings.m_fogMode = FogMode.Linear;
            settings.m_skyBox = new Material();
            settings.m_rimColor = Color.green;
            settings.m_backgroundColor = Color.blue;
        });
        Host.Start();
        Material before = MaterialProvider.instance.GetMaterial(2);
        Host.Frame();
        // After one frame, linear fog runs from 50 to 60 with density 0.005. Both the material
        // fetched earlier and material 5 now carry the green rim colour.
        Assert.True(RenderSettings.fog && RenderSettings.fogMode == FogMode.Linear && RenderSettings.fogStartDistance == 50 && RenderSettings.fogEndDistance == 60);
        Assert.Equal(0.005f, RenderSettings.fogDensity);
        Assert.Equal(settings.m_ambientLight, RenderSettings.ambientLight);
        Assert.Equal(settings.m_skyBox, RenderSettings.skybox);
        Assert.Equal(Color.blue, Camera.main.backgroundColor);
        Assert.Equal(Color.green, before.GetColor("_RimColor"));
        Assert.Equal(Color.green, MaterialProvider.instance.GetMaterial(5).GetColor("_RimColor"));
    }
}
