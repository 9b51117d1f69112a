/*
 * Floating star pickup built on Collectables: Start fills the base class's particle, collector and
 * radius fields, then starts the base proximity coroutine by name, while FixedUpdate makes the
 * visual child hover and rock.
 */
using UnityEngine;

public class Artifact : Collectables
{
    public GameObject starsCollectionParticlesGameObject;
    public GameObject starsInsideParticlesGameObject;

    private Transform visualStar;

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        visualStar = myTransform.Find("visual");
        collector = LevelController.playerTransform;
        collectedParticles = starsInsideParticlesGameObject;
        consumedParticles = starsCollectionParticlesGameObject;
        // With a squared radius of 120 the pickup triggers within about 10.95 units when the
        // magnetism factor is 1.
        collectionRadiusSquared = 120; 
        StartCoroutine("Collection_Check");
    }

    void FixedUpdate()
    {
        PerlinNoise();
    }

    protected override void Collected()
    {
        print("Star Collected !!!");

        Powerups_Controller.PowerupCollected(PowerupType.coins);
    }

    private void PerlinNoise()
    {
        #region Hover Bottom Top

        // Perlin output near 0..1 is shifted down by half and then halved, giving a vertical bob
        // of roughly -0.25 to 0.25 units.
        float perlinValue = Mathf.PerlinNoise(Time.time, 0) - 0.5f;
        perlinValue *= 0.5f;

        visualStar.localPosition = new Vector3(0, perlinValue, 0);

        #endregion

        visualStar.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Time.time) * 30);
    }
}
