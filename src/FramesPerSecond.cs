using UnityEngine;

public class FramesPerSecond : MonoBehaviour
{
    /// accumulated fps for computing the average
    private float accum = 0;

    /// frames drawed in the interval
    private int frames = 0;

    /// left time for current interval
    private float timeLeft;

    /// current fps
    private float FPS;

    /// required to see the FPS
    private GUIText fpsTextRef;

    /// interval for FPS computation
    private float updateInterval = 0.5f;


    // Use this for initialization
    void Start()
    {
        timeLeft = updateInterval;
        fpsTextRef = GetComponent<GUIText>();
    }

    // Update is called once per frame
    void Update()
    {
        timeLeft -= Time.deltaTime;
        // The real frame rate, from the unscaled frame time, so a frozen game (timeScale 0) adds no
        // NaN.
        accum += 1f / Time.unscaledDeltaTime;
        ++frames;

        // Reports the average of the per-frame rates over each half-second window.
        if (timeLeft <= 0.0f)
        {
            FPS = accum / frames;
            timeLeft = updateInterval;
            accum = 0.0f;
            frames = 0;
            fpsTextRef.text = "FPS\n" + FPS.ToString("0.00");
        }
    }
}
