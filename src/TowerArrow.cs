/*
 * Fires a projectile at where the player will be after a given time, bends its course toward the
 * player early in flight, moves a child "arrow" along an arc and explodes once it has passed the
 * player. Init must be called after placement: it sets the flight time, the aim and the velocity
 * and sets goingState to 10. Update homes in state 10 and explodes in state 20, and HitThePlayer
 * forces state 20 from outside.
 */
using UnityEngine;

public class TowerArrow : MonoBehaviour
{
    private float timeRemainingToHit = 2.3f;
    private float startingTimeRemainingToHit = 2.3f;
    private Transform myTransform;
    private Transform visualArrow;
    private float lastMinimumDistance = 100000f;
    private int goingState = 0;
    private float distanceToCheckForVisual;
    private Vector3 fireToPosition;
    private bool wooshSoundDone = false;
    public GameObject explosionParticles;
    private float homingFactor;

    // Use this for initialization
    void Start()
    {
        GetComponent<AudioSource>().PlayDelayed(0.5f);
    }
	
    // Update is called once per frame
    void Update()
    {
        if (LevelController.gamePaused || LevelController.gameOver)
            return;

        if (goingState == 10)
        {
            // Re-aiming continues while the fraction of time left exceeds this threshold. With
            // homingFactor 0.4 at timeScale 1 the threshold is 0.6, so the arrow re-aims during
            // the first 40% of flight; at timeScale 0 it is 1 and the arrow never re-aims. Each
            // re-aim keeps the current speed and only turns the velocity.
            float sacrifiedHomingFactor = Mathf.Lerp(1f, 1f - homingFactor, LevelController.timeScale);

            if ((timeRemainingToHit / startingTimeRemainingToHit) > sacrifiedHomingFactor)
            {
                fireToPosition = LevelController.playerTransform.position + LevelController.playerTransform.GetComponent<Rigidbody>().velocity * timeRemainingToHit;
                GetComponent<Rigidbody>().velocity = (fireToPosition - myTransform.position).normalized * GetComponent<Rigidbody>().velocity.magnitude;
            }

            float currentDistance = (LevelController.playerTransform.position - myTransform.position).magnitude;

            // Both offsets depend on the remaining distance relative to the starting distance D.
            // The lift is 0 at launch, peaks at 6 units at D/2 and returns to 0 at the player; the
            // pitch starts at sin(π/4)*4, about 2.83 degrees.
            float xBasedHomingFactor = Mathf.Sin(Mathf.PI - currentDistance * Mathf.PI / distanceToCheckForVisual) * 6;
            float upBasedHomingFactor = Mathf.Sin(Mathf.PI / 4 + (distanceToCheckForVisual - currentDistance) / distanceToCheckForVisual * Mathf.PI) * 4;

            visualArrow.localPosition = new Vector3(0, 0, 0);
            visualArrow.Translate(0, xBasedHomingFactor, 0, Space.World);
            visualArrow.localEulerAngles = new Vector3(upBasedHomingFactor, 0, 0);
            timeRemainingToHit -= Time.deltaTime;
		
            if (currentDistance < lastMinimumDistance)
            {
                lastMinimumDistance = currentDistance;
            }
            if (!wooshSoundDone && currentDistance < 120)
            {
                wooshSoundDone = true;
            }

            // Measured from the closest approach so far, so the switch happens only after the
            // arrow has passed the player and moved 80 units away.
            if (currentDistance - lastMinimumDistance > 80f)
            {
                goingState = 20; //hit the player
            }
        }
        else if (goingState == 20)
        {
            Destroy(Instantiate(explosionParticles, visualArrow.position, Quaternion.identity), 5f);
            Destroy(gameObject);
            goingState = 30;
        }
    }

    public void Init(float standardTimeToHit, float parentHomingFactor)
    {
        myTransform = transform;
        visualArrow = myTransform.Find("arrow");

        timeRemainingToHit = standardTimeToHit;
        startingTimeRemainingToHit = standardTimeToHit;

        homingFactor = parentHomingFactor;

        distanceToCheckForVisual = (LevelController.playerTransform.position - myTransform.position).magnitude;

        fireToPosition = LevelController.playerTransform.position + LevelController.playerTransform.GetComponent<Rigidbody>().velocity * standardTimeToHit;
        myTransform.LookAt(fireToPosition);
        // Keeps only the yaw, turned by 180 degrees, and drops pitch and roll.
        myTransform.localEulerAngles = new Vector3(0f, myTransform.localEulerAngles.y + 180f, 0f);
        // Dividing the offset by the time makes the arrow reach the predicted point exactly when
        // the flight time runs out, unless it is re-aimed.
        GetComponent<Rigidbody>().velocity = (fireToPosition - myTransform.position) / standardTimeToHit;

        // 10 means going towards the plane and homing
        goingState = 10;
    }

    public void HitThePlayer()
    {
        goingState = 20;
    }
}
