/*
 * Runs a guided tutorial in which a tutorial generator spawns stars at one spawn location at a
 * time. StartTutorial turns it on, then Update calls TutorialSequence each frame while
 * elementGenerator.tutorialActive holds, generating stars and forcing difficulty to 0. Each time
 * the star counter reaches a multiple of 10, the spawn location advances, the arrow turns toward
 * the new direction and a 1.5 second break pauses generation. Once the location passes the last
 * SpawnLocation value, EndTutorial resets the shared LevelController state. Between turns the
 * arrow ping-pongs along its axis.
 */
using UnityEngine;
using System.Collections;

public class TutorialGvr : MonoBehaviour
{

    public bool hideArrows = false;
    Transform controller;
    Transform pivot;
    bool stopHorizontalMovement;
    bool stopVerticalMovement;

    ElementsGenerator elementGenerator;

    bool isBreak= false;
    bool stopMovement;
    [HideInInspector]
    public bool isComplete;

    HUDDisplayer hudDisplayer;
    Transform player;

    Transform arrow;
    float t;
    bool arrowPingPong = false;

    void Start()
    {
        elementGenerator = FindObjectOfType<ElementsGenerator>();
        hudDisplayer = FindObjectOfType<HUDDisplayer>();
        player = FindObjectOfType<PlayerController>().transform;
    }

    void Update()
    {
        if (elementGenerator.tutorialActive)
        {
            TutorialSequence();
        }

        if (arrowPingPong)
        {
            t = Mathf.PingPong(Time.time, 1f);
            // Locations above index 1 sway the arrow vertically and the others horizontally.
            // PingPong over 1 second sweeps it from -0.3 to 0.3 and back.
            Vector3 axis = (int)elementGenerator.tutorialGenerator.spawnLocation > 1 ? Vector3.up : Vector3.right;
            arrow.localPosition = Vector3.Lerp(-0.3f * axis, 0.3f * axis, t);
        }
    }

    public void StartTutorial()
    {
        arrow = transform.Find("Arrow");
        arrowPingPong = true;
        arrow.gameObject.SetActive(!hideArrows);

        elementGenerator.tutorialActive = true;
        elementGenerator.tutorialGenerator.Init();
        // Starting at 1 rather than 0 keeps the multiple-of-10 check from firing on the first
        // frame, since 0 % 10 is 0.
        LevelController.starsCollected = 1;
        LevelController.isTutorialEnabled = true;
        StartMovement(0);
    }

    void TutorialSequence()
    {
        if (isBreak)
        {
            return;
        }
        //Handle controller display
        if (!hideArrows)
        {
            if (GameStateManager.instance.GetState() == GameStateManager.State.Pause && arrow.gameObject.activeSelf)
            {
                HideController();
            }
            if (GameStateManager.instance.GetState() == GameStateManager.State.InGame && !arrow.gameObject.activeSelf)
            {
                ShowController();
            }
        }

        // The counter starts at 1, so it reaches 10 after nine stars at each location.
        if (LevelController.starsCollected % 10 == 0)
        {
            LevelController.starsCollected = 1;
            elementGenerator.tutorialGenerator.spawnLocation++;

            StopAllCoroutines();
            StartMovement((int)elementGenerator.tutorialGenerator.spawnLocation);


            // Checked after the increment, so finishing the last location ends the tutorial
            // instead of starting a break.
            if ((int)elementGenerator.tutorialGenerator.spawnLocation >= System.Enum.GetValues(typeof(StarGenerator.SpawnLocation)).Length)
            {
                EndTutorial(true);
                return;
            }
            StartCoroutine(Break());
        }

        elementGenerator.tutorialGenerator.Generate();
        LevelController.difficultyFactor = 0;
    }

    IEnumerator Break()
    {
        // While isBreak is set, TutorialSequence returns at once, so no stars are generated for
        // 1.5 seconds. The counter is then reset again to drop anything counted during the pause.
        isBreak = true;
        yield return new WaitForSeconds(1.5f);
        LevelController.starsCollected = 1;
        isBreak = false;
    }

    public void EndTutorial(bool isSuccess)
    {
        elementGenerator.tutorialActive = false;
        StopAllCoroutines();
        HideController();
        LevelController.starsCollected = 0;
        LevelController.distanceTravelled = 0f;
        LevelController.difficultyFactor = 0;
        LevelController.isTutorialEnabled = false;
        isComplete = true;
    }

    public void ShowController()
    {       
        arrow.gameObject.SetActive(true);
    }

    public void HideController()
    {
        arrow.gameObject.SetActive(false);
    }

    public void StartMovement(int index)
    {
        if (hideArrows)
            return;
        
        switch (index)
        {
            // Straight keeps the arrow's current rotation; the other locations rotate it around z
            // over 1 second.
            case (int)StarGenerator.SpawnLocation.Straight:
                break;
            case (int)StarGenerator.SpawnLocation.Right:
                StartCoroutine(LerpAngle(Quaternion.Euler(Vector3.forward * 270f)));
                break;
            case (int)StarGenerator.SpawnLocation.Left:
                StartCoroutine(LerpAngle(Quaternion.Euler(Vector3.forward * 90f)));
                break;
            case (int)StarGenerator.SpawnLocation.Bottom:
                StartCoroutine(LerpAngle(Quaternion.Euler(Vector3.forward * 180f)));
                break;
        }
    }

    IEnumerator LerpAngle(Quaternion target)
    {
        float duration = 1f;
        float timeElapsed = 0;

        var startRot = arrow.localRotation;
        // Returning early when the arrow is already at the target leaves the ping-pong running.
        if (startRot == target)
            yield break;

        // Ping-pong is paused and the arrow centered while it turns, then resumed afterwards.
        arrow.localPosition = Vector3.zero;
        arrowPingPong = false;
        while (timeElapsed < duration)
        {
            arrow.localRotation = Quaternion.Slerp(startRot, target, timeElapsed / duration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }

        arrowPingPong = true;
    }

}
