/*
 * A speed boost pickup that rocks and bobs without turning toward anything, and reports
 * PowerupType.speedboost to Powerups_Controller when collected.
 */
using UnityEngine;

public class Speed_PU : Collectables
{
    private Transform visualTransform;

    private void Start()
    {
        myTransform = transform;

        visualTransform = myTransform.Find("visual");

        collectedParticles = GameObject.Find("LevelController").GetComponent<LevelController>().collectedParticlePrefab;
        collectionRadiusSquared = 3f;

        StartCoroutine("Collection_Check");
    }

    private void Update()
    {
        float value = Mathf.Sin(Time.time * 5f);
        visualTransform.localEulerAngles = new Vector3(0f, 0f, value) * 20f;
        // The bob here reaches a full unit each way, against 0.15 for the other powerups.
        visualTransform.localPosition = new Vector3(0f, value, 0f) * 1f;
    }

    protected override void Collected()
    {
        print("Speed Boost Collected !!!");

        Powerups_Controller.PowerupCollected(PowerupType.speedboost);
    }
}
