using UnityEngine;

/// <summary>
/// Holds the scene's level list and the chosen level, and builds each spline of the level being
/// flown. It survives scene reloads, so currentLevelIndex is what the reloaded scene starts; a
/// second copy destroys its GameObject. The other objects are rebuilt on reload, so they are looked
/// up each time.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [System.Serializable]
    public class Level
    {
        public float distance;
        public ElementsGenerator.ElementType[] allowedElements;
        public float[] elementDifficulties;
        /// <summary>
        /// Index into PatchMaker.patchesList; its splines are the three from patchIndex * 3.
        /// </summary>
        public int patchIndex;
        public bool isTutorial;
    }

    public static LevelManager instance;
    public int currentLevelIndex;
    public Level[] levels;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void StartLevel(int levelIndex)
    {
        currentLevelIndex = levelIndex;
        Level level = levels[levelIndex];
        FindObjectOfType<ElementsGenerator>().SetElementProperties(level.allowedElements, level.elementDifficulties);
        BuildSpline(true);
        // After the spline is built, since the tutorial's star generator reads its length.
        if (level.isTutorial)
        {
            FindObjectOfType<TutorialGvr>().StartTutorial();
        }
    }

    /// <summary>
    /// Called by the player at a spline's end, once the spline's length is added to
    /// LevelController.previousPatchesTotalDistance.
    /// </summary>
    public void ReachedEndOfPatch()
    {
        BuildSpline(false);
    }

    void BuildSpline(bool first)
    {
        PatchMaker patchMaker = FindObjectOfType<PatchMaker>();
        int patchIndex = levels[currentLevelIndex].patchIndex;
        int splineIndex = patchMaker.CustomGetRandomSpline(patchIndex);
        float distanceLeft = Mathf.Max(0f, levels[currentLevelIndex].distance - LevelController.previousPatchesTotalDistance);
        // ElementsGenerator ends the level 0.1 of the spline past the portal, so the portal goes on
        // this spline only if that is still before its end; else -1 and a later spline gets it.
        float portalPos = -1f;
        if (distanceLeft / patchMaker.GetSplineLength(splineIndex) + 0.1f < 1f)
        {
            portalPos = distanceLeft;
        }

        if (first)
        {
            patchMaker.GenerateNextPatch(patchIndex, splineIndex, portalPos);
        }
        else
        {
            patchMaker.ReachedEndOfPatch(patchIndex, splineIndex, portalPos);
        }
    }

    /// <summary>
    /// The current level's place in the list: 0 for the first, 1 for the last.
    /// </summary>
    public float GetGameDifficulty()
    {
        return currentLevelIndex / (float)(levels.Length - 1);
    }
}
