/*
 * Spawns a splash effect one unit above a Player-tagged collider that enters this trigger, and
 * removes the effect after 5 seconds.
 */
using UnityEngine;
using System.Collections;

public class WaterCollisionListener : MonoBehaviour
{
    CameraFollow camFollow;
    public GameObject WaterSplashVFX;
    // Use this for initialization
    void Start()
    {
        camFollow = FindObjectOfType<CameraFollow>();
    }

    bool hasInstantiated;

    void OnTriggerEnter(Collider other)
    {
        // hasInstantiated allows at most one splash per half second. ResetAfterDelay clears it
        // after that time, and Reset clears it at once.
        if (other.tag == "Player" && hasInstantiated == false)
        {
            PlayerController player = other.transform.root.GetComponentInChildren<PlayerController>();
            Destroy(Instantiate(WaterSplashVFX, other.transform.position + Vector3.up, Quaternion.identity), 5f);
            hasInstantiated = true;
            StartCoroutine(ResetAfterDelay());
        }
    }

    IEnumerator ResetAfterDelay()
    {
        yield return new WaitForSeconds(.5f);
        hasInstantiated = false;
    }

    public void Reset()
    {
        hasInstantiated = false;
    }
}
