/*
 * Drives a particle system's colour-over-lifetime gradient from two colours. SetProperties, run
 * from the inspector context menu, shows the texture and fades from white to the texture's average
 * colour. RandomizeColor and LerpColor instead change the colours over time, and both reschedule
 * RandomizeColor through Invoke. Each colour change goes through SetVfx, which rebuilds the
 * gradient.
 */
using UnityEngine;
using System.Collections;

public class ArtifactGroup : MonoBehaviour
{
    public Texture tex;
    public Color startColor;
    public Color endColor;
    public UITexture nguiTexture;
    public ParticleSystem vfx;

    [ContextMenu("SetProperties")]
    public void SetProperties()
    {
        nguiTexture.mainTexture = tex;
        startColor = Color.white;
        // The cast throws if tex is not a Texture2D, and GetPixels32 needs the texture to be
        // readable.
        endColor = AverageColorFromTexture((Texture2D)tex);
        SetVfx();
    }

    private void RandomizeColor()
    {
        // Hue is random while saturation and value stay at 1, so both colours are fully vivid.
        startColor = Random.ColorHSV(0f, 1f, 1f, 1f);
        endColor = Random.ColorHSV(0f, 1f, 1f, 1f);
        SetVfx();
        // Rescheduling itself keeps new colours coming every 2 seconds until the Invoke is
        // cancelled.
        Invoke("RandomizeColor",2);
    }

    IEnumerator LerpColor(Color startTarget,Color endTarget)
    {
        float lerpDuration = 3f;
        float timeElapsed = 0f;

        // The original colours are captured once, so each frame blends from a fixed start with t
        // running from 0 toward 1 over 3 seconds.
        Color startOriginal = startColor;
        Color endOriginal = endColor;

        while (timeElapsed<lerpDuration)
        {
            startColor = Color.Lerp(startOriginal, startTarget, timeElapsed / lerpDuration);
            endColor = Color.Lerp(endOriginal, endTarget, timeElapsed / lerpDuration);
            timeElapsed += Time.deltaTime;
            SetVfx();
            yield return null;
        }
        Invoke("RandomizeColor",1);
    }

    void SetVfx()
    {
        ParticleSystem.ColorOverLifetimeModule colorMod = vfx.colorOverLifetime;
        colorMod.enabled = true;

        Gradient col = new Gradient();
        col.SetKeys(

            new GradientColorKey[] { new GradientColorKey(startColor,0.0f), new GradientColorKey(endColor, 1.0f) },
            new GradientAlphaKey[] { new GradientAlphaKey(0.0f, 0.0f),new GradientAlphaKey(1.0f,0.5f),new GradientAlphaKey(0.0f, 1.0f) }
            );

        colorMod.color = col;
    }

    public void Disable()
    {
        // GetComponentsInChildren includes this object's own ParticleSystem if it has one.
        ParticleSystem[] childern = this.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < childern.Length; i++)
        {
            childern[i].Stop();
        }
    }

    Color32 AverageColorFromTexture(Texture2D tex)
    {
        Color32[] texColors = tex.GetPixels32();

        int total = texColors.Length;

        float r = 0;
        float g = 0;
        float b = 0;

        for (int i = 0; i < total; i++)
        {
            r += texColors[i].r;

            g += texColors[i].g;

            b += texColors[i].b;
        }

        // Takes the per-channel mean, e.g. two pixels with red 200 and 100 give red 150, and
        // forces alpha opaque.
        return new Color32((byte)(r / total), (byte)(g / total), (byte)(b / total), 255);
    }
}
