/*
 * Holds prefab and material references for explosion and spark effects, reached through the static
 * instance. Instance is only assigned in Start, so reads made before then get null or a previous
 * object.
 */
using UnityEngine;

public class Shashkas : MonoBehaviour {

    public static Shashkas instance;

	public GameObject balloonExplosion;
    public GameObject balloonExplosionDestroyer;
	public GameObject birdExplosion;
    public GameObject birdExplosionDestroyer;
    public GameObject missionCompletedStart;
    public GameObject spark;
    public Material goldMaterial;
    public GameObject laserExplosion;
    public GameObject timeWarperExplosion;
    // Use this for initialization
    void Start ()
    {
        instance = this;
    }
}
