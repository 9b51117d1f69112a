/*
 * A ring collectable that borrows LevelController's collected-particle prefab, starts
 * Collection_Check, and adds no effect when collected.
 */
using UnityEngine;

public class Ring : Collectables
{
	public Ring()
	{
		
	}
	
	void Start ()
	{
		myTransform = transform;
		
		collectedParticles = GameObject.Find("GameController").GetComponent<LevelController>().collectedParticlePrefab;
		StartCoroutine("Collection_Check");
	}
	
	protected override void Collected ()
	{
	}
}
