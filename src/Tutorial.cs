using UnityEngine;

public class Tutorial : MonoBehaviour
{
    float elapsedTime;

    void Start()
    {
        elapsedTime = 0;
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        // A figure-eight: x swings ±6 with a period of PI seconds, y swings ±3 at twice that rate.
        float x = Mathf.Cos(elapsedTime * 2f) * 360f / 60f;
        float y = Mathf.Sin(elapsedTime * 4f) * 360f / 60f / 2f;

        transform.localPosition = new Vector3(x, y, 0f);

        // Follows LevelController.isTutorialEnabled each frame. The figure's renderers are hidden,
        // not the object, so Update keeps running and shows it again.
        foreach (Renderer figure in GetComponentsInChildren<Renderer>())
        {
            figure.enabled = LevelController.isTutorialEnabled;
        }
    }
}
