/*
 * Flashes a set of materials. flash() starts a five-second coroutine, unless one is already
 * running, that sets each material's color between initalColor and flashColor according to
 * flashAnimationCurve and then restores initalColor. The busy flag is what keeps two flashes from
 * overlapping.
 */
using UnityEngine;
using System.Collections;

public class roomLightFlash : MonoBehaviour
{
    public Material[] materialsToFlash;
    /// <summary>
    /// Evaluated at seconds 0 to 5; 0 gives initalColor and 1 gives flashColor, and Color.Lerp
    /// clamps values outside that range.
    /// </summary>
    public AnimationCurve flashAnimationCurve;
    public Color flashColor;
    public Color initalColor;

    Color[] flashMatInitialColors;
    bool busy;

    // Use this for initialization

    private void Start()
    {
        // Every material starts at initalColor, the same color a finished flash leaves behind.
        flashMatInitialColors = new Color[materialsToFlash.Length];
        for (int i = 0; i < materialsToFlash.Length; i++)
        {
            materialsToFlash[i].color = initalColor;
        }
    }

    public void flash()
    {
        if(busy == false)
        {
            busy = true;
            StartCoroutine(FlashThread());
        }
    }


    IEnumerator FlashThread()
    {
        float lerp = 0;
        while(true)
        {
            // Colors are written after the frame finishes rendering, and the first write uses time
            // 0.
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < materialsToFlash.Length; i++)
            {
                materialsToFlash[i].color = Color.Lerp(initalColor, flashColor, flashAnimationCurve.Evaluate(lerp));
            }
            lerp += Time.deltaTime;

            if(lerp >=5)
            {
                for (int i = 0; i < materialsToFlash.Length; i++)
                {
                    materialsToFlash[i].color = initalColor;
                }
                busy = false;
                break;
            }
        }
    }

    /// <summary>
    /// Disabling stops the coroutine, so busy is cleared and flash() works again once the object
    /// is enabled again.
    /// </summary>
    public void OnDisable()
    {
        busy = false;
        reset();
    }

    /// <summary>
    /// Puts every material back to initalColor without touching busy or any running coroutine.
    /// </summary>
    public void reset()
    {
        for (int i = 0; i < materialsToFlash.Length; i++)
        {
            materialsToFlash[i].color = initalColor;
        }
    }


}
