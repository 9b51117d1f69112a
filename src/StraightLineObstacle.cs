/*
 * Base for obstacles that share firingStatus and a firing pivot; a subclass can start
 * Distance_Check to set firingStatus to 10 once the player is in range.
 */
using UnityEngine;
using System.Collections;

public class StraightLineObstacle : MonoBehaviour {

	protected int firingStatus;
	
	protected Transform myTransform;

	protected Rigidbody rigidbodyToFire;

	protected float initialVelocityMagnitude;

	protected float startFiringRadiusSquared = 5000;

	/// <summary>
	/// Polls at the end of each frame until the squared distance drops under the radius, default
	/// 5000 (about 71 units), then stops.
	/// </summary>
	IEnumerator Distance_Check(){

		while(true){

			float squaredDistance = (LevelController.playerTransform.position - myTransform.position).sqrMagnitude;

			if( squaredDistance < startFiringRadiusSquared){

				firingStatus = 10;
				yield break;

			}

			yield return new WaitForEndOfFrame();
		}
	}

	protected virtual void TravelToPlayer(){
		
		print("StraightLineObstacle Firing Start");
	}

}
