/*
 * Drives a step-by-step tutorial as a state machine in Update, keyed on the static tutStatus. It
 * waits for the player to travel forward, then plays thumb and arrow hints through coroutines
 * while waiting for a hold and four direction flags, then times a star-collection stage and a
 * portal stage. Each step starts its hint coroutine and moves to a checking state; on success it
 * shows a pulsing thumbs-up and waits before the next step. A timeout runs
 * FailedMessageAndRestart, which fades to black, moves the player back behind the point where the
 * stage began and resumes from that stage's setup state.
 */
using UnityEngine;
using System.Collections;

public class Tut1_Script : MonoBehaviour {
	
	/// <summary>
	/// Current step of the state machine. Values with no case, such as -10000 while a failure
	/// message plays or 100 after the portal stage, leave Update doing nothing.
	/// </summary>
	public static int tutStatus = 5;
	
	Transform playerTransform;

	float waitTime;

    /// <summary>
    /// Per-step accumulator. It is public and static, so code outside this class can read or change
    /// it.
    /// </summary>
    public static float tutCurrentTaskStatus;

	/// <summary>
	/// One flag per hint direction, indexed like the direction argument of MoveThumbInDirection (0
	/// and 2 horizontal, 1 and 3 vertical). Update only reads and clears these flags, so they are
	/// set elsewhere.
	/// </summary>
	public static bool[] tutDirectionsStatus = new bool[4];

	Transform thumbsTapping;
	Renderer thumbsUp;
	Renderer thumbsDown;
	Transform arrow;

	/// <summary>
	/// Player position when the current stage began. A restart puts the player 50 units behind it
	/// on z.
	/// </summary>
	Vector3 lastMissionStartPosition;

	UITexture blackness;

	/// <summary>
	/// Step that was running when a failure started. Step 1010 resumes at this value minus 5.
	/// </summary>
	int savedTutStatus = 1000;

	void Start ()
	{
		// Static fields keep their values across scene loads, so the state and the flags are reset
		// here.
		tutStatus = 5;

		tutDirectionsStatus = new bool[4];
		for(int i=0;i<4;i++)
		{			
			tutDirectionsStatus[i] = false;
		}

		playerTransform = GameObject.Find("StaticGOs/Player").transform;

		thumbsTapping = transform.Find("ThumbsTappingGroup/ThumbsTapping");
		arrow = transform.Find("ArrowGroup/arrow");

		thumbsUp = transform.Find ("ThumbsUpDown/thumbUp").GetComponent<Renderer> ();
		thumbsDown = transform.Find ("ThumbsUpDown/thumbDown").GetComponent<Renderer> ();

		blackness = GameObject.Find ("UI Root/TutGroup/blackness").GetComponent<UITexture> ();
		// Alpha 0 keeps the black overlay invisible until a restart sets it to 1.
		blackness.color = new Color (1f, 1f, 1f, 0f);


		// Moves the end platform far out of the way until SpawnPortal places it.
		GameObject.Find ("Platform_End").transform.position = new Vector3 (2000f, 2000f, 2000f);


		SetThumbsUpDown (0);
		SetThumbsTapping (false, false, 0f,0f);
		// 1000 local units parks the arrow out of view.
		SetArrow (1000f, 1000f, 0f);


		MoveHUDItemsAway ();

	}


	void Update ()
	{
		//debugging

		if(Input.GetKey(KeyCode.H))
		{
			// Jumps the player 100 units forward on z and clears its rotation.
			playerTransform.position += new Vector3(0f,0f,100f);
			playerTransform.localEulerAngles = new Vector3(0f,0f,0f);
		}



		switch(tutStatus)
		{
		case 5:
			//initial status
			lastMissionStartPosition = playerTransform.position;
			tutStatus = 10;
			break;
		case 10:
			//start title+boost
			if(playerTransform.position.z > lastMissionStartPosition.z+50f)
			{
				// Runs once the player is more than 50 units past the recorded start on z.
				StartCoroutine("PressThumbAndHold");
				// Starting at -10000, frame time alone would need over 10000 seconds to pass 2. In
				// practice step 20 ends only when tutCurrentTaskStatus is raised from outside this
				// class.
				tutCurrentTaskStatus = -10000f;
				tutStatus = 20;
			}
			break;
		case 20:
			//status>2seconds?
			tutCurrentTaskStatus += Time.deltaTime;
			if(tutCurrentTaskStatus > 2f)
			{
				//correct
				StopAllCoroutines();
				// StopAllCoroutines ends the hint loop first. The thumb is then left showing
				// pressed while the success coroutine runs.
				SetThumbsTapping(true,true,0f,0f);
				StartCoroutine("SuccessMessageAndNext");
				waitTime = 0f;
				tutStatus = 30;
			}
			break;
		case 30:
			//wait for 2 seconds
			waitTime += Time.deltaTime;

			if(waitTime > 2f)
			{
				waitTime = 0f;
				tutCurrentTaskStatus = 0f;
				for(int i=0;i<4;i++)
				{
					// Each direction stage clears all four flags before its hint starts, so a flag
					// set during an earlier stage cannot complete this one.
					tutDirectionsStatus[i] = false;
				}
				StartCoroutine("MoveThumbInDirection",0);
				tutStatus = 31;
			}
			break;
		case 31:
			//go right and come back to center
			
			if(tutDirectionsStatus[0])
			{
				//correct
				StopAllCoroutines();
				SetThumbsTapping(true,true,0f,0f);
				SetArrow(1000f,1000f,0f);
				StartCoroutine("SuccessMessageAndNext");
				waitTime = 0f;
				tutStatus = 32;
			}
			break;
		case 32:
			//wait for 1.5 seconds
			waitTime += Time.deltaTime;
			
			if(waitTime > 1.5f)
			{
				waitTime = 0f;
				tutCurrentTaskStatus = 0f;
				for(int i=0;i<4;i++)
				{
					tutDirectionsStatus[i] = false;
				}
				StartCoroutine("MoveThumbInDirection",2);
				tutStatus = 33;
			}
			break;
		case 33:
			//go left and come back to center
			
			if(tutDirectionsStatus[2])
			{
				//correct
				StopAllCoroutines();
				SetThumbsTapping(true,true,0f,0f);
				SetArrow(1000f,1000f,0f);
				StartCoroutine("SuccessMessageAndNext");
				waitTime = 0f;
				tutStatus = 34;
			}	
			break;
		case 34:
			//wait for 1.5 seconds
			waitTime += Time.deltaTime;
			
			if(waitTime > 1.5f)
			{
				waitTime = 0f;
				tutCurrentTaskStatus = 0f;
				for(int i=0;i<4;i++)
				{
					tutDirectionsStatus[i] = false;
				}
				StartCoroutine("MoveThumbInDirection",1);
				tutStatus = 35;
			}
			break;
		case 35:
			//go up and come back to center
			
			if(tutDirectionsStatus[1])
			{
				//correct
				StopAllCoroutines();
				SetThumbsTapping(true,true,0f,0f);
				SetArrow(1000f,1000f,0f);
				StartCoroutine("SuccessMessageAndNext");
				waitTime = 0f;
				tutStatus = 36;
			}	
			break;
		case 36:
			//wait for 1.5 seconds
			waitTime += Time.deltaTime;
			
			if(waitTime > 1.5f)
			{
				waitTime = 0f;
				tutCurrentTaskStatus = 0f;
				for(int i=0;i<4;i++)
				{
					tutDirectionsStatus[i] = false;
				}
				StartCoroutine("MoveThumbInDirection",3);
				tutStatus = 37;
			}
			break;
		case 37:
			//go down and come back to center
			
			if(tutDirectionsStatus[3])
			{
				//correct
				StopAllCoroutines();
				// The last direction hides the thumb instead of leaving it pressed.
				SetThumbsTapping(false,true,0f,0f);
				SetArrow(1000f,1000f,0f);
				StartCoroutine("SuccessMessageAndNext");
				waitTime = 0f;
				tutStatus = 60;
			}	
			break;
		case 60:
			//wait for 2 seconds
			waitTime += Time.deltaTime;
			
			if(waitTime > 2f)
			{
				// waitTime is not cleared here; step 65 resets it.
				tutStatus = 65;
			}
			break;
		case 65:
			//start coin collection
			lastMissionStartPosition = playerTransform.position;
			// Reset so that step 70 counts only stars picked up in this stage.
			LevelController.starsCollected = 0;

			SpawnStars();


			waitTime = 0f;
			tutCurrentTaskStatus = 0f;
			tutStatus = 66;
			break;
		case 66:
			//status>0.1seconds?
			waitTime += Time.deltaTime;
			if(waitTime > 0.1f)
			{
				waitTime = 0f;
				tutCurrentTaskStatus = 0f;
				tutStatus = 70;
			}
			break;
		case 70:
			//40 seconds?
			waitTime += Time.deltaTime;
			// Past 40 seconds the failure coroutine starts. It sets tutStatus to -10000 before its
			// first yield, so this case is not reached again on the next frame. Otherwise six or
			// more stars pass the stage.
			if(waitTime > 40f)
			{
				//wrong
				StartCoroutine("FailedMessageAndRestart");
			}
			else
			{
				if(LevelController.starsCollected >= 6)
				{
					//correct
						StartCoroutine("SuccessMessageAndNext");
					waitTime = 0f;
					tutCurrentTaskStatus = 0f;
					tutStatus = 80;
				}
			}
			break;
		case 80:
			//wait for 2 seconds
			waitTime += Time.deltaTime;
			if(waitTime > 2f)
			{
				tutStatus = 85;
			}
			break;
		case 85:
			//start portal stage
			lastMissionStartPosition = playerTransform.position;
			// Parks the platform again before SpawnPortal moves it, including when this stage is
			// entered again after a restart.
			GameObject.Find ("Platform_End").transform.position = new Vector3 (2000f, 2000f, 2000f);
			
			SpawnPortal();
			waitTime = 0f;
			tutCurrentTaskStatus = 0f;
			tutStatus = 86;
			break;
		case 86:
			//status>0.5seconds?
			waitTime += Time.deltaTime;
			if(waitTime > 0.5f)
			{
				SetBubbleText("", -25f, 55f, 70f, 50f);
				waitTime = 0f;
				tutCurrentTaskStatus = 0f;
				tutStatus = 90;
			}
			break;
		case 90:
			//30 seconds?
			waitTime += Time.deltaTime;
			if(waitTime > 30f)
			{
				//wrong
				StartCoroutine("FailedMessageAndRestart");
			}
			else
			{
				// The stage passes when LevelController.gameOver becomes true. Step 100 has no
				// case, so the machine stops there.
				if(LevelController.gameOver)
				{
					//correct
					waitTime = 0f;
					tutCurrentTaskStatus = 0f;
					tutStatus = 100;
				}
			}
			break;

		case 1000:
			waitTime += Time.deltaTime;
			if(waitTime > 1f)
			{
					waitTime = 0f;
					// The full-alpha overlay hides the jump back.
					blackness.color = new Color(1f,1f,1f,1f);
					// Puts the player 50 units behind the stage start on world z and keeps only
					// its yaw.
					playerTransform.position = lastMissionStartPosition + new Vector3(0f,0f,-50f);
					playerTransform.localEulerAngles = new Vector3(0f,playerTransform.localEulerAngles.y,0f);
					tutStatus = 1010;
			}
			break;
		case 1010:
			waitTime += Time.deltaTime;
			if(waitTime > 0.5f)
			{
					waitTime = 0f;
					blackness.color = new Color(1f,1f,1f,0f);
					// Resumes at the stage setup step. A failure saved at 70 resumes at 65 and
					// respawns the stars; one saved at 90 resumes at 85 and places the portal
					// again.
					tutStatus = savedTutStatus-5;
			}
			break;
		}
	}

	IEnumerator FailedMessageAndRestart()
	{
		savedTutStatus = tutStatus;

		// -10000 has no case, so Update idles while the thumbs-down plays for 1.5 seconds. Step
		// 1000 then waits another second before the fade.
		tutStatus = -10000;

		// Stopping any running pulse first keeps a single scaling coroutine driving the shared
		// parent.
		StopCoroutine ("ScaleSinThumbsUpDown");
		SetThumbsUpDown (-1);
		StartCoroutine ("ScaleSinThumbsUpDown");
		yield return new WaitForSeconds (1.5f);
		StopCoroutine ("ScaleSinThumbsUpDown");

		SetThumbsUpDown (0);
		
		tutStatus = 1000;
		waitTime = 0f;
	}

	IEnumerator SuccessMessageAndNext()
	{
		StopCoroutine ("ScaleSinThumbsUpDown");
		SetThumbsUpDown (1);
		StartCoroutine ("ScaleSinThumbsUpDown");
		yield return new WaitForSeconds (2f);
		StopCoroutine ("ScaleSinThumbsUpDown");
		SetThumbsUpDown (0);
	}

	void SpawnPortal()
	{
		// The helper group is placed at the player with only its yaw. A local offset of 150 on z
		// therefore lands 150 units ahead along the player's heading on the horizontal plane.
		GameObject.Find ("tutPlayerTransformGroup").transform.position = playerTransform.position;
		GameObject.Find ("tutPlayerTransformGroup").transform.localEulerAngles = new Vector3 (0f, playerTransform.localEulerAngles.y, 0f);
		
		GameObject.Find ("Platform_End").transform.parent = GameObject.Find ("tutPlayerTransformGroup").transform;
		GameObject.Find ("Platform_End").transform.localPosition = new Vector3 (0f, 0f, 150f);
		GameObject.Find ("Platform_End").transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
		// Unparenting leaves the platform at its world spot when the helper group moves later.
		GameObject.Find ("Platform_End").transform.parent = null;
	}

	void SpawnStars()
	{
		int i = 0;
		// Children are copied into an array before being destroyed, so the destroy loop does not
		// walk the live child list.
		var arr = new Transform[GameObject.Find ("Stars").transform.childCount];
		foreach (Transform star in GameObject.Find ("Stars").transform) 
		{
				arr[i] = star;
				i++;
		}
		for(i=0;i<arr.Length;i++)
		{
			Destroy(arr[i].gameObject);
		}

		GameObject.Find ("tutPlayerTransformGroup").transform.position = playerTransform.position;
		GameObject.Find ("tutPlayerTransformGroup").transform.localEulerAngles = new Vector3 (0f, playerTransform.localEulerAngles.y, 0f);
		
		GameObject.Find ("TutStars").transform.parent = GameObject.Find ("tutPlayerTransformGroup").transform;
		// Same placement as SpawnPortal: the star layout ends up 150 units ahead of the player
		// along its heading.
		GameObject.Find ("TutStars").transform.localPosition = new Vector3 (0f, 0f, 150f);
		GameObject.Find ("TutStars").transform.localEulerAngles = new Vector3 (0f, 0f, 0f);

		foreach (Transform star in GameObject.Find ("TutStars").transform) 
		{
			Vector3 tempPos = star.position;

			// Each clone takes the template star's world position and goes under Stars, which the
			// next call clears.
			Transform t = GameObject.Instantiate(star.gameObject).transform;
			t.position = tempPos;
			t.parent = GameObject.Find ("Stars").transform;
		}
		
		// The template group is parked far away, still under the helper group, so only the clones
		// remain in play.
		GameObject.Find ("TutStars").transform.position = new Vector3 (2000f, 2000f, 2000f);
	}

	void SetThumbsUpDown(int thumbsUpstatus)
	{
		// 0 hides both thumbs, 1 shows up, -1 shows down; any other value changes nothing.
		switch (thumbsUpstatus) 
		{
			case 0:
				thumbsUp.enabled = false;
				thumbsDown.enabled = false;
				break;
			case 1:
				thumbsUp.enabled = true;
				thumbsDown.enabled = false;
				break;
			case -1:
				thumbsUp.enabled = false;
				thumbsDown.enabled = true;
				break;
		}
	}

	void SetThumbsTapping(bool displayEnable, bool pressed, float x, float y)
	{
		// Hiding moves the group 1000 units away instead of disabling it. The pressed flag is
		// ignored in that case.
		if (!displayEnable) {
			thumbsTapping.localPosition = new Vector3 (1000f, 1000f, 1000f);
		} else {
			if (pressed) {
				thumbsTapping.Find ("thumbPressed").GetComponent<Renderer> ().enabled = true;
				thumbsTapping.Find ("thumbReleased").GetComponent<Renderer> ().enabled = false;
			} else {
				thumbsTapping.Find ("thumbPressed").GetComponent<Renderer> ().enabled = false;
				thumbsTapping.Find ("thumbReleased").GetComponent<Renderer> ().enabled = true;
			}


			// x and y are the local offset; MoveThumbInDirection passes values between -1 and 1.
			thumbsTapping.localPosition = new Vector3 (x, y, 0f);
				
		}
	}

	void SetArrow(float x, float y, float rotation)
	{
		arrow.localPosition = new Vector3 (x, y, 0f);
		arrow.localEulerAngles = new Vector3 (0f, 0f, rotation);
	}

	//-25,55|70,50
	void SetBubbleText(string text, float tX=-25f, float tY=55f, float sX=70f, float sY=50f)
	{

	}

	IEnumerator ScaleSinThumbsUpDown()
	{
		// Scales the parent of thumbsUp every frame until the coroutine is stopped by name.
		float scale = 0f;
		float scaleTime = 0f;

		int scaleStatus = 0; 
		//0->going up fast

		while (true) 
		{
			print (scaleStatus);
			switch(scaleStatus)
			{
				case 0:
					// Lerping toward 1.05 instead of 1 lets scale actually pass 1, since a lerp
					// toward 1 only gets closer without crossing it.
					scale = Mathf.Lerp(scale, 1.05f, Time.deltaTime*15f);
					if(scale > 1f)
					{
						scale = 1f;
						scaleStatus = 10;
						// Starting the sine at pi/2 makes |sin| equal 1, so phase 10 begins at
						// scale 1 with no jump.
						scaleTime = Mathf.PI/2f;
					}

					break;
				case 10:
					scaleTime += Time.deltaTime * 5f;
					// Scale then swings between 0.8 and 1.0. |sin(5t)| repeats every pi/5 seconds,
					// about 0.63 seconds.
					scale = 0.8f + Mathf.Abs(Mathf.Sin(scaleTime)) * 0.2f;
					break;
			}

			// thumbUp and thumbDown both sit under ThumbsUpDown, so this scales whichever one is
			// visible.
			thumbsUp.transform.parent.localScale = new Vector3(scale,scale,scale);

			yield return new WaitForEndOfFrame ();
				
		}
	}

	IEnumerator PressThumbAndHold()
	{
		// Loops until stopped: the released thumb shows for 1 second, then the pressed thumb for
		// 2.5 seconds, then the cycle repeats.
		int pressStatus = 0;
		float thumbTime = 0f;
		
		while (true) 
		{
			switch(pressStatus)
			{
			case 0:
				//show pressable enabled
				SetThumbsTapping(true,false,0f,0f);
				thumbTime = 0f;
				pressStatus = 10;
				break;
			case 10:
				//wait for one second
				thumbTime += Time.deltaTime;
				if(thumbTime > 1f)
				{
					//tell user to press
					SetThumbsTapping(true,true,0f,0f);
					thumbTime = 0f;
					pressStatus = 20;
				}
				break;
			case 20:
				//thumb disappear after 2.5 seconds
				thumbTime += Time.deltaTime;
				if(thumbTime > 2.5f)
				{
					thumbTime = 0f;
					pressStatus = 0;
				}
				break;
			}

			yield return new WaitForEndOfFrame ();
			
		}
	}


	IEnumerator MoveThumbInDirection(int direction)
	{
		int moveStatus = 10;
		float thumbTime = 0f;

		float finalX=0f,finalY=0f;
		// Directions 0 and 2 move the thumb along x to +1 or -1, and 1 and 3 move it along y; the
		// arrow is posed to match.
		if (direction == 0) {
			//forward
			finalX = 1f;
			finalY = 0f;
			SetArrow(0f,0f,0f);
		} else if (direction == 1) {
			//up
			finalX = 0f;
			finalY = 1f;
			SetArrow(-1.5f,-1f,90f);
		} else if (direction == 2) {
			//back
			finalX = -1f;
			finalY = 0f;
			SetArrow(0f,0f,180f);
		} else if (direction == 3) {
			//down
			finalX = 0f;
			finalY = -1f;
			SetArrow(-1.5f,-1f,270f);
		}

		SetThumbsTapping(true,true,0f,0f);


		while (true) 
		{
			// Each 3-second cycle holds at center for 0.5 s, slides out over 1 s, holds at the end
			// for 0.5 s and slides back over 1 s.
			switch(moveStatus)
			{
			case 10:
				//go forward and show pressed for 0.5 seconds
				thumbTime += Time.deltaTime;
				if(thumbTime > 0.5f)
				{
					thumbTime = 0f;
					moveStatus = 20;
				}
				break;
			case 20:
				thumbTime += Time.deltaTime*1f;
				// Mathf.Lerp clamps its fraction to 1, so thumbTime running slightly past 1 does
				// not push the thumb beyond the end point.
				SetThumbsTapping(true,true,Mathf.Lerp(0f,finalX,thumbTime),Mathf.Lerp(0f,finalY,thumbTime));
				if(thumbTime >1f)
				{
					thumbTime = 0f;
					moveStatus = 30;
				}
				break;
			case 30:
				thumbTime += Time.deltaTime;
				if(thumbTime > 0.5f)
				{
					thumbTime = 0f;
					moveStatus = 40;
				}
				break;
			case 40:
				thumbTime += Time.deltaTime*1f;
				SetThumbsTapping(true,true,Mathf.Lerp(finalX,0f,thumbTime),Mathf.Lerp(finalY,0f,thumbTime));
				if(thumbTime >1f)
				{
					thumbTime = 0f;
					moveStatus = 10;
				}
				break;
			}
			
			yield return new WaitForEndOfFrame ();
			
		}
	}

	void MoveHUDItemsAway()
	{
	}
}
