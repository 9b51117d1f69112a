/*
 * A time slow pickup that turns toward the player with a half turn, rocks, bobs and pulses its
 * glow, and reports PowerupType.timeslow when collected; Powerups_Controller then quarters
 * Time.timeScale for the powerup's duration.
 */
using UnityEngine;

public class TimeSlow_PU : Collectables
{
    private Transform visualTransform;
    private Transform glowTransform;

    private void Start()
    {
        myTransform = transform;

        visualTransform = myTransform.Find("visual");
        glowTransform = myTransform.Find("visual/glow");

        // The collected-particle prefab comes from the LevelController component on the object
        // named LevelController, found by name once in Start.
        collectedParticles = GameObject.Find("LevelController").GetComponent<LevelController>().collectedParticlePrefab;
        collectionRadiusSquared = 3f;

        StartCoroutine("Collection_Check");
    }

    private void Update()
    {
        myTransform.LookAt(LevelController.playerTransform);
        myTransform.Rotate(180f, 0f, 180f);

        float value = Mathf.Sin(Time.time * 5f);
        visualTransform.localEulerAngles = new Vector3(0f, 0f, value) * 20f;
        visualTransform.localPosition = new Vector3(0f, value, 0f) * 0.15f;
        value = 1f + Mathf.Sin(Time.time * 10f) * 0.15f;
        glowTransform.localScale = new Vector3(value, value, value);
    }

    protected override void Collected()
    {
        print("Time Slow Boost Collected !!!");

        Powerups_Controller.PowerupCollected(PowerupType.timeslow);
    }
}
