/*
 * Checks screen helpers against an 800x600 screen and a main camera at z=-10, which the
 * constructor rebuilds before each test.
 */
using UnityEngine;
using Xunit;

/// <summary>The screen helpers that no scene uses, on an 800x600 screen with a camera of size 5.</summary>
public class ScreenHelperTests
{
    public ScreenHelperTests()
    {
        Engine.Load("none");
        Screen.width = 800;
        Screen.height = 600;
        var camera = new GameObject("camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
    }

    [Fact]
    public void ScreenPlacementPinsToAnAnchorWithAnInwardOffset()
    {
        var target = new GameObject("target");
        // Half height is 5 units over 300 px, so 1 px is 1/60 unit and half width is 6.667;
        // offsets of 20 and 10 px give 6.667-0.333 and 5-0.167.
        target.ScreenPlacement(ScreenPosition.UpperRight, new Vector2(20, 10));
        Assert.Equal(6.333f, target.transform.position.x, 3);
        Assert.Equal(4.833f, target.transform.position.y, 3);
    }

    [Fact]
    public void XScaleModifayerScalesToAShareOfTheScreenWidth()
    {
        var wide = new GameObject("wide");
        wide.AddComponent<XScaleModifayer>();
        // 800 over 600 gives 4/3.
        Assert.Equal(80f / 60f, wide.transform.localScale.x, 4);
        var narrow = new GameObject("narrow");
        // scaleDownOnly is set while inactive so it already holds when the component wakes, and
        // 4/3 would enlarge, so scale stays 1.
        narrow.SetActive(false);
        narrow.AddComponent<XScaleModifayer>().scaleDownOnly = true;
        narrow.SetActive(true);
        Assert.Equal(1f, narrow.transform.localScale.x);
    }

    [Fact]
    public void ShowEdgeColliderDrawsEachSegment()
    {
        var edge = new GameObject("edge");
        edge.transform.position = new Vector3(1, 2, 0);
        edge.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
        edge.AddComponent<ShowEdgeColliderScript>();
        // One frame runs the gizmo drawing; three points give two segments, shifted by the
        // position (1,2,0).
        Engine.Frame();
        Assert.Equal(new[] { "(1, 2, 0)-(2, 2, 0)", "(2, 2, 0)-(2, 3, 0)" }, Gizmos.lines.ConvertAll(l => l.from + "-" + l.to));
        Assert.Equal(Color.blue, Gizmos.lines[0].color);
    }
}
