/*
 * Spins around its up axis at a speed redrawn from minMaxSpeed every frame.
 */
using UnityEngine;

public class Windmill : MonoBehaviour
{
    public Vector2 minMaxSpeed;

    void Update()
    {
        float speed = Random.Range(minMaxSpeed.x, minMaxSpeed.y);

        transform.Rotate(speed * Time.deltaTime * Vector3.up);
    }
}
