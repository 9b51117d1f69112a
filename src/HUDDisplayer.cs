/*
 * Keeps a single HUD object that shows and fades the level number once play begins, refreshes a
 * progress bar from the level's progress, and shows fading pattern names only in debug mode. Awake
 * claims the static instance. Start then looks up the child widgets under hudGroup, so hudGroup
 * must be assigned in the inspector before play. Update drives the level intro, the hide flag and
 * a progress refresh every tenth of a second. Other code calls SetPatternName and HudSetActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Responsible for setting up and displaying data HUD.
/// </summary>
public class HUDDisplayer : MonoBehaviour
{
    UILabel progressText;
    private UI2DSprite progressFill;
    private UILabel levelNumber;
    private UILabel patternName;
    public GameObject hudGroup;
    private Transform menuGroup;

    private UILabel starsText;
    private UI2DSprite starsBG;

    private UILabel distanceText;
    private UI2DSprite distanceBG;

    private UILabel highscoreText;
    private UI2DSprite highscoreBG;

    private float starsLerp = 0f;
    public static HUDDisplayer instance;

    private float nextUpdateTime;
    private bool isLevelIntro;

    public bool debugMode;
    public bool hide;
    private bool waitingForTarget = true;

    /// <summary>
    /// A second copy destroys its whole GameObject, so the first one to wake stays as instance.
    /// </summary>
    private void Awake()
    {
        // if the singleton hasn't been initialized yet
        if (instance == null)
        {
            //Set this instance to singleton
            instance = this;
        }
        else
        {
            Debug.LogWarning("There can only be one instance of MyMenuHandler");
            Destroy(gameObject); //Avoid doing any damage
        }
    }
    // Use this for initialization
    private void Start()
    {
        progressFill = hudGroup.transform.Find("Progress/Fill").GetComponent<UI2DSprite>();
        levelNumber = hudGroup.transform.Find("LevelNumber").GetComponent<UILabel>();
        patternName = hudGroup.transform.Find("PatternName").GetComponent<UILabel>();

        // Progress is polled rather than pushed; this deadline limits fill updates to one every
        // 0.1 seconds.
        nextUpdateTime = Time.time + 0.1f;
        isLevelIntro = true;

        if (!debugMode)
            patternName.gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves the label as it is for 2 seconds, then blends it from white to transparent over the
    /// next 2 seconds; it sets no color before the wait.
    /// </summary>
    IEnumerator LabelDisplayAndFade (UILabel label)
    {
        yield return new WaitForSeconds(2f);

        float lerpDuration = 2f;

        float timeElapsed = 0f;
        while (timeElapsed < lerpDuration)
        {
            label.color = Color.Lerp(Color.white, Color.clear, timeElapsed / lerpDuration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Only hides the group; clearing hide later doesn't show it again, which is left to
        // HudSetActive.
        if (hide && hudGroup.activeSelf)
        {
            hudGroup.SetActive(false);
        }

        // Runs once, on the first frame in the InGame state, because the flag is then cleared. The
        // level index is zero-based, so index 0 shows "LEVEL 1".
        if (isLevelIntro && GameStateManager.instance.GetState() == GameStateManager.State.InGame)
        {
            levelNumber.text = "LEVEL " + (LevelManager.instance.currentLevelIndex + 1);
            // Started with an enumerator rather than by name, so the name-based StopCoroutine in
            // SetPatternName doesn't stop this fade.
            StartCoroutine(LabelDisplayAndFade(levelNumber));
            isLevelIntro = false;
        }

        if (Time.time > nextUpdateTime)
        {
            progressFill.fillAmount = LevelController.GetProgress();
            nextUpdateTime = Time.time + 0.1f;
        }

    }

    public void SetPatternName(string text)
    {
        // Outside debug mode the label was hidden in Start, so names are dropped.
        if (!debugMode)
            return;

        patternName.text = text;
        // Started by name so that a new name ends the earlier fade, and shown white again.
        StopCoroutine("LabelDisplayAndFade");
        patternName.color = Color.white;
        StartCoroutine("LabelDisplayAndFade", patternName);
    }

    // stars
    public void SetStarsText()
    {

    }

    public void HudSetActive(bool state)
    {
        hudGroup.SetActive(state);
    }
}
