/*
 * Moves the Visual_Group child along a smooth path at a fixed speed while spinning its rotor. On
 * Start, SetPoints places the Path children p1 to pN on a circle, their markers are hidden and
 * their positions become the control points. Update then advances a 0-to-1 parameter along the
 * path, wrapping for circular paths and stopping at the end otherwise.
 */
using UnityEngine;
using SplineHelperFunctions;

public class Zeppelin : MonoBehaviour {


    private Vector3[]   pathPoints;
    private float       lerpValue;
    private float       incrementFactor;
    private Transform 	myTransform;
    private Transform   rotorTransform;
    public float        speed = 30f;
    public bool         isCircular = true;

	// Use this for initialization
	void Start () {
        myTransform = transform.Find("Visual_Group");
        rotorTransform = myTransform.Find("Zeppelin/Rotor");
        SetPoints();
        int extraValue = 0;
        if (isCircular)
        {
            extraValue = 1;
        }
        // For a circular path the first point is repeated as the last so the curve closes;
        // children must be named p1 to pN for Find to locate them.
        Vector3[] points = new Vector3[transform.Find("Path").childCount + extraValue];
        for (int i = 0; i < points.Length - extraValue; i++)
        {
            points[i] = (transform.Find("Path/p" + (i + 1)).position);
            transform.Find("Path/p" + (i + 1)).GetComponent<Renderer>().enabled = false;
        }
        if (isCircular)
        {
            points[points.Length - 1] = points[0];
        }

        pathPoints = SplineHelper.PathControlPointGenerator(points);
		float pathLength = SplineHelper.GetPathLength(pathPoints);
        // Converts speed in units per second into parameter per second: a 600-unit path at speed
        // 30 gives 0.05, about 20 s per lap.
        incrementFactor = 1f / pathLength * speed;
        lerpValue = 0.0f;
        myTransform.position = SplineHelper.Interp(pathPoints, lerpValue);
        myTransform.rotation = SplineHelper.GetRotationAtPoint(pathPoints, lerpValue);
	}


	// Update is called once per frame
	void Update () {
		if (LevelController.gamePaused)
			return;
        
		lerpValue += (Time.deltaTime * incrementFactor);
        if (lerpValue >= 1f)
        {
            if (isCircular)
            {
                // Subtracting 1 instead of resetting to 0 keeps the overshoot, so the motion stays
                // even across the wrap.
                lerpValue = lerpValue - 1f; ;
            }
            else
            {
                lerpValue = 1f;
            }
        }

        myTransform.position = SplineHelper.Interp(pathPoints, lerpValue);
        myTransform.rotation = SplineHelper.GetRotationAtPoint(pathPoints, lerpValue);
        rotorTransform.Rotate(500*Time.deltaTime,0,0);

	}
    /// <summary>
    /// Replaces any hand-placed positions with a circle of radius 20 five units below the object,
    /// e.g. four points sit 90 degrees apart with p1 at x+20.
    /// </summary>
    void SetPoints()
    {
        int points = transform.Find("Path").childCount;

        //calculate the amount of radians between each point
        float radiansPerPoint = (Mathf.PI * 2) / points;
        
        // we'll get the current position from the transform to make the curve around it
        Vector3 middlePos = transform.position;
        float x, z;

        //loop through each point and determine its position
        for (int i = 0; i < points; i++)
        {
            x = middlePos.x + (Mathf.Cos(i * radiansPerPoint) * 20);
            z = middlePos.z + (Mathf.Sin(i * radiansPerPoint) * 20);
            transform.Find("Path/p" + (i + 1) ).position = new Vector3(x, middlePos.y-5f, z);
        }
    }
}
