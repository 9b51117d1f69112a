// The rules the flight rests on: the spline's ends, length and reverse, angle normalising, the cylinder test, the pool.
using SplineHelperFunctions;
using UnityEngine;
using Xunit;

public class MathAndSplineTests
{
    /// <summary>
    /// Four control points on a straight line along z, 10 apart, so the spline built from them must
    /// measure 30 and point straight forward everywhere.
    /// </summary>
    static readonly Vector3[] Path = { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(0, 0, 20), new Vector3(0, 0, 30) };

    [Fact]
    public void SplineRunsFromFirstToLastPointAndReversesTheWholeWay()
    {
        // The generated control points, not Path itself, are what Interp, GetPathLength and
        // ReverseSplinePoints read; t = 0 and t = 1 must still land on the first and last points
        // of Path.
        Vector3[] points = SplineHelper.PathControlPointGenerator(Path);
        Assert.Equal(0f, Vector3.Distance(SplineHelper.Interp(points, 0f), Path[0]), 3);
        Assert.Equal(0f, Vector3.Distance(SplineHelper.Interp(points, 1f), Path[3]), 3);
        Assert.Equal(30f, SplineHelper.GetPathLength(points), 2);
        Vector3[] reversed = SplineHelper.ReverseSplinePoints(points);
        Assert.Equal(0f, Vector3.Distance(SplineHelper.Interp(reversed, 0f), Path[3]), 3);
        // Reversing maps t to 1 - t over the whole curve, so the reversed spline at 0.25 sits
        // where the forward one sits at 0.75.
        Assert.Equal(0f, Vector3.Distance(SplineHelper.Interp(reversed, 0.25f), SplineHelper.Interp(points, 0.75f)), 3);
        // On a line along +z, the rotation at mid-path must turn forward onto itself, to within a
        // degree.
        Assert.Equal(0f, Vector3.Angle(SplineHelper.GetRotationAtPoint(points, 0.5f) * Vector3.forward, Vector3.forward), 1);
    }

    [Fact]
    public void AnglesNormaliseToPlusMinus180()
    {
        // Angles above 180 wrap down by 360, so 270 becomes -90 and 360 becomes 0, while 90 is
        // already in range and stays.
        Assert.Equal(-90f, MyMath.NormalizedAngle(270f));
        Assert.Equal(90f, MyMath.NormalizedAngle(90f));
        Assert.Equal(0f, MyMath.NormalizedAngle(360f));
    }

    [Fact]
    public void CylinderTestGivesSquaredDistanceInsideAndMinusOneOutside()
    {
        // The axis runs 10 along z; the 100 and 9 match its squared length and a squared radius of
        // 9, a radius of 3. Point (2,0,5) is 2 off the axis, so it gives 4. Point (4,0,5) gives
        // 16, which is over 9, so it returns -1. Points at z 11 and z -1 lie past the ends, so
        // they also return -1.
        Vector3 a = Vector3.zero, b = new Vector3(0, 0, 10);
        Assert.Equal(4f, MyMath.IsInsideCylinder(a, b, 100f, 9f, new Vector3(2, 0, 5)), 3);
        Assert.Equal(-1f, MyMath.IsInsideCylinder(a, b, 100f, 9f, new Vector3(4, 0, 5)));
        Assert.Equal(-1f, MyMath.IsInsideCylinder(a, b, 100f, 9f, new Vector3(0, 0, 11)));
        Assert.Equal(-1f, MyMath.IsInsideCylinder(a, b, 100f, 9f, new Vector3(0, 0, -1)));
    }

    [Fact]
    public void PoolReusesIdleObjectsBeforeMakingNewOnes()
    {
        // This class does not derive from GameTest, so the pool test clears the world itself
        // before making objects.
        Engine.Reset();
        var parent = new GameObject("pool");
        var pool = new DictionaryObjectPool();
        pool.AddObjectPool("cubes", new GameObject("cube"), parent.transform, 2);
        GameObject first = pool["cubes"].Spawn(Vector3.one);
        pool["cubes"].Spawn(Vector3.one);
        // Deactivating the first object makes it idle, so the next Spawn hands it back and moves
        // it to (5,0,0) instead of adding a third child.
        first.SetActive(false);
        Assert.Same(first, pool["cubes"].Spawn(new Vector3(5, 0, 0)));
        Assert.Equal(new Vector3(5, 0, 0), first.transform.position);
        Assert.Equal(2, parent.transform.childCount);
        // With both pooled objects active, this Spawn has to make a new child.
        pool["cubes"].Spawn(Vector3.zero);
        Assert.Equal(3, parent.transform.childCount);
        Assert.Equal(4, pool["cubes"].Count);
    }
}
