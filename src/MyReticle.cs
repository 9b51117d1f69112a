/*
 * Each frame casts a ray forward from this object and stretches the laser from here to the hit
 * point, or to maxDistance ahead when nothing is hit.
 */
using UnityEngine;

public class MyReticle : MonoBehaviour
{

    public LayerMask layerMask;
    public float maxDistance = 100f;
    public GameObject laser;

    RaycastHit hit;


    void Update()
    {
        if(!Physics.Raycast(transform.position, transform.forward, out hit, maxDistance, layerMask)) {
            hit = new RaycastHit();
            hit.distance = maxDistance;
            hit.point = transform.position + transform.forward * maxDistance;
        }

        // The laser sits halfway along the ray, faces its end, and its z scale equals the ray
        // length.
        laser.transform.position = Vector3.Lerp( transform.position, hit.point, .5f );
        laser.transform.LookAt( hit.point );
        laser.transform.localScale = new Vector3(laser.transform.localScale.x, laser.transform.localScale.y, hit.distance );
    }
}
