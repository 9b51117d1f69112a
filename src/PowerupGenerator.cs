/*
 * Sets up the base generator with maxCount 1 and spacing 5, and before each instantiation picks a
 * random prefab from powerups.
 */
using UnityEngine;

public class PowerupGenerator : Generator 
{
	public GameObject[] powerups;
	
	public PowerupGenerator()
	{
			
	}
	
	public override void Init()
	{
		maxCount = 1;
		spacing = 5f;
		base.Init();
	}
	
	protected override void PreInstantiate ()
	{
		go = powerups[Random.Range(0, powerups.Length)];
	}
}
