/*
 * Runs one active powerup at a time. Pickups call the static PowerupCollected, which ends any
 * running powerup, applies the new effect, sets the countdown powerupTime and attaches its VFX.
 * Update counts that down while a powerup is active and the game isn't paused, starts BlinkPowerup
 * in the last 3 seconds and calls DisablePowerup at zero to undo the effect and VFX. State lives
 * in static fields, so Start must set instance before any pickup arrives.
 */
using System.Collections;
using UnityEngine;

public class Powerups_Controller : MonoBehaviour
{
    public static Powerups_Controller instance;
    public static float powerupTime = -10000f;
    public static int[] magnetismTimes;
    public static int[] timeslowTimes;
    public static int[] destroyerTimes;
    public static int[] godTimes;
    /// <summary>
    /// Durations in seconds come from each times array at the index held here: 0 for magnetism, 1
    /// destroyer, 2 god mode and 3 time slow.
    /// </summary>
    public static int[] powerupsLevels;
    public static PowerupType currentPUCollected = PowerupType.none;
    /// <summary>
    /// Time slow divides Time.timeScale and fixedDeltaTime by this and DisablePowerup multiplies
    /// them back, e.g. 1 becomes 0.25 and then 1 again.
    /// </summary>
    private static float slowTimeFactor = 4f;
    public static float magnetismFactor = 1f;

    public static bool godMode;
    public static bool destroyerEnabled;

    public static bool godModeFromOptionsMenu;

    public static Transform currentPowerupVFX;

    public GameObject destroyerVFX;
    public GameObject magnetismVFX;
    public GameObject godVFX;

    public GameObject powerupCollectionVFX;

    private void Start()
    {
        // Static fields outlive the scene, so Start resets them for each level; godMode starts
        // from the options menu setting.
        magnetismFactor = 1f;
        godMode = godModeFromOptionsMenu;
        destroyerEnabled = false;

        instance = this;

        // Every level is 2, so magnetism lasts 20 s, destroyer 20 s, god mode 10 s and time slow
        // 20 s.
        powerupsLevels = new int[4] { 2, 2, 2, 2 };

        magnetismTimes = new int[5] { 20, 20, 20, 20, 20 };
        destroyerTimes = new int[5] { 10, 15, 20, 25, 30 };
        godTimes = new int[5] { 10, 10, 10, 10, 10 };
        timeslowTimes = new int[5] { 10, 15, 20, 25, 30 };

        startBlinking = false;
    }

    private void Update()
    {
        // Keys 1, 2 and 3 grant magnetism, destroyer and god mode through the same path as a
        // pickup.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            PowerupCollected(PowerupType.magnetism);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            PowerupCollected(PowerupType.destroyer);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            PowerupCollected(PowerupType.godmode);
        }

        if (currentPUCollected == PowerupType.none)
        {
            return;
        }

        if (LevelController.gamePaused)
        {
            return;
        }

        // Time.deltaTime is scaled by Time.timeScale, so under time slow the countdown also runs
        // slower in real seconds.
        powerupTime -= Time.deltaTime;

        if (powerupTime < 3f && !startBlinking)
        {
            startBlinking = true;
            StartCoroutine("BlinkPowerup");
        }

        if (powerupTime < 0f)
        {
            DisablePowerup();
        }
    }

    public static void PowerupCollected(PowerupType powerupType)
    {
        // A new pickup ends the running powerup first, so its effect, loop sound, VFX and blinking
        // do not outlast it; a second time slow keeps the time slowed once and restarts its timer.
        if (powerupType != PowerupType.coins && currentPUCollected != PowerupType.none)
        {
            if (powerupType == PowerupType.timeslow && currentPUCollected == PowerupType.timeslow)
            {
                startBlinking = false;
            }
            else
            {
                instance.DisablePowerup();
            }
        }

        if (powerupType == PowerupType.timeslow)
        {
            if (currentPUCollected != PowerupType.timeslow)
            {
                instance.StartCoroutine(instance.ScaleTime(Time.timeScale / slowTimeFactor, Time.fixedDeltaTime / slowTimeFactor));
            }
            powerupTime = timeslowTimes[powerupsLevels[3]];
        }
        else if (powerupType == PowerupType.magnetism)
        {
            Sound_Manager_Script.instance.PlaySound(soundsList.magnetic_loop, false);
            magnetismFactor = 15f;
            powerupTime = magnetismTimes[powerupsLevels[0]];
        }
        else if (powerupType == PowerupType.godmode)
        {
            SetGodMode(true);
            powerupTime = godTimes[powerupsLevels[2]];
        }
        else if (powerupType == PowerupType.destroyer)
        {
            destroyerEnabled = true;
            // Destroyer also turns on god mode, and its expiry turns both off (god mode stays on
            // when set in the options menu).
            SetGodMode(true);
            powerupTime = destroyerTimes[powerupsLevels[1]];
        }
        else if (powerupType == PowerupType.coins)
        {
            LevelController.starsCollected++;
            HUDDisplayer.instance.SetStarsText();
        }

        // Coins change neither currentPUCollected nor the timer, so a running powerup carries on;
        // GameController is told of every type, coins included.
        if (powerupType != PowerupType.coins)
        {
            Sound_Manager_Script.instance.PlaySound(soundsList.powerup_pickup, false);
            currentPUCollected = powerupType;
            instance.SetPowerupVFX();
        }

        GameController.PowerupCollected(powerupType);
    }

    /// <summary>
    /// Undoes the current powerup's effect, removes its look and returns to the idle state; time
    /// slow is undone by multiplying the current scale back by 4, so it relies on PowerupCollected
    /// having divided it.
    /// </summary>
    private void DisablePowerup()
    {
        if (currentPUCollected == PowerupType.timeslow)
        {
            StartCoroutine(ScaleTime(Time.timeScale * slowTimeFactor, Time.fixedDeltaTime * slowTimeFactor));
        }
        else if (currentPUCollected == PowerupType.magnetism)
        {
            Sound_Manager_Script.instance.StopSound(soundsList.magnetic_loop);
            magnetismFactor = 1f;
        }
        else if (currentPUCollected == PowerupType.godmode)
        {
            SetGodMode(false);
        }
        else if (currentPUCollected == PowerupType.destroyer)
        {
            SetGodMode(false);
            destroyerEnabled = false;
        }

        // God mode has no spawned VFX; its look is the gold material, so it is undone by restoring
        // the character's original materials instead of destroying an object.
        if (currentPUCollected == PowerupType.godmode)
        {
            GodPowerupShashka(false);
        }
        else if (currentPowerupVFX)
        {
            Destroy(currentPowerupVFX.gameObject);
        }

        // Clearing startBlinking here ends any running BlinkPowerup loop on its next frame.
        currentPUCollected = PowerupType.none;
        startBlinking = false;
    }

    /// <summary>
    /// Spawns the VFX for magnetism or destroyer, or gilds the character for god mode, then
    /// attaches any VFX to the selected character's rig root at the player's position so it moves
    /// with the character.
    /// </summary>
    private void SetPowerupVFX()
    {
        if (currentPUCollected == PowerupType.magnetism)
        {
            currentPowerupVFX = Instantiate(magnetismVFX).transform;
        }
        else if (currentPUCollected == PowerupType.destroyer)
        {
            currentPowerupVFX = Instantiate(destroyerVFX).transform;
        }
        else if (currentPUCollected == PowerupType.godmode)
        {
            GodPowerupShashka(true);
        }

        if (currentPowerupVFX)
        {
            Transform rig = LevelController.selectedCharacter.rigRoot;
            currentPowerupVFX.parent = rig;
            currentPowerupVFX.position = LevelController.playerTransform.position;
            currentPowerupVFX.localRotation = Quaternion.identity;
        }
    }

    public static bool startBlinking;

    /// <summary>
    /// While startBlinking holds, flips the powerup's look every 0.15 s of scaled time: the gold
    /// material for god mode, the VFX's active state otherwise. It stops early if the VFX is gone;
    /// blinkState starts false, so the first flip hides the VFX or restores the original materials.
    /// </summary>
    private IEnumerator BlinkPowerup()
    {
        bool blinkState = false;
        float blinkTime = 0f;
        while (startBlinking)
        {
            blinkTime += Time.deltaTime;

            if (blinkTime > 0.15f)
            {
                blinkTime = 0f;

                if (currentPUCollected == PowerupType.godmode)
                {
                    GodPowerupShashka(blinkState);
                }
                else
                {

                    if (currentPowerupVFX == null)
                    {
                        yield break;
                    }

                    currentPowerupVFX.gameObject.SetActive(blinkState);
                }
                blinkState = !blinkState;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Swaps every renderer of the selected character between the shared gold material and its
    /// originalMaterials entry at the same index, and turns the reflection probe on only with the
    /// gold.
    /// </summary>
    private void GodPowerupShashka(bool enable)
    {
        int i = 0;
        if (enable)
        {
            for (i = 0; i < LevelController.selectedCharacter.renderers.Length; i++)
            {
                LevelController.selectedCharacter.renderers[i].material = Shashkas.instance.goldMaterial;
            }
            LevelController.selectedCharacter.reflectionProbe.enabled = true;
        }
        else
        {
            for (i = 0; i < LevelController.selectedCharacter.renderers.Length; i++)
            {
                LevelController.selectedCharacter.renderers[i].material = LevelController.selectedCharacter.originalMaterials[i];
            }
            LevelController.selectedCharacter.reflectionProbe.enabled = false;
        }
    }

    /// <summary>
    /// Eases Time.timeScale and Time.fixedDeltaTime from their current values to the targets,
    /// advancing the blend by twice the scaled frame time, so about half a second of game time;
    /// Mathf.Lerp clamps the blend at 1, so steps past 1 hold the targets. Scaling both together
    /// keeps physics steps per real second unchanged.
    /// </summary>
    private IEnumerator ScaleTime(float timeScale, float fixedDeltaTime)
    {
        print("Powerup controller time scale");
        float lerpValue = 0f;

        float startingTimeScale = Time.timeScale;
        float startingFixedDeltaTime = Time.fixedDeltaTime;

        while (lerpValue < 1.05f)
        {
            Time.timeScale = Mathf.Lerp(startingTimeScale, timeScale, lerpValue);
            Time.fixedDeltaTime = Mathf.Lerp(startingFixedDeltaTime, fixedDeltaTime, lerpValue);
            lerpValue += Time.deltaTime * 2f;

            yield return new WaitForEndOfFrame();
        }
    }

    private static void SetGodMode(bool enabled)
    {
        // God mode set in the options menu stays on when a powerup's god mode ends.
        godMode = enabled || godModeFromOptionsMenu;
    }
}
