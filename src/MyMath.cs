using UnityEngine;

public static class MyMath
{
    // An angle of 0..360 (as euler angles come) as -180..180.
    public static float NormalizedAngle(float angle)
    {
        angle %= 360f;
        if (angle > 180f)
            angle -= 360f;
        else if (angle < -180f)
            angle += 360f;
        return angle;
    }

    public static Vector2 PerpendicularClockwise(Vector2 v)
    {
        return new Vector2(v.y, -v.x);
    }

    public static int RandomSign()
    {
        return Random.value < 0.5f ? -1 : 1;
    }

    // Unclamped lerp: t below 0 or above 1 goes on past a or b.
    public static Vector3 openVector3Lerp(Vector3 a, Vector3 b, float t)
    {
        return a + (b - a) * t;
    }

    // -1 when point is outside the cylinder from pt1 to pt2, else its squared distance from the axis.
    // lengthSquared is |pt2 - pt1|², radiusSquared the cylinder's radius squared.
    public static float IsInsideCylinder(Vector3 pt1, Vector3 pt2, float lengthSquared, float radiusSquared, Vector3 point)
    {
        Vector3 axis = pt2 - pt1;
        Vector3 fromStart = point - pt1;
        float dot = Vector3.Dot(fromStart, axis);
        if (dot < 0f || dot > lengthSquared)
            return -1f;
        float distanceSquared = fromStart.sqrMagnitude - dot * dot / lengthSquared;
        return distanceSquared > radiusSquared ? -1f : distanceSquared;
    }
}
