using UnityEngine;

public class RandomPlay : MonoBehaviour {

    ParticleSystem myParticleSystem;
    private float randomTime;
	// Use this for initialization
	void Start () {
        myParticleSystem = transform.GetChild(0).GetComponent<ParticleSystem>();
        // The integer overload returns 5 to 24; decrementing at double speed makes the real delay
        // 2.5 to 12 seconds.
        randomTime = Random.Range(5, 25);
	}
	
	// Update is called once per frame
	void Update () {
        if (randomTime <= 0f)
        {
            myParticleSystem.Play(true);
            randomTime = Random.Range(5, 25);
        }
        randomTime -= Time.deltaTime*2;
	}
}
