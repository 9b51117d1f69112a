/*
 * Runs one laser obstacle. It stays closed until the player comes within 25 units, then over half
 * a second moves its start and end points apart and switches on the beam and side bolts. Each
 * frame the beam line is stretched between those points and its texture scrolled. The laser
 * removes itself with an explosion and a sound when it touches layer 8, or when the player is
 * within 2 units while the destroyer or god-mode powerup is active; once the game is over it
 * removes itself silently.
 */
using UnityEngine;
using System.Collections;

public class LaserElement : MonoBehaviour
{
    Transform playerTransform;

    public Transform start;
    public Transform end;
    public LineRenderer beam;
    public GameObject offshootbolts;

    bool openingTriggered;
    bool deathVfxTriggered;

    void Start()
    {
        offshootbolts.SetActive(false);
        beam.gameObject.SetActive(false);
        // Needs a PlayerController in the scene; this reference drives the opening distance check.
        playerTransform = FindObjectOfType<PlayerController>().transform;
    }

    // Update is called once per frame
    void Update()
    {
        SetBeam();

        // Destroy takes effect after this frame, so the rest of Update still runs once.
        if (LevelController.gameOver)
            Destroy(gameObject);


        // Uses up the destroyer powerup: the flag is cleared even when god mode alone allowed the
        // pass. The explosion object is removed after 3 seconds.
        if(Powerups_Controller.destroyerEnabled || Powerups_Controller.godMode)
        {
            if ((transform.position - LevelController.playerTransform.position).magnitude<2f)
            {
                Destroy(Instantiate(Shashkas.instance.laserExplosion, transform.position, Quaternion.identity), 3f);
                Sound_Manager_Script.instance.PlaySound(soundsList.balloon_collision);
                Destroy(gameObject);
                Powerups_Controller.destroyerEnabled = false;
                return;
            }
        }

        // The flag keeps the opening from restarting every frame.
        if (Vector3.Distance(playerTransform.position, transform.position) < 25f && !openingTriggered)
        {
            StartCoroutine(OpenUp());
            openingTriggered = true;
        }

    }

    [ContextMenu("Open")]
    void Open ()
    {
        StartCoroutine(OpenUp());
    }

    IEnumerator OpenUp ()
    {
        float openingTime = 0.5f;

        float timeElapsed = 0f;
        while (timeElapsed < openingTime)
        {
            // Moves the two ends apart evenly, from the centre to maxDistanceFromCenter+1 above
            // and below, in local space.
            start.transform.localPosition = Vector3.Lerp(Vector3.zero, Vector3.up * (LevelController.maxDistanceFromCenter + 1f), timeElapsed / openingTime);

            end.transform.localPosition = Vector3.Lerp(Vector3.zero, Vector3.down * (LevelController.maxDistanceFromCenter + 1f), timeElapsed / openingTime);

            timeElapsed += Time.deltaTime;
            yield return null;
        }

        // The beam is shown only once the ends have moved apart, so SetBeam draws nothing while
        // the laser is closed.
        offshootbolts.SetActive(true);
        beam.gameObject.SetActive(true);

    }

    void SetBeam ()
    {
        float beamSpeed = 2f;

        if (beam.gameObject.activeSelf)
        {
            beam.SetPosition(0, start.position);
            beam.SetPosition(1, end.position);

            // sharedMaterial is changed here, so every laser using this material scrolls together.
            // The offset follows the time, so it scrolls at one speed however many lasers are open.
            beam.sharedMaterial.mainTextureScale = new Vector2(1f, 1f);
            beam.sharedMaterial.mainTextureOffset = new Vector2(-Time.time * beamSpeed, 0f);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // The flag stops a second collision, before the deferred Destroy runs, from spawning
        // another explosion.
        if (collision.gameObject.layer == 8 && !deathVfxTriggered)
        {
            Destroy(Instantiate(Shashkas.instance.laserExplosion, transform.position, Quaternion.identity), 2f);
            Sound_Manager_Script.instance.PlaySound(soundsList.balloon_collision);
            Destroy(gameObject);

            deathVfxTriggered = true;
        }
    }

    /// <summary>
    /// Grows the object from zero to the scale it had when the coroutine started, over one second.
    /// </summary>
    IEnumerator ScaleUp ()
    {
        float fadeTime = 1f;
        Vector3 originalScale = transform.localScale;

        float timeElapsed = 0f;
        while (timeElapsed < fadeTime)
        {
            transform.localScale = Vector3.Lerp(Vector3.zero, originalScale, timeElapsed / fadeTime);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
    }
}
