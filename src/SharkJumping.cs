/*
 * Loops a jump on the child MoveGroup by rotating it about x: one second of rest, then a sweep
 * from 20 to -220 degrees that takes 1/sharkSpeed seconds (2 seconds at the default 0.5). The rest
 * then starts again, and the next sweep begins from 20.
 */
using UnityEngine;

public class SharkJumping : MonoBehaviour {

    public float sharkSpeed = 0.5f;
    Transform moveTransform;
    float delayTime;
    int sharkState = 10;
	// Use this for initialization
	void Start ()
    {
        moveTransform = transform.Find("MoveGroup");
        moveTransform.localEulerAngles = new Vector3(20, 0, 0);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(sharkState == 10)
        {
            delayTime += Time.deltaTime;
            if(delayTime >1)
            {
                delayTime = 0;
                sharkState = 50;
            }
        }else if(sharkState == 50)
        {
            delayTime += Time.deltaTime*sharkSpeed;
            float angle = Mathf.Lerp(20, -220, delayTime);
            moveTransform.localEulerAngles = new Vector3(angle, 0, 0);
            if (delayTime > 1)
            {
                delayTime = 0;
                sharkState = 10;
            }
        }
    }
}
