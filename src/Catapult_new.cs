/*
 * Aims a catapult's rotating joint at the player's predicted position and fires CatapultStone_new
 * stones through firingStatus. 100 waits for the player to be in range and heading toward it, 10
 * ensures a stone is loaded, 15 starts the fire animation, and 20 launches the stone once that
 * animation is over 95% played. 30 loads a new stone once downidle is reached, and 40 waits out
 * shootingFrequency before returning to 100. A dead player sets 200, which no branch leaves.
 */
using UnityEngine;

public class Catapult_new : StraightLineObstacle {
		
	private float shootingTime;
	public float shootingFrequency = 3f;
	public float homingFactor = 0.5f;
	public float timeToHit = 2.3f;
	public float distanceForHit = 400;

	private Transform nextStone;
	public GameObject stonePrefab;

	private float squaredDistance;
	private Animator animationComponent;

	private void Start () {
		
		myTransform = transform.Find("Catapult_Anim/root/rotatejoint");
		animationComponent = transform.Find("Catapult_Anim").GetComponent<Animator>();
		// e.g. 400 gives 160000.
		startFiringRadiusSquared = distanceForHit*distanceForHit;
		InstantiateNextStone();
		firingStatus = 100;
	}

	void Update () {
		if(LevelController.gamePaused || LevelController.gameOver){
			return;
		}

		// Counts down every frame, but only state 40 reads it.
		shootingTime -= Time.deltaTime;

		squaredDistance = (myTransform.position - LevelController.playerTransform.position).sqrMagnitude;

		// 50000 squared is about 224 units; nearer than that the joint stops turning.
		if(squaredDistance > 50000 ){
			float rotateAngle = GetRotateAngle();
			myTransform.localEulerAngles = new Vector3(rotateAngle,0,90);
		}
		
		if(firingStatus == 10){

			if(PlayerController.deathStatus != 0){
				firingStatus = 200;
				return;
			}

			if(!nextStone){
				InstantiateNextStone();
			}
			
			firingStatus = 15;
			
		}else if(firingStatus == 15){
			print("Catapult Firing Start");
			animationComponent.SetBool("fire",true);
			firingStatus = 20;
		}else if(firingStatus == 20){
			
			if(animationComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95){
				if(animationComponent.GetCurrentAnimatorStateInfo(0).IsName("fire")){

					nextStone.GetComponent<CatapultStone_new>().Init(timeToHit, myTransform,homingFactor);
					// shootingTime restarts here, so the cooldown counts from launch.
					shootingTime = shootingFrequency;
					firingStatus = 30;
				}
			}
			
		}else if(firingStatus == 30){
			
			if(animationComponent.GetCurrentAnimatorStateInfo(0).IsName("downidle")){
				animationComponent.SetBool("fire",false);

				InstantiateNextStone();
				firingStatus = 40;
			}
		}else if(firingStatus == 40){
			if(shootingTime < 0){
				firingStatus = 100;
			}
		}else if(firingStatus == 100){
			squaredDistance = (myTransform.position - LevelController.playerTransform.position).sqrMagnitude;

			Vector2 relativeVector = new Vector2(myTransform.position.x,myTransform.position.z) - new Vector2(LevelController.playerTransform.position.x, LevelController.playerTransform.position.z);
			float dotProduct = Vector2.Dot(new Vector2(LevelController.playerTransform.forward.x,LevelController.playerTransform.forward.z).normalized, relativeVector.normalized);
			// A dot above 0.2 means the catapult lies within about 78° of the player's flat
			// heading.
			if(squaredDistance < startFiringRadiusSquared && dotProduct > 0.2f && squaredDistance > 50000){
				firingStatus = 10;
			}
		}
	}

	void InstantiateNextStone(){
		
		nextStone = Instantiate(stonePrefab).transform;
		// Copying the prefab's local transform seats the stone on the Chamcha child.
		nextStone.parent = myTransform.Find("Chamcha");
		nextStone.localPosition = stonePrefab.transform.localPosition;
		nextStone.localEulerAngles = stonePrefab.transform.localEulerAngles;
		nextStone.localScale = stonePrefab.transform.localScale;
		nextStone.GetComponent<Rigidbody>().velocity = Vector3.zero;
		
	}

	float GetRotateAngle(){
		Vector3 fireToPos = LevelController.playerTransform.position + LevelController.playerTransform.GetComponent<Rigidbody>().velocity * timeToHit * LevelController.timeScale;
		fireToPos -= myTransform.position;
		Vector2 fireToPos2D = new Vector2(fireToPos.x, fireToPos.z);
		// Signed angle from -Z in the XZ plane: a target along +X gives 90, along -X gives -90.
		float angle = Vector2.Angle(fireToPos2D,new Vector2(0,-1));
		
		angle *= Mathf.Sign(fireToPos2D.x);
		return angle;
	}

	

	
	void OnDrawGizmosSelected(){
		Gizmos.DrawWireSphere(transform.position, distanceForHit);
	}
}
