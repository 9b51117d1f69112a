/*
 * Runs a floating barrel that grows in over half a second and turns to face the main camera. It is
 * destroyed on game over, on contact with a layer-8 body, or within 2 units of the player while a
 * destroyer or god-mode powerup is on. The static isCooling flag is shared by every barrel,
 * throttling collision sparks to one per 0.8 s, and is reset on each scene load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class FloatingBarrel : MonoBehaviour {

    static bool isCooling = false;
    Vector3 previousPos;
    TrailRenderer trail;
    GameObject mesh;
    ParticleSystem spellball;

    Camera mainCam;

    void Start()
    {
        mesh = transform.Find("vfx").gameObject;
        spellball = transform.Find("vfx").GetComponent<ParticleSystem>();
        trail = transform.Find("trail").GetComponent<TrailRenderer>();
        // Subscribed here and removed in OnDestroy, so destroyed barrels get no scene-load calls.
        SceneManager.sceneLoaded += LevelWasLoaded;
        mainCam = Camera.main;
        StartCoroutine(ScaleUp());
    }

    void Update()
    {
        if (LevelController.gameOver)
            Destroy(gameObject);

        IgnoreExtreemeTrailMovement();

        if (Powerups_Controller.destroyerEnabled || Powerups_Controller.godMode)
        {
            if ((transform.position - LevelController.playerTransform.position).magnitude < 2)
            {
                Destroy(Instantiate(Shashkas.instance.spark, transform.position, Quaternion.identity), 3);
                Sound_Manager_Script.instance.PlaySound(soundsList.balloon_collision, false);
                Destroy(gameObject);
                // Hitting a barrel uses up the destroyer powerup, even under god mode.
                Powerups_Controller.destroyerEnabled = false;
                return;
            }
        }

        transform.LookAt(mainCam.transform);
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.layer == 8)
        {
            if (!isCooling)
            {
                Destroy(Instantiate(Shashkas.instance.spark, transform.position, Quaternion.identity), 5);
                StartCoroutine(Cooldown());
            }
            Sound_Manager_Script.instance.PlaySound(soundsList.balloon_collision, false);
            // Hides the first child at once; the object itself lingers 1 s, longer than the 0.8 s
            // cooldown.
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            Destroy(gameObject,1);
        }
    }

    IEnumerator Cooldown()
    {
        isCooling = true;
        yield return new WaitForSeconds(0.8f);
        // If the barrel is destroyed first, this never runs and isCooling stays true until the
        // next scene load.
        isCooling = false;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= LevelWasLoaded;
    }

    void LevelWasLoaded(Scene scene, LoadSceneMode mode)
    {
        isCooling = false;
    }

    void IgnoreExtreemeTrailMovement()
    {
        // A jump of more than √10 ≈ 3.2 units in one frame clears the trail and particles;
        // previousPos starts at zero, so the first frame clears if the barrel spawns that far from
        // the origin.
        if ((transform.position-previousPos).sqrMagnitude > 10)
        {
            trail.Clear();
            if (spellball != null)
                spellball.Clear();
        }
        previousPos = transform.position;
    }

    IEnumerator ScaleUp()
    {
        float lerpTime = 0.5f;

        Vector3 originalScale = mesh.transform.localScale;

        float timeElapsed = 0;

        // Grows from zero to the original scale over 0.5 s, then is set to full scale.
        while (timeElapsed < lerpTime)
        {
            mesh.transform.localScale = Vector3.Lerp(Vector3.zero, originalScale, timeElapsed / lerpTime);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
        mesh.transform.localScale = originalScale;
    }
}
