/*
 * Keeps an object turned horizontally away from the camera, using a mirror point built from the
 * object's starting position.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{

    private Transform transformToLookAt;
    private Vector3 doubleTransformPosition;


    // Use this for initialization
    void Start()
    {
        transformToLookAt = LevelController.cameraTransform;

        doubleTransformPosition = 2 * transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // The target is the camera's point mirrored through the object at the object's height,
        // e.g. object (0,1,0) and camera (3,5,4) give (-3,1,-4).
        Vector3 targetPos = doubleTransformPosition - new Vector3(transformToLookAt.position.x, doubleTransformPosition.y / 2f, transformToLookAt.position.z);
        transform.LookAt(targetPos);
    }
}
