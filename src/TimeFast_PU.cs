/*
 * A time fast pickup that faces away from the player (LookAt plus a half turn about its up axis),
 * rocks, bobs and pulses its glow, and reports PowerupType.timefast to Powerups_Controller when
 * collected.
 */
using UnityEngine;

public class TimeFast_PU : Collectables
{
    private Transform visualTransform;
    private Transform glowTransform;

    private void Start()
    {
        myTransform = transform;

        visualTransform = myTransform.Find("visual");
        glowTransform = myTransform.Find("visual/glow");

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
        visualTransform.localPosition = new Vector3(0f, value, 0f) * 1f;
        // The glow pulses between 0.5 and 0.9 instead of 0.85 to 1.15, and the bob reaches a full
        // unit each way.
        value = 0.7f + Mathf.Sin(Time.time * 10f) * 0.2f;
        glowTransform.localScale = new Vector3(value, value, value);
    }

    protected override void Collected()
    {
        print("Time Fast Boost Collected !!!");

        Powerups_Controller.PowerupCollected(PowerupType.timefast);
    }
}
