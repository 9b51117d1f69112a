/*
 * Starts the mesh child's falling animation, only once, at 0.35 speed when the player comes near
 * the triggerCenter child.
 */
using UnityEngine;

public class BridgeFalling : MonoBehaviour
{
	
	private Transform myCenterTransform;
	private Transform playerTransform;
	Animator animationComponent;
	
	private bool broken = false;
	
	// Use this for initialization
	void Start()
	{
		
		
		
		myCenterTransform = transform.Find("triggerCenter");
		playerTransform = GameObject.Find("Player").transform;
		
		
		animationComponent = transform.Find ("mesh").GetComponent<Animator>();
		animationComponent.speed = 0.35f;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!broken) {
			// A squared distance under 70000 means within about 264.6 units, with no square root
			// taken.
			if (((myCenterTransform.position - playerTransform.position).sqrMagnitude) < 70000) {
				animationComponent.SetBool("startfalling", true);
				broken = true;
			}
		}
	}
}
