/*
 * Picks obstacle and collectible generators and drives them along the current spline.
 * GenerateElements loads the spline points, may schedule a powerup, places the ending portal and
 * re-enables generation after a 2-second delay. Update then runs a state machine on
 * currentPatternStatus: at 0 it chooses a powerup or a weighted random allowed element type and
 * calls Init, and at 1 it calls Generate every frame. When the witch passes splineEndLerpValue,
 * the running pattern is ended and generation stops until the next spline. At the level end, the
 * witch and player are hidden and the end sequence starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SplineHelperFunctions;
using UnityEngine;
using Random = UnityEngine.Random;

public class ElementsGenerator : MonoBehaviour
{
    private float pathLength; //the length of current spline

    [HideInInspector]
    public static Vector3[] splinePoints; //points for current spline

    /// <summary>
    /// Spline fraction where generation starts. It is taken from the witch's position when a spline
    /// loads, after the start delay, and when a pattern enters main generation.
    /// </summary>
    public static float splineLerp;

    [HideInInspector]
    public Transform currentParent;

    [System.Obsolete("Replaced with currentElementType")]
    public static int currentPattern;
    /// <summary>
    /// -1 is idle, 0 chooses and initializes a generator on the next Update, and 1 calls Generate
    /// every Update.
    /// </summary>
    public static int currentPatternStatus = -1;
    public ElementType currentElementType;
    private Generator currentGenerator;
    public Generator[] generators;
    public PowerupGenerator powerupGenerator;
    public StarGenerator tutorialGenerator;

    public ElementProperties[] elementProperties;

    private float nextPowerupDistance;

    public bool tutorialActive;
    [HideInInspector]
    public float maxDistanceFromCenter = 2.5f;

    public float spiralIncrementAngle = 15.0f;
    public bool isDisabled;

    public Transform endingPortalGroup;

    [HideInInspector]
    public int totalStars;

    private bool isLevelStart;

    [HideInInspector]
    public float splineEndLerpValue;

    private bool isEndSeq;

    private bool isLevelEnd;
    private LevelController levelController;


    private CameraFollow camFollow;

    [Serializable]
    public class ElementProperties
    {
        public float probability;
        public bool isAllowed;
        public float difficulty;
    }

    public enum ElementType
    {
        Laser,
        Bird,
        Stars,
        TimeWarper,
        Balloons,
        MovingBalloons
    }

    /// <summary>
    /// isDisabled stays set, so Update only watches for the level end until GenerateElements loads
    /// a spline. Allowed types come from the current level's data.
    /// </summary>
    void Start()
    {
        camFollow = FindObjectOfType<CameraFollow>();
        currentPatternStatus = -1;
        maxDistanceFromCenter = LevelController.maxDistanceFromCenter;
        nextPowerupDistance = float.MaxValue;
        SetElementProperties(LevelManager.instance.levels[LevelManager.instance.currentLevelIndex]
            .allowedElements, LevelManager.instance.levels[LevelManager.instance.currentLevelIndex]
                .elementDifficulties);
        levelController = FindObjectOfType<LevelController>();
        witch = FindObjectOfType<CuteWitch>();
        playerController = FindObjectOfType<PlayerController>();
        isDisabled = true;
    }

    /// <summary>
    /// Blocks generation for 2 seconds after a spline loads, then restarts it from the witch's
    /// current spline position.
    /// </summary>
    IEnumerator LevelStartDelay()
    {
        isLevelStart = true;
        yield return new WaitForSeconds(2f);
        isLevelStart = false;
        splineLerp = PlayerController.witchSplineLerp;
        nextPowerupDistance += PlayerController.witchSplineLerp;
    }

    public void GenerateElements(Transform parent, Transform splineParent, float portalPos)
    {
        currentParent = parent;
        splinePoints = null;
        splinePoints = SplineHelper.GetSplinePoints(splineParent);
        if (PatchMaker.reverseSpline)
        {
            splinePoints = SplineHelper.ReverseSplinePoints(splinePoints);
        }

        pathLength = SplineHelper.GetPathLength(splinePoints);
        // 80% of splines schedule a powerup within this spline's length; for example,
        // distanceTravelled 1000, pathLength 200 and a roll of 0.25 give 1050. Otherwise the
        // earlier schedule is kept.
        if (Random.value < 0.8)
        {
            nextPowerupDistance = LevelController.distanceTravelled + (pathLength * Random.value);
        }

        //next generate will start from next spline
        splineLerp = PlayerController.witchSplineLerp - 0.0001f;

        //its only time we set to 0
        currentPatternStatus = 0;
        isEndSeq = false;
        endingPortalGroup.gameObject.SetActive(false);
        // A negative portalPos means this spline has no level end: the portal sits at the very end
        // and generation stops at 96% of the path.
        if (portalPos < 0)
        {
            endingPortalGroup.position = SplineHelper.Interp(splinePoints, .999f);
            endingPortalGroup.LookAt(splinePoints[splinePoints.Length - 1]);
            splineEndLerpValue = .96f;
            isLevelEnd = false;
        }
        else
        {
            var length = SplineHelper.GetPathLength(splinePoints);
            // portalPos is a distance along the path turned into a fraction: 150 on a 300-long
            // path stops generation at 0.5 and puts the portal and level-end trigger at 0.6.
            var endLerp = portalPos / length;

            splineEndLerpValue = endLerp;
            levelEndLerpValue = endLerp + 0.100f;
            endingPortalGroup.position = SplineHelper.Interp(splinePoints, levelEndLerpValue);
            endingPortalGroup.rotation = SplineHelper.GetRotationAtPoint(splinePoints, levelEndLerpValue);
            isLevelEnd = true;
        }

        isDisabled = false;
        PortalSpriteAnimation.portalCurrentSize = 0;
        StartCoroutine(LevelStartDelay());
    }

    private CuteWitch witch;
    private PlayerController playerController;
    private float levelEndLerpValue;

    void Update()
    {
        // Checked before the early return, so the level end still fires while generation is
        // disabled. The activeSelf tests make each hide happen once.
        if (isLevelEnd)
        {
            if (PlayerController.witchSplineLerp > levelEndLerpValue && witch.gameObject.activeSelf)
            {
                witch.gameObject.SetActive(false);
                camFollow.SetCamState(CameraState.Lookat);
                HUDDisplayer.instance.HudSetActive(false);
                levelController.StartEndSeq();
                currentPatternStatus = -1;
            }

            if (playerController.splineLerp > levelEndLerpValue && playerController.gameObject.activeSelf)
            {
                playerController.gameObject.SetActive(false);
                endingPortalGroup.gameObject.SetActive(false);
            }
        }

        //will not always look for current spline , under some cases we wont need to update
        if (tutorialActive || isDisabled || isLevelStart)
            return;


        //end seq
        if (PlayerController.witchSplineLerp >= splineEndLerpValue)
        {
            // Reaching the end value ends the running pattern once; isEndSeq then keeps generation
            // stopped until the next GenerateElements clears it.
            if (currentGenerator != null)
                currentGenerator.PatternEnd();

            //win value , irrelevant how it is chosen
            splineEndLerpValue = float.MaxValue;
            isEndSeq = true;
            return;
        }

        if (isEndSeq)
            return;


        if (currentPatternStatus == -1)
            return;
        //first we make an initialization
        if (currentPatternStatus == 0)
        {
            // A due powerup takes precedence over a regular element, and clearing the distance
            // places it once per schedule.
            if (LevelController.distanceTravelled > nextPowerupDistance)
            {
                currentGenerator = powerupGenerator;
                nextPowerupDistance = float.MaxValue;
            }
            else
            {
                SetWeightedRandomElementFromAllowedTypes();
                // The selection sets -1 when no allowed type has any probability, so nothing is
                // initialized.
                if (currentPatternStatus == -1)
                    return;
                // generators is indexed by ElementType, so its order must match the enum.
                currentGenerator = generators[(int)currentElementType];
            }

            //we first initializes the element
            currentGenerator.Init();
            // Such generators stay idle until they call PatternInitialized.
            if (currentGenerator.generateFromPattern)
            {
                currentPatternStatus = -1;
            }
            else
            {
                //after initialization we move to main generation
                currentPatternStatus = 1;
                splineLerp = PlayerController.witchSplineLerp;
            }
        }


        //now main generation
        if (currentPatternStatus == 1)
        {
            currentGenerator.Generate();
        }
    }

    public void PatternInitialized()
    {
        //after initialization we move to main generation
        currentPatternStatus = 1;
        splineLerp = PlayerController.witchSplineLerp;
    }

    /// <summary>
    /// Re-rolls a uniform pick until it differs from the current type, so each of the other five
    /// types has a 1 in 5 chance.
    /// </summary>
    private void SetRandomElementType()
    {
        ElementType newPatternType = (ElementType)Random.Range(0, Enum.GetValues(typeof(ElementType)).Length);
        while (newPatternType == currentElementType)
        {
            newPatternType = (ElementType)Random.Range(0, Enum.GetValues(typeof(ElementType)).Length);
        }

        currentElementType = newPatternType;
    }

    private void SetWeightedRandomElementType()
    {
        ElementType newPatternType = currentElementType;
        // These are upper bounds per type index: below 0.3 gives Laser, below 0.45 Bird, below
        // 0.85 Stars and below 1 TimeWarper, which is 30%, 15%, 40% and 15%. The roll repeats
        // until the result differs from the current type.
        float[] probability = { 0.3f, 0.45f, 0.85f, 1f };
        do
        {
            float val = Random.value;
            for (int i = 0; i < probability.Length; i++)
            {
                if (val < probability[i])
                {
                    newPatternType = (ElementType)i;
                    break;
                }
            }
        } while (newPatternType == currentElementType);

        currentElementType = newPatternType;
    }

    private void SetWeightedRandomElementFromAllowedTypes()
    {
        List<int> allowedIndex = new List<int>();
        for (var i = 0; i < elementProperties.Length; i++)
        {
            if (!elementProperties[i].isAllowed)
                continue;
            allowedIndex.Add(i);
        }

        // The current type is dropped to avoid a repeat unless it is the only one allowed; Remove
        // does nothing if it is absent.
        if (allowedIndex.Count > 1)
            allowedIndex.Remove((int)currentElementType);

        float totalProbability = 0f;
        for (var i = 0; i < allowedIndex.Count; i++)
        {
            totalProbability += elementProperties[allowedIndex[i]].probability;
        }

        if (totalProbability <= 0)
        {
            currentPatternStatus = -1;
            Debug.LogWarning("Element Generator : No element Allowed. Can not select Type");
            return;
        }

        // Adding each weight's share of the gap rescales it to p / total. For example, weights 0.2
        // and 0.3 (total 0.5) become 0.4 and 0.6, giving cumulative bounds 0.4 and 1.0, so a roll
        // of 0.55 picks the second type.
        float difference = 1 - totalProbability;
        float[] newProbabilities = new float[allowedIndex.Count];

        for (var i = 0; i < newProbabilities.Length; i++)
        {
            newProbabilities[i] = elementProperties[allowedIndex[i]].probability;
            newProbabilities[i] += (elementProperties[allowedIndex[i]].probability / totalProbability) * difference;
        }

        float[] cumulativeProbability = new float[allowedIndex.Count];

        float cumulation = 0f;
        for (var i = 0; i < allowedIndex.Count; i++)
        {
            cumulativeProbability[i] += cumulation + newProbabilities[i];
            cumulation = cumulativeProbability[i];
        }

        // If the roll is not below any bound, currentElementType is left unchanged.
        float val = Random.value;
        for (var i = 0; i < allowedIndex.Count; i++)
        {
            if (val < cumulativeProbability[i])
            {
                currentElementType = (ElementType)allowedIndex[i];
                break;
            }
        }
    }

    /// <summary>
    /// Below 0.05, only Stars is allowed. Each higher band up to 0.8 enables one more type without
    /// disabling any; for example, 0.3 enables Bird. A value of 0.8 or more changes nothing.
    /// </summary>
    [Obsolete]
    private void ChangeAllowedElementsFromDifficulty()
    {
        if (tutorialActive)
            return;
        var diff = LevelController.difficultyFactor;

        if (diff < 0.05)
        {
            elementProperties[(int)ElementType.Stars].isAllowed = true;
            elementProperties[(int)ElementType.Laser].isAllowed = false;
            elementProperties[(int)ElementType.Bird].isAllowed = false;
            elementProperties[(int)ElementType.TimeWarper].isAllowed = false;
            elementProperties[(int)ElementType.Balloons].isAllowed = false;
        }
        else if (diff < 0.2)
        {
            elementProperties[(int)ElementType.Laser].isAllowed = true;
        }
        else if (diff < 0.4)
        {
            elementProperties[(int)ElementType.Bird].isAllowed = true;
        }
        else if (diff < 0.6)
        {
            elementProperties[(int)ElementType.Balloons].isAllowed = true;
        }
        else if (diff < 0.8)
        {
            elementProperties[(int)ElementType.TimeWarper].isAllowed = true;
        }
    }

    /// <summary>
    /// Copies the static per-type flags from LevelController; MovingBalloons is left unchanged.
    /// </summary>
    private void ChangeAllowedElementsFromCheatMode()
    {
        elementProperties[(int)ElementType.Laser].isAllowed = LevelController.isLaserAllowed;
        elementProperties[(int)ElementType.Bird].isAllowed = LevelController.isBirdsAllowed;
        elementProperties[(int)ElementType.Stars].isAllowed = LevelController.isStarsAllowed;
        elementProperties[(int)ElementType.TimeWarper].isAllowed = LevelController.isTimewarperAllowed;
        elementProperties[(int)ElementType.Balloons].isAllowed = LevelController.isBalloonAllowed;
    }

    /// <summary>
    /// Clears every allowed flag, then enables each listed type and takes its difficulty from the
    /// same index of difficulties; probabilities are not touched.
    /// </summary>
    public void SetElementProperties(ElementType[] allowedTypes, float[] difficulties)
    {
        for (int i = 0; i < elementProperties.Length; i++)
        {
            elementProperties[i].isAllowed = false;
        }

        for (int i = 0; i < allowedTypes.Length; i++)
        {
            elementProperties[(int)allowedTypes[i]].isAllowed = true;
            elementProperties[(int)allowedTypes[i]].difficulty = difficulties[i];
        }
    }

    /// <summary>
    /// Length of the spline loaded by the last GenerateElements call.
    /// </summary>
    public float GetPathLength()
    {
        return pathLength;
    }
}
