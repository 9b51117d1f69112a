/*
 * A magnetism pickup that turns toward the camera, rocks, bobs and pulses its glow, and reports
 * PowerupType.magnetism when collected; Powerups_Controller then plays the magnetic loop and
 * raises magnetismFactor for the powerup's duration.
 */
using UnityEngine;

public class Magnetism_PU : Collectables
{

    private CameraFollow camFollow;

    private Transform visualTransform;
    private Transform glowTransform;

    private void Start()
    {
        camFollow = FindObjectOfType<CameraFollow>();

        myTransform = transform;

        visualTransform = myTransform.Find("visual");
        glowTransform = myTransform.Find("visual/glow");

        collector = LevelController.playerTransform;
        consumedParticles = Powerups_Controller.instance.powerupCollectionVFX;
        collectionRadiusSquared = 3f;

        StartCoroutine("Collection_Check");
    }

    private void Update()
    {
        // The Rotate call adds a half turn about the local up axis, so the forward axis ends up
        // pointing away from the camera.
        myTransform.LookAt(camFollow.transform);
        myTransform.Rotate(180f, 0f, 180f);

        float value = Mathf.Sin(Time.time * 5f);
        visualTransform.localEulerAngles = new Vector3(0f, 0f, value) * 20f;
        visualTransform.localPosition = new Vector3(0f, value, 0f) * 0.15f;
        value = 1f + Mathf.Sin(Time.time * 10f) * 0.15f;
        glowTransform.localScale = new Vector3(value, value, value);
    }

    protected override void Collected()
    {
        Powerups_Controller.PowerupCollected(PowerupType.magnetism);
    }
}
