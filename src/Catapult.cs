/*
 * Removes its own game object as soon as Start runs in play mode; in the editor it draws a 50-unit
 * wire sphere around the object while it is selected.
 */
using UnityEngine;

public class Catapult : StraightLineObstacle {

    public float shootingFrequency = 3;
    public float homingFactor = 0.5f;

    public float timeToHit = 2.3f;

    Transform nextStone;

    Transform currentFireToPosition;
    Vector3 fireToPos;

    Vector2 relativeVector;
    float squaredDistance2D;

    void Start () {
        Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () {

    }

    void OnDrawGizmosSelected() {
        Gizmos.DrawWireSphere(transform.position, 50);
    }
}
