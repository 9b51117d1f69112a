/*
 * A daily bonus pickup that turns toward the player, rocks and bobs on a sine wave with a pulsing
 * glow, and reports PowerupType.dailybonus to Powerups_Controller when collected.
 */
using UnityEngine;

public class DailyBonus_PU : Collectables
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
        // Squared distance, so the pickup is collected within about 4.5 units, wider than the
        // other powerups' 3 squared.
        collectionRadiusSquared = 20f;

        StartCoroutine("Collection_Check");
    }

    private void Update()
    {
        myTransform.LookAt(LevelController.playerTransform);
        // LookAt aims the forward axis at the player; 180 degrees about X and Z together make a
        // half turn about the up axis, which leaves the forward axis pointing away from the
        // player.
        myTransform.Rotate(180f, 0f, 180f);

        float value = Mathf.Sin(Time.time * 5f);
        visualTransform.localEulerAngles = new Vector3(0f, 0f, value) * 20f;
        visualTransform.localPosition = new Vector3(0f, value, 0f) * 0.15f;
        value = 1f + Mathf.Sin(Time.time * 10f) * 0.15f;
        glowTransform.localScale = new Vector3(value, value, value);
    }

    protected override void Collected()
    {
        Powerups_Controller.PowerupCollected(PowerupType.dailybonus);
    }
}
