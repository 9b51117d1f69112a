/*
 * Records a breadcrumb trail of positions: StartRecording adds the current point, and Update
 * appends another each time the object has moved more than 4 units from the last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrentPath : MonoBehaviour
{

    public List<Vector3> currentPath;

    Vector3 previousPosition;
    // Use this for initialization
    void Start()
    {
        previousPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // 16 is a squared distance, so the threshold is 4 units.
        if ((transform.position - previousPosition).sqrMagnitude > 16)
        {
            currentPath.Add(transform.position);
            previousPosition = transform.position;
        }
    }

    public void StartRecording()
    {
        currentPath.Add(transform.position);
        previousPosition = transform.position;
    }

}
