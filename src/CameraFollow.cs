/*
 * Positions the camera in LateUpdate according to cameraState: following the character with
 * smoothed pitch and yaw, easing toward the target with SmoothDamp, or only looking at it. Nothing
 * happens while paused or in the main menu, and states without a branch, such as Flying set by
 * ReviveCamera, leave the transform untouched. FollowMainCamera ramps a blur while the shared
 * missionSequenceStatus stays 1, then tears down the mission view, and RoomSeqMovement moves the
 * camera between two marker transforms.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour
{
    public Transform followTarget;
    public GameObject camPositions;

    public float targetDistance = -10.0f;
    public float angleOffset = 20;
    public float startingAngleOffset = 20;

    private float yAngle = 150f;

    public float posOffset = 2f;

    public float upDownFollowFactor = 1;
    public float upDownLerpSpeed = 2.0f;

    public float leftRightLerpSpeed = 5.0f;

    private float xAngle;

    //non-inspector variables
    private Vector3 offset;
    private Vector3 targetOffset;
    private Vector3 targetPos;
    private CameraState cameraState;

    /// <summary>
    /// Static, so it is shared by every instance; FollowMainCamera keeps blurring while it equals 1
    /// and sets it back to 0 when done.
    /// </summary>
    public static int missionSequenceStatus;

    private float smoothFollowSpeed = 2f;

    private Camera tempMissionCompleteCamera;
    private Camera myCamera;

    private Vector3 refVelocity;

    private Vector3 revivePosition;
    private Quaternion reviveRotation;

    private Vector3 currentPosition;
    private Quaternion currentRotation;

    public static bool deathByWater = false;

    // Use this for initialization
    void Start()
    {
        myCamera = GetComponentInChildren<Camera>();
        deathByWater = false;
        // If the path "currentSP/offset" is not in the scene, Find returns null and reading
        // .transform throws.
        followTarget = GameObject.Find("currentSP/offset").transform;
        missionSequenceStatus = 0;

        
    }

    void LateUpdate()
    {
#region SET CAMERA POSITION AND ROTATION
        if (LevelController.gamePaused)
            return;
        if ((int)GameStateManager.instance.GetState() == (int)GameStates.mainMenu)
            return;
        if (cameraState == CameraState.FollowMainCharacter)
        {
            // The extra starting pitch decays toward 0 a little each frame, so the opening tilt
            // eases out.
            startingAngleOffset = Mathf.Lerp(startingAngleOffset, 0, Time.deltaTime * 2f);

            float newxAngle = 0;

            float followCamEulerX = followTarget.localEulerAngles.x;

            float followCamXNormalized = MyMath.NormalizedAngle(followCamEulerX);


            if (followCamXNormalized >= 0)
            {
                // Mathf.Lerp clamps t to 0..1, so with upDownFollowFactor 0.5 the camera takes 70
                // percent of the target's pitch, e.g. 10 degrees gives 7, and any factor of 0.8 or
                // more takes all of it.
                newxAngle = Mathf.Lerp(0, followCamXNormalized, upDownFollowFactor + 0.2f);
            }
            else
            {
                newxAngle = Mathf.Lerp(0, followCamXNormalized, upDownFollowFactor + 0.2f);
            }

            // The rate is divided by LevelController.timeScale, so a larger value makes the pitch
            // ease more slowly per frame.
            xAngle = Mathf.Lerp(xAngle, newxAngle, Time.deltaTime * upDownLerpSpeed / LevelController.timeScale);

            // When the gap exceeds 180 degrees, yAngle jumps by 360 toward the other side so the
            // lerp takes the short way around the ±180 seam instead of spinning.
            if (Mathf.Abs(yAngle - MyMath.NormalizedAngle(followTarget.localEulerAngles.y)) > 180) // makes both side movement balanced
            {
                yAngle = yAngle + Mathf.Sign(yAngle) * -360;
            }

            yAngle = Mathf.Lerp(yAngle, MyMath.NormalizedAngle(followTarget.localEulerAngles.y), Time.deltaTime * leftRightLerpSpeed / LevelController.timeScale);

            // Pitch stacks the followed pitch, the fixed angleOffset and the fading starting
            // offset.
            transform.rotation = Quaternion.Euler(xAngle + angleOffset + startingAngleOffset, yAngle, 0);

            // Position is the target, plus posOffset along the camera's yaw direction, plus
            // targetDistance along the rotated local z; the default -10 puts the camera 10 units
            // behind.
            transform.position = new Vector3(posOffset * Mathf.Sin(Mathf.Deg2Rad * transform.localEulerAngles.y), 0, posOffset * Mathf.Cos(Mathf.Deg2Rad * transform.localEulerAngles.y)) + followTarget.position + transform.rotation * new Vector3(0.0f, 0.0f, targetDistance);

        }
        else if (cameraState == CameraState.SmoothFollow)
        {
            offset = transform.position - followTarget.position;

            // smoothFollowSpeed is the SmoothDamp smooth time, roughly 2 seconds to close most of
            // the gap.
            transform.position = Vector3.SmoothDamp(transform.position, followTarget.position, ref refVelocity, smoothFollowSpeed);
            transform.LookAt(followTarget);
        }
        else if (cameraState == CameraState.Lookat)
        {
            transform.LookAt(followTarget);
        }
#endregion
    }

    public void SetAngleY()
    {
        // Snapping yaw to the target's heading avoids a long swing when following starts.
        yAngle = MyMath.NormalizedAngle(followTarget.localEulerAngles.y);
    }

    public void ReviveCamera()
    {
        followTarget = GameObject.Find("currentSP/offset").transform;

        // Flying has no LateUpdate branch, so the camera holds where it is until another state is
        // set.
        cameraState = CameraState.Flying;
    }



    public void SetCamState(CameraState newState)
    {
            cameraState = newState;            
    }

    IEnumerator FollowMainCamera()
    {
        int i = 0;
        float blurLerp = 0f;

        while (missionSequenceStatus == 1)
        {
            #region BLUR ANIMATION

            // The blur eases toward 0.75 while the mission sequence runs.
            blurLerp = Mathf.Lerp(blurLerp, 0.75f, Time.deltaTime * 2.0f);
            myCamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().effectStrength = blurLerp;

            #endregion

            yield return new WaitForEndOfFrame();
        }
        // Fades toward 0 until below 0.05; the strength is then set to 0 outright.
        while (blurLerp > 0.05f)
        {
            #region BLUR ANIMATION

            blurLerp = Mathf.Lerp(blurLerp, 0, Time.deltaTime * 1);
            myCamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().effectStrength = blurLerp;

            #endregion

            yield return new WaitForEndOfFrame();
        }

        i = 0;
        // Setting each hand trail's time to 0 clears the character's trails.
        while (i < LevelController.selectedCharacter.handTrailRenderers.Length)
        {
            LevelController.selectedCharacter.handTrailRenderers[i].time = 0;
            i++;
        }

        Destroy(tempMissionCompleteCamera.gameObject);
        // Restores the main camera's culling mask to this fixed layer set once the temporary
        // camera is gone.
        myCamera.cullingMask = (1 << 8) | (1 << 9) | (1 << 0) | (1 << 10) | (1 << 11) | (1 << 12) | (1 << 13) | (1 << 14) | (1 << 15) | (1 << 16) | (1 << 17) | (1 << 18) | (1 << 19) | (1 << 21);


        myCamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().effectStrength = 0f;
        myCamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;

        missionSequenceStatus = 0;
    }

    public IEnumerator RoomSeqMovement()
    {
        Transform roomStart = camPositions.transform.Find("RoomStart");
        Transform roomEnd = camPositions.transform.Find("RoomEnd");
        Transform player = GameObject.Find("RoomGroup/RoomPlayer").transform;
        float duration = 3;
        float timeElapsed = 0;
            while (timeElapsed<duration)
            {
                // Position and rotation blend between the two markers over 3 seconds.
                transform.position = Vector3.Lerp(roomStart.position, roomEnd.position, timeElapsed / duration);
                transform.rotation = Quaternion.Lerp(roomStart.rotation, roomEnd.rotation, timeElapsed / duration);
                timeElapsed += Time.deltaTime;
                yield return null;
            }
    }
}
