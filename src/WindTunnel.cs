/*
 * Sizes the tunnel's particles from its scale. Each physics step it spins the fan at 500 degrees
 * per second around its local y and tests the player position against the cylinder between pt1 and
 * pt2.
 */
using UnityEngine;

public class WindTunnel : MonoBehaviour
{
    //pt1 = start, pt2 = end

    void Start()
    {
        transform.Find("pt2").GetComponent<ParticleSystem>().startSpeed = 1 * transform.localScale.y;
        transform.Find("pt2").GetComponent<ParticleSystem>().startSize = 0.1f * transform.localScale.x;
    }

    void FixedUpdate()
    {
        transform.Find("fan").Rotate(new Vector3(0, -500f, 0f) * Time.fixedDeltaTime, Space.Self);
        // The squared length and radius passed are (2·scale.y)² and (scale.x/2)².
        float distanceSquared = MyMath.IsInsideCylinder(transform.Find("pt1").position, transform.Find("pt2").position, transform.localScale.y * transform.localScale.y * 4, transform.localScale.x * transform.localScale.x / 4, LevelController.playerTransform.position);
        if (distanceSquared != -1)
        {
        }
    }
}
