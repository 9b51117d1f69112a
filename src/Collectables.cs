/*
 * Base for pickups: a subclass sets the fields and starts Collection_Check, which waits until the
 * player comes within the magnetised radius and calls Collected once. It then pulls the object
 * into the player, spawns consumption particles and destroys it. Collected is the hook that
 * subclasses override.
 */
using UnityEngine;
using System.Collections;

public class Collectables : MonoBehaviour
{
    protected GameObject collectedParticles;
    protected GameObject consumedParticles;
    private bool collected = false;
    protected Transform myTransform;
    protected Transform collector;

    /// <summary>
    /// Static, so the cooldown is shared by every collectable and only one consumption effect can
    /// spawn per 0.8 seconds across all of them.
    /// </summary>
    private static bool isCooling;

    protected float collectionRadiusSquared = 100;
    protected float myScale = 1.5f;

    private IEnumerator Collection_Check()
    {
        // Overwrites the field default with the object's actual x scale.
        myScale = myTransform.localScale.x;
        while (true)
        {
            float distanceBetween = (LevelController.playerTransform.position - myTransform.position).sqrMagnitude;

            if (!collected)
            {
                // Squared distances are compared, so the radius grows with the square root of
                // magnetismFactor; e.g. 120 times 2 gives about 15.5 units.
                if (distanceBetween < (collectionRadiusSquared) * Powerups_Controller.magnetismFactor)
                {
                    Sound_Manager_Script.instance.PlaySound(soundsList.starCollection, true);

                    collected = true;
                    myTransform.localScale = new Vector3(myScale, myScale, myScale);

                    Collected();
                }
            }
            else if (!LevelController.gamePaused)
            {
                // Each frame closes 7·dt/timeScale of the remaining gap while shrinking toward one
                // sixth of the starting scale.
                myTransform.position = Vector3.Lerp(myTransform.position, LevelController.playerTransform.position, Time.deltaTime * 7 / LevelController.timeScale);
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, new Vector3(myScale / 6.0f, myScale / 6.0f, myScale / 6.0f), Time.deltaTime * 7 / LevelController.timeScale);

                // distanceBetween was measured before this frame's move; once it is under a
                // squared 2 (about 1.41 units), the pickup is consumed.
                if (distanceBetween < 2)
                {
                    if (consumedParticles && collectedParticles && !isCooling)
                    {
                        GameObject consumedVfx = Instantiate(consumedParticles);
                        StartCoroutine(Cooldown());

                        if (collector)
                        {
                            consumedVfx.transform.parent = collector.transform;
                            consumedVfx.transform.localPosition = new Vector3(0, -0.4f, 0);
                        }

                        Destroy(consumedVfx.gameObject, 4.0f);
                    }
                    // The first child is hidden right away, and the object lives one more second
                    // before it is destroyed.
                    gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    Destroy(gameObject, 1f);
                    yield break;
                }
            }

            yield return new WaitForEndOfFrame();
        }
            
    }

    IEnumerator Cooldown()
    {
        isCooling = true;
        yield return new WaitForSeconds(0.8f);
        isCooling = false;
    }

    protected virtual void Collected()
    {
        print("This is collectable");
    }

}
