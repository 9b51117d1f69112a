using UnityEngine;

public class Fuel_Script : Collectables {

    public GameObject collectionParticlesGameObject;
    public GameObject insideParticlesGameObject;

    // PRIVATES
    private Transform visualGroup;
    private Transform glowTransform;

    // Use this for initialization
    void Start () {
        // Expects a child named Visual_Group that has its own child named glow; otherwise Update
        // throws.
        myTransform = transform;
        visualGroup = myTransform.Find("Visual_Group");
        glowTransform = visualGroup.Find("glow");

        //the transform of the player that the powerup will go to,
        //or where the powerup will reside
        collector = LevelController.playerTransform;

        //the particles that will appear inside the powerup object
        collectedParticles = insideParticlesGameObject;

        //the particles that will appear when the powerup is collected
        consumedParticles = collectionParticlesGameObject;

        //how close the player needs to be, to collect
        collectionRadiusSquared = 120.0f;

        StartCoroutine("Collection_Check");
    
    }
    
    // Update is called once per frame
    void Update () {
        myTransform.LookAt(LevelController.playerTransform);
        PerlinNoise();
        // Glow pulses between 0.55 and 0.75 in scale, about 0.8 times per second.
        float val = .65f + Mathf.Sin(Time.time * 5) * .1f;
        glowTransform.localScale = new Vector3(val, val, val);
    }

    /// <summary>
    /// Handle what happens when the powerup is collected (or consumed)
    /// </summary>
    override protected void Collected(){
        print("Fuel Collected !!!");

        Powerups_Controller.PowerupCollected(PowerupType.fuel);
    }

    private void PerlinNoise(){

        // Bobs vertically within ±0.25 as Perlin noise in 0..1 is centered and halved.
        float noiseY = (Mathf.PerlinNoise(Time.time, 0) - .5f) * .5f;

        visualGroup.localPosition = new Vector3(0, noiseY, 0);
        visualGroup.localEulerAngles = new Vector3(
            0,
            0,
            Mathf.Sin(Time.time) * 30
        );
    }
}
