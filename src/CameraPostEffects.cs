/*
 * Holds two blur effects, one for the room shown with the main menu and one for gameplay;
 * BlurStrength and OnMenuDisable pick between them by LevelController.mainMenuShowing. OnDeath and
 * OnRevive are timed coroutines for callers to yield on.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class CameraPostEffects : MonoBehaviour
{
    public Blur blurEffect;
    public Blur blurEffectRoom;

    public IEnumerator OnDeath()
    {
        // OnDeath lasts one second plus about a third of a second while fadeLerp climbs past 1 at
        // three per second.
        yield return new WaitForSeconds(1);

        float fadeLerp = 0f;

        while (true)
        {
            fadeLerp += Time.deltaTime * 3;
            if (fadeLerp > 1)
                break;
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator OnRevive()
    {
        float fadeLerp = 1f;
        while (true)
        {
            // At 0.8 per second fadeLerp reaches 0 after about 1.25 seconds.
            fadeLerp -= Time.deltaTime * 0.8f;

            if (fadeLerp <= 0)
                break;
            yield return new WaitForEndOfFrame();
        }
    }


    public void OnMenuDisable()
    {
        if (LevelController.mainMenuShowing)
        {
            blurEffectRoom.enabled = false;
            blurEffectRoom.effectStrength = 0f;
        }
        else
        {
            blurEffect.enabled = false;
            blurEffect.effectStrength = 0f;
        }
    }

    public void BlurStrength(float lerp)
    {
        if (LevelController.mainMenuShowing)
        {
            blurEffectRoom.effectStrength = lerp;
        }
        else
        {
            blurEffect.effectStrength = lerp;
        }
    }
}
