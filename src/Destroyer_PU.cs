/*
 * A destroyer pickup with the shared turn, rock, bob and glow animation that reports
 * PowerupType.destroyer to Powerups_Controller; Start reads Powerups_Controller.instance, so that
 * controller must have started first.
 */
using UnityEngine;

public class Destroyer_PU : Collectables
{
    private Transform visualTransform;
    private Transform glowTransform;

    private void Start()
    {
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
        myTransform.LookAt(LevelController.playerTransform);
        myTransform.Rotate(180f, 0f, 180f);

        // The sine swings from -1 to 1 about every 1.26 s, giving 20 degrees of roll and 0.15
        // units of bob each way; the glow pulses twice as fast, between 0.85 and 1.15.
        float value = Mathf.Sin(Time.time * 5f);
        visualTransform.localEulerAngles = new Vector3(0f, 0f, value) * 20f;
        visualTransform.localPosition = new Vector3(0f, value, 0f) * 0.15f;
        value = 1f + Mathf.Sin(Time.time * 10f) * 0.15f;
        glowTransform.localScale = new Vector3(value, value, value);
    }

    protected override void Collected()
    {
        Powerups_Controller.PowerupCollected(PowerupType.destroyer);
    }
}
