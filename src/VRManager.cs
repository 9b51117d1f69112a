/*
 * Keeps a single VRManager that other code reaches through the static instance field. Start finds
 * the camera rig and the tracked controller. Most public methods pass button and orientation
 * queries straight to GvrControllerInput, mapping the touch calls to the click button and the back
 * calls to the app button. SetGearVRControllerType switches which anchor objects are active and
 * records the chosen input type.
 */
using UnityEngine;
using UnityEngine.VR;

public class VRManager : MonoBehaviour
{

    public static VRManager instance;

    GameObject currentRig;

    [HideInInspector]
    public GearVRInputType gearVRInputType;
    public enum GearVRInputType
    {
        Controller,
        Touchpad,
        None
    }

    GvrTrackedController gvrTrackedController;

    public enum RecentViveController
    {
        right,
        left,
        None
    }

    GameObject ovrLeftHandAnchor;
    GameObject ovrRightHandAnchor;
    GameObject ovrCenterEyeAnchor;
    GameObject ovrLeftHandReticle;
    GameObject ovrRightHandReticle;

    void Awake()
    {
        // The first instance to wake keeps the slot; any later one logs an error and destroys its
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("There can only be one instance of VRManager");
            Destroy(gameObject);
        }
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        // Uses the first child of Head/CameraRig as the active rig.
        currentRig = GameObject.Find("Head/CameraRig").transform.GetChild(0).gameObject;
        gvrTrackedController = FindObjectOfType<GvrTrackedController>();
        gearVRInputType = GearVRInputType.None;
    }

    void Update()
    {

    }

    void SetRecentTouchController(bool lInput, bool rInput)
    {

    }

    void OnControllerSwitch()
    {

    }

    void HandleViveControllerVisuals()
    {

    }

    void SetRecentViveController(bool lInput, bool rInput)
    {

    }

    public void ActivateControllerVisuals(bool isActive)
    {
        // Turns the controller model and its laser on or off together.
        gvrTrackedController.IsControllerVisualEnabled = isActive;
        gvrTrackedController.IsLaserVisualEnabled = isActive;
    }

    public bool GetTouchButtonDown()
    {
        return GvrControllerInput.ClickButtonDown;
    }

    public bool GetTouchButtonUp()
    {
        return GvrControllerInput.ClickButtonUp;
    }

    public bool GetTouchButton()
    {
        return GvrControllerInput.ClickButton;
    }

    public Quaternion GetOrientation()
    {
        return GvrControllerInput.Orientation;
    }

    public bool GetBackButtonDown()
    {
        return GvrControllerInput.AppButtonDown;
    }

    public bool GetBackButtonUp()
    {
        return GvrControllerInput.AppButtonUp;
    }

    public bool GetBackButton()
    {
        return GvrControllerInput.AppButton;
    }

    public void SetGearVRControllerType(GearVRInputType inputType)
    {
        // Controller shows both hand anchors and hides the center-eye anchor, and Touchpad does
        // the reverse. None leaves the anchors as they are but is still recorded.
        if (inputType == GearVRInputType.Controller)
        {
            ovrLeftHandAnchor.SetActive(true);
            ovrRightHandAnchor.SetActive(true);
            ovrCenterEyeAnchor.SetActive(false);
        }
        if (inputType == GearVRInputType.Touchpad)
        {
            ovrLeftHandAnchor.SetActive(false);
            ovrRightHandAnchor.SetActive(false);
            ovrCenterEyeAnchor.SetActive(true);
        }
        gearVRInputType = inputType;
    }
}
