/*
 * Runs an arrow tower. Once Distance_Check sets firingStatus to 10, each qualifying frame turns
 * the firing group, spawns a TowerArrow and enters 20, a 0.3 s gap that returns to 10 until three
 * arrows have flown. After that, 30 waits shootingFrequency seconds before the next burst.
 */
using UnityEngine;

public class Tower : StraightLineObstacle {

	public float shootingFrequency = 2f;
	public float timeToHit  =2.3f;
	public float homingFactor;
	
	private float shootingTime;
	private float delayTime;

	private Vector2 relativeVector;
	private float squaredDistance2D;

	public GameObject arrowGO;

	int currentArrowCount;

	void Start () {
		myTransform = transform.Find("FiringPointGroup");
		// 80000 is about 283 units.
		startFiringRadiusSquared = 80000;
		shootingTime = 0;
		StartCoroutine("Distance_Check");
	}

	void Update () {

		if(LevelController.gamePaused || LevelController.gameOver){
			return ;
		}

		if(firingStatus == 10){

			if(PlayerController.deathStatus != 0){
				// The 200 state has no branch, so a dead player stops the tower for good.
				firingStatus = 200;
				return;
			}

			relativeVector = new Vector2(myTransform.position.x, myTransform.position.z) - new Vector2(LevelController.playerTransform.position.x, LevelController.playerTransform.position.z);
			squaredDistance2D = relativeVector.sqrMagnitude;

			if(squaredDistance2D > startFiringRadiusSquared ){
				return ;
			}

			// Under about 77 units the tower holds fire but stays in state 10.
			if(squaredDistance2D < 6000){
				return ;
			}

			float dotProduct = Vector2.Dot(new Vector2(LevelController.playerTransform.forward.x,LevelController.playerTransform.forward.z).normalized, relativeVector.normalized);

			if(dotProduct < 0.2f){
				return;
			}

			myTransform.LookAt(LevelController.playerTransform.position);
			
			// Adds 180 and rounds to a multiple of 72, e.g. yaw 100 → 280/72 ≈ 3.89 → 4 → 288.
			var facingStep = Mathf.RoundToInt((myTransform.localEulerAngles.y + 180)/72);
			var snappedYaw = (72*facingStep);
			myTransform.localEulerAngles = new Vector3(0,snappedYaw,0);
			
			print("Arrows Firing Start");
			
			Transform arrowTransform;
			arrowTransform = Instantiate(arrowGO).transform;
			arrowTransform.parent = transform.Find("ArrowsGroup");
			arrowTransform.position = myTransform.Find("FiringPoint").position;
			arrowTransform.GetComponent<Rigidbody>().velocity = Vector3.zero;
			
			arrowTransform.GetComponent<TowerArrow>().Init(timeToHit, homingFactor);
			
			shootingTime = shootingFrequency;
			delayTime = 0;
			firingStatus = 20;
		}else if(firingStatus == 20){

			delayTime += Time.deltaTime;
			if(delayTime > 0.3f){

				firingStatus = 10;

				currentArrowCount ++;
				// The count runs 1, 2, 3; the third arrow resets it and starts the cooldown.
				if(currentArrowCount > 2){
					currentArrowCount = 0;
					shootingTime = shootingFrequency;
					delayTime = 0;
					firingStatus = 30;
				}
			}
		}else if(firingStatus == 30){
			
			shootingTime -= Time.deltaTime;

			if(shootingTime < 0){
				firingStatus = 10;
			}
		}
	}


	void OnDrawGizmosSelected(){
		Gizmos.DrawWireSphere(transform.position, 100f);
	}
}
