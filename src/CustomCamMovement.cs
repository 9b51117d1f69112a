/*
 * Debug controls for the camera: Y starts a yaw, X stops it, and B slides the camera forward.
 */
using UnityEngine;
using System.Collections;

public class CustomCamMovement : MonoBehaviour
{
    private bool stop;
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Y)){
            // Each Y press starts another coroutine, and their speeds add up.
            StartCoroutine(Yaw());
        }
        if(Input.GetKeyDown(KeyCode.X)){
            // stop is never cleared, so after X any later Y press ends at once.
            stop=true;
        }
        if(Input.GetKeyDown(KeyCode.B)){
            StartCoroutine(MoveBack());
        }

    }

    IEnumerator MoveBack(){
        float duration=2f;
        float timeElapsed=0f;
        Vector3 startPos=transform.position;
        while(timeElapsed<duration){
            // Subtracting Vector3.back moves the camera toward world +z, 3 units over 2 seconds.
            transform.position=Vector3.Lerp(startPos,startPos-Vector3.back*3,timeElapsed/duration);
            timeElapsed+=Time.deltaTime;
            yield return null;
        }
    }
    IEnumerator Yaw()
    {
        float speed = 10;
        while (!stop)
        {
            transform.Rotate(Vector3.up * speed * Time.deltaTime);
            yield return null;

        }
    }
}
