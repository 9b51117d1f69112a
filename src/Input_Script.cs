/*
 * Turns player input into two static axis values, horizontalInput and verticalInput, that other
 * code reads. Start sets up the camera, the player reference and the screen density, scales the
 * dead zones to pixels, applies the input scheme, and clears the axes with controls disabled.
 * EnableControls turns the controls on after half a second, and from then on Update fills the axes
 * from the headset orientation each frame. The other readers (drag from a press point, keyboard
 * axes, controller touchpad, touch deltas) write the same statics, and the drag reader also
 * reports progress to the tutorial through Tut1_Script's static fields.
 */
using System;
using System.Collections;

using UnityEngine;

using Random = UnityEngine.Random;

public class Input_Script : MonoBehaviour
{
    /// <summary>
    /// Set in Start with no duplicate check, so the last Input_Script to start is the one stored.
    /// </summary>
    static public Input_Script instance;
    Camera hudCamera;

    static public bool staticApplied;
    static public bool staticInvertY;
    static public float staticSensitivityX = 1;
    static public float staticSensitivityY = 1;

    public bool isRefPointX;
    public bool invertX;
    public bool invertY;
    /// <summary>
    /// On a device this gives axis units per inch of drag, since InputScheme1 divides pixel offsets
    /// by dpi.
    /// </summary>
    public float controlSensitivityX = 4f;
    public float controlSensitivityY = 4f;
    public bool isRefPointY = true;
    public float centerOffsetY = 1.5f;
    /// <summary>
    /// Dead zone size. On a device Start turns it into pixels as value/2*dpi, so 0.1 at 94 dpi
    /// becomes 4.7 px. In the editor simulation it stays as is, and InputScheme1 uses
    /// Screen.width/s3Width (or Screen.height/s3Height) in place of dpi.
    /// </summary>
    public float deadCenterX = 0.1f;
    public float deadCenterY = 0.1f;

    public static float horizontalInput = 0f;
    public static float verticalInput = 0f;
    float targetHorizontalInput = 0f;
    float targetVerticalInput = 0f;
    /// <summary>
    /// Fallback density, used when Screen.dpi reports 0.
    /// </summary>
    float dpi = 94f;
    public float lerpSpeed;

    /// <summary>
    /// Screen position of the press that began the current drag; it is the reference point when
    /// isRefPointX or isRefPointY is set.
    /// </summary>
    float mouseStartPosX = 0f;
    float mouseStartPosY = 0f;

    /// <summary>
    /// True until the first frame of a press has been checked against the UI; it is reset on
    /// release.
    /// </summary>
    bool firstTimeMouseDown = true;

    PlayerController playerControllerRef;

    /// <summary>
    /// Honored only in the editor; Start clears it on any other build, which switches InputScheme1
    /// to dpi-based scaling.
    /// </summary>
    public bool simulatePhoneInEditor = true;
    public float s3Width = 2.4f;
    public float s3Height = 4.2f;

    public AnimationCurve verticalInputCurve;
    /// <summary>
    /// Static, so it applies to every instance; Start clears it and EnableControls sets it.
    /// </summary>
    static bool controlsEnabled;

    bool isPaused;
    /// <summary>
    /// Cleared when a press starts over the UI layer, so that whole press produces no drag input.
    /// </summary>
    bool mousePositionInsideTheClickArea = true;

    MyMenuHandler myMenuHandler;
    CameraFollow camFollow;

    // Use this for initialization
    private void Start()
    {
        instance = this;
        hudCamera = Camera.main;
        playerControllerRef = GetComponent<PlayerController>();

        controlsEnabled = false;

        horizontalInput = 0f;
        verticalInput = 0f;

        // Screen.dpi is 0 when the density is unknown, and then the default of 94 stays.
        if (Screen.dpi != 0)
        {
            dpi = Screen.dpi;
        }

        if (simulatePhoneInEditor && !Application.isEditor)
        {
            simulatePhoneInEditor = false;
        }

        // Converts the dead zones to pixels on a device only; at 94 dpi, 0.1 becomes 4.7.
        if (!simulatePhoneInEditor)
        {
            deadCenterX = deadCenterX / 2f * dpi;
            deadCenterY = deadCenterY / 2f * dpi;
        }

        // SetCurrentInputScheme, called just below, replaces this value with 0.8*dpi.
        centerOffsetY = centerOffsetY * dpi;

        // Must run after dpi is final, because it scales centerOffsetY by it; it also needs
        // playerControllerRef from the GetComponent call above.
        SetCurrentInputScheme();

        myMenuHandler = FindObjectOfType<MyMenuHandler>();
        camFollow = FindObjectOfType<CameraFollow>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Until EnableControls has waited its half second, the axes stay at the zeros set in
        // Start.
        if (controlsEnabled)
        {
            VR();
        }

    }

    void VR()
    {
        // Rotating the forward vector by the headset orientation gives the gaze direction. Its x
        // becomes horizontal input and its negated y becomes vertical input. A gaze tilted 30
        // degrees upward has y 0.5, so verticalInput is -0.5, and looking straight ahead gives 0
        // on both axes.
        horizontalInput = (VRManager.instance.GetOrientation() * Vector3.forward).x;
        verticalInput = -(VRManager.instance.GetOrientation() * Vector3.forward).y;
    }

    void GVRDayDreamTouch()
    {
        // Maps the touch position's 0..1 range onto -1..1, so the pad centre (0.5) gives 0;
        // without a touch the previous values stay.
        if (GvrControllerInput.IsTouching)
        {
            horizontalInput = Mathf.Lerp(-1f, 1f, GvrControllerInput.TouchPos.x);
            verticalInput = Mathf.Lerp(-1f, 1f, GvrControllerInput.TouchPos.y);
        }
    }

    void Keyboard()
    {
        horizontalInput = Input.GetAxis("Horizontal");
        // Vertical is negated, so pushing up gives negative verticalInput, the same sign as
        // looking up in VR().
        verticalInput = -Input.GetAxis("Vertical");
    }

    /// <summary>
    /// Drag reader. On the first frame of a press it checks whether the press hit the UI; on later
    /// frames it turns the offset from a reference point into axis values. The reference is the
    /// press point when isRefPointX or isRefPointY is set; otherwise it is the screen's horizontal
    /// centre, or centerOffsetY pixels above the bottom edge.
    /// </summary>
    void InputScheme1()
    {
        Vector2 currentPosition = Input.mousePosition;
        // With two or more touches, the first touch's position is used instead of the mouse
        // position.
        if (Input.touchCount > 1)
        {
            currentPosition = Input.GetTouch(0).position;
        }

        if (Input.GetMouseButton(0))
        {
            if (mousePositionInsideTheClickArea)
            {
                if (firstTimeMouseDown)
                {
                    Ray touchRay = hudCamera.ScreenPointToRay(currentPosition);
                    RaycastHit hit;
                    // The mask 1<<5 selects Unity's built-in UI layer; a hit within 100 units
                    // means the press began on UI.
                    if (!Physics.Raycast(touchRay, out hit, 100f, (1 << 5)))
                    {
                        mouseStartPosX = currentPosition.x;
                        mouseStartPosY = currentPosition.y;

                        firstTimeMouseDown = false;
                    }
                    else
                    {
                        mousePositionInsideTheClickArea = false;
                        firstTimeMouseDown = false;
                    }

                }
                else
                {
                    // In tutorial step 20, a drag in progress marks the current task as started
                    // (0); releasing sets it back to -10000.
                    if (Tut1_Script.tutStatus == 20 && Tut1_Script.tutCurrentTaskStatus < 0)
                    {
                        Tut1_Script.tutCurrentTaskStatus = 0;
                    }


                    float signHor = 1;
                    float signVer = 1;



                    // The sign is 0 inside the dead zone, which zeroes the input. Outside it, the
                    // dead-zone size is subtracted, so the input rises from 0 at the zone's edge.
                    // For example, on a device at 94 dpi with a 4.7 px dead zone and sensitivity
                    // 4, a 51.7 px drag gives 4*(51.7-4.7)/94 = 2.
                    if (isRefPointX)
                    {
                        signHor = Mathf.Sign(currentPosition.x - mouseStartPosX);
                        if (!simulatePhoneInEditor)
                        {
                            if (Mathf.Abs(currentPosition.x - mouseStartPosX) < deadCenterX)
                            {
                                signHor = 0;
                            }
                        }
                        else if (simulatePhoneInEditor && Mathf.Abs(currentPosition.x - mouseStartPosX) < Screen.width * deadCenterX / 2f / s3Width)
                        {
                            signHor = 0;
                        }
                        horizontalInput = controlSensitivityX * Mathf.Abs(signHor) * (currentPosition.x - mouseStartPosX - signHor * deadCenterX) / dpi;

                        // The editor simulation replaces the device value. With a 1080 px wide
                        // window, s3Width 2.4, deadCenterX 0.1 and sensitivity 4, the dead zone is
                        // 22.5 px and the divisor is 112.5, so a 135 px drag gives
                        // (135-22.5)/112.5 = 1.
                        if (simulatePhoneInEditor)
                        {
                            float sensitivity = Screen.width / (controlSensitivityX * s3Width);
                            horizontalInput = Mathf.Abs(signHor) * (currentPosition.x - mouseStartPosX - signHor * (Screen.width * deadCenterX / 2f / s3Width)) / sensitivity;
                        }
                    }
                    else
                    {
                        // Absolute mode measures from the screen's horizontal centre, with the
                        // same dead-zone handling.
                        signHor = Mathf.Sign(currentPosition.x - Screen.width / 2f);
                        if (!simulatePhoneInEditor)
                        {
                            if (Mathf.Abs(currentPosition.x - Screen.width / 2f) < deadCenterX)
                            {
                                signHor = 0;
                            }
                        }
                        else if (simulatePhoneInEditor && Mathf.Abs(currentPosition.x - Screen.width / 2f) < Screen.width * deadCenterX / 2f / s3Width)
                        {
                            signHor = 0;
                        }
                        horizontalInput = controlSensitivityX * Mathf.Abs(signHor) * (currentPosition.x - Screen.width / 2f - signHor * deadCenterX) / dpi;
                        if (simulatePhoneInEditor)
                        {
                            float sensitivity = Screen.width / (controlSensitivityX * s3Width);
                            horizontalInput = Mathf.Abs(signHor) * (currentPosition.x - Screen.width / 2f - signHor * (Screen.width * deadCenterX / 2f / s3Width)) / sensitivity;
                        }
                    }

                    // Vertical input follows the same rules, using Screen.height and s3Height in
                    // the simulation.
                    if (isRefPointY)
                    {
                        signVer = Mathf.Sign(currentPosition.y - mouseStartPosY);
                        if (!simulatePhoneInEditor)
                        {
                            if (Mathf.Abs(currentPosition.y - mouseStartPosY) < deadCenterY)
                            {
                                signVer = 0;
                            }
                        }
                        else if (simulatePhoneInEditor && Mathf.Abs(currentPosition.y - mouseStartPosY) < Screen.height * deadCenterY / 2f / s3Height)
                        {
                            signVer = 0;
                        }
                        verticalInput = controlSensitivityY * Mathf.Abs(signVer) * (currentPosition.y - mouseStartPosY - signVer * deadCenterY) / dpi;
                        if (simulatePhoneInEditor)
                        {
                            float sensitivity = Screen.height / (controlSensitivityY * s3Height);
                            verticalInput = Mathf.Abs(signVer) * (currentPosition.y - mouseStartPosY - signVer * (Screen.height * deadCenterY / 2f / s3Height)) / sensitivity;
                        }
                    }
                    else
                    {
                        // Measured from a fixed line centerOffsetY pixels above the bottom edge,
                        // which is 0.8*dpi after SetCurrentInputScheme.
                        signVer = Mathf.Sign(currentPosition.y - centerOffsetY);
                        if (!simulatePhoneInEditor)
                        {
                            if (Mathf.Abs(currentPosition.y - centerOffsetY) < deadCenterY)
                            {
                                signVer = 0;
                            }
                        }
                        else if (simulatePhoneInEditor && Mathf.Abs(currentPosition.y - centerOffsetY) < Screen.height * deadCenterY / 2f / s3Height)
                        {
                            signVer = 0;
                        }
                        verticalInput = controlSensitivityY * Mathf.Abs(signVer) * (currentPosition.y - centerOffsetY - signVer * deadCenterY) / dpi;
                        if (simulatePhoneInEditor)
                        {
                            float sensitivity = Screen.height / (controlSensitivityY * s3Height);
                            verticalInput = Mathf.Abs(signVer) * (currentPosition.y - centerOffsetY - signVer * (Screen.height * deadCenterY / 2f / s3Height)) / sensitivity;
                        }
                    }
                }
            }
            GetComponent<Rigidbody>().useGravity = false;
        }
        else
        {
            GetComponent<Rigidbody>().useGravity = false;

            // Release re-arms the UI check for the next press.
            firstTimeMouseDown = true;
            mousePositionInsideTheClickArea = true;

            if (Tut1_Script.tutStatus == 20)
            {
                Tut1_Script.tutCurrentTaskStatus = -10000;
            }
        }



        // Inversion is applied after both branches, so it also flips the values left from the last
        // press.
        if (invertX)
        {
            horizontalInput = -horizontalInput;
        }
        if (invertY)
        {
            verticalInput = -verticalInput;
        }

        //TutorialDirBlock
        if (Tut1_Script.tutStatus > 30 && Tut1_Script.tutStatus < 40)
        {
            // Tutorial steps 31, 33, 35 and 37 each wait for a push past 0.6 in one direction and
            // mark its slot. Right sets slot 0, left sets slot 2, down (negative) sets slot 1, and
            // up sets slot 3; the last also needs a held press that started outside the UI.
            if (horizontalInput > 0.6f && Tut1_Script.tutStatus == 31)//3 directions
            {
                Tut1_Script.tutDirectionsStatus[0] = true;
            }
            if (horizontalInput < -0.6f && Tut1_Script.tutStatus == 33)//3 directions
            {
                Tut1_Script.tutDirectionsStatus[2] = true;
            }
            if (verticalInput < -0.6f && Tut1_Script.tutStatus == 35)//3 directions
            {
                Tut1_Script.tutDirectionsStatus[1] = true;
            }
            if (verticalInput > 0.6f && Tut1_Script.tutStatus == 37 && mousePositionInsideTheClickArea && Input.GetMouseButton(0))//3 directions
            {
                Tut1_Script.tutDirectionsStatus[3] = true;
            }
        }
    }

    /// <summary>
    /// Sets the scheme to drag from the press point on both axes and sets the player's upward angle
    /// limit. It uses dpi, so it must be called after Start has read Screen.dpi.
    /// </summary>
    public void SetCurrentInputScheme()
    {


        playerControllerRef.upAngleLimit = -40f;
        centerOffsetY = 0.8f * dpi;

        isRefPointX = true;
        isRefPointY = true;
    }

    /// <summary>
    /// Touch reader: moves the axes by the finger's motion times 0.25 times the touch's delta time,
    /// clamps them to -1..1, and negates vertical. For example, a 40 px move over 0.016 s adds
    /// 40*0.25*0.016 = 0.16.
    /// </summary>
    void Touch()
    {
        float sensitivity = 0.25f;

        //for touch Input
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    OVRTouchPadStartPos = new Vector2(horizontalInput, verticalInput); // GetTouchPos
                    break;

                case TouchPhase.Moved:
                    horizontalInput = horizontalInput + touch.deltaPosition.x * sensitivity * touch.deltaTime;
                    verticalInput = verticalInput + -(touch.deltaPosition.y * sensitivity * touch.deltaTime);

                    horizontalInput = Mathf.Clamp(horizontalInput, -1, 1);
                    verticalInput = Mathf.Clamp(verticalInput, -1, 1);

                    break;

                case TouchPhase.Ended:
                    OVRTouchPadStartPos = new Vector2(horizontalInput, verticalInput); // GetTouchPos
                    break;
            }
        }
    }
    Vector2 OVRTouchPadStartPos;

    bool pauseButtonHeld;

    /// <summary>
    /// Run with StartCoroutine. The half-second wait keeps input off at the start, and because the
    /// flag is static, setting it enables every instance.
    /// </summary>
    public IEnumerator EnableControls()
    {
        yield return new WaitForSeconds(0.5f);
        controlsEnabled = true;
    }
}
