using UnityEngine;

/// <summary>
/// On the level select group: each time it is shown, its level buttons (named by level index) show
/// the levels up to GameController.currentLevel unlocked with their stars and the rest locked.
/// </summary>
public class LevelSelectUI : MonoBehaviour
{
    void OnEnable()
    {
        foreach (LevelButton button in GetComponentsInChildren<LevelButton>(true))
        {
            button.Init();
            int level = int.Parse(button.name);
            if (level <= GameController.currentLevel)
            {
                button.UnlockAndSetStars(GameController.starsScoredInLevel[level]);
            }
            else
            {
                button.LockLevel();
            }
        }
    }
}
