/*
 * Places laser obstacles whose spacing, count and spin depend on the current element's difficulty.
 * Init sets the spacing before the base setup runs. After the base class creates each instance,
 * PostInstantiate picks a mode, turns the laser to a random angle around the forward axis, and
 * adds one or two rotated copies under it for dual or triple mode. About 70% of instances also
 * start a spin coroutine.
 */
using UnityEngine;
using System.Collections;

public class LaserGenerator : Generator 
{ 

	public Vector2 minMaxSpacing;
	public Vector2 minMaxSpeed;

	public enum Mode { single, dual, triple };
	Mode mode = Mode.single;

	public override void Init()
	{
        // Mathf.Lerp clamps difficulty to 0..1; a spacing range of (20, 10) at difficulty 0.5
        // gives 15.
        float difficulty = GetDifficulty();
       

        spacing = Mathf.Lerp(minMaxSpacing.x, minMaxSpacing.y, difficulty);

		base.Init();
	}

	protected override void PostInstantiate(Transform go)
	{
		base.PostInstantiate(go);

        // Chosen again for each instance, so modes can differ from one laser to the next.
        SetModeByDifficulty();

        if (mode == Mode.single)
        {
            // The integer overload of Random.Range gives 0..359 degrees, added to the root's Z
            // angle.
            Vector3 eulerAngles = handle.root.rotation.eulerAngles + Vector3.forward * Random.Range(0, 360);
            go.rotation = Quaternion.Euler(eulerAngles);
        }
        else if (mode == Mode.dual)
        {
            float offset = Random.Range(0, 360);
            Vector3 eulerAngles = handle.root.rotation.eulerAngles + Vector3.forward * offset;
            go.rotation = Quaternion.Euler(eulerAngles);

            // The copy is parented to go at its centre, so it turns with it; it is set 45 degrees
            // further round.
            GameObject clone = Instantiate(go.gameObject, go);
            clone.transform.localPosition = Vector3.zero;
            eulerAngles = handle.root.root.eulerAngles + Vector3.forward * (offset + 45f);
            clone.transform.rotation = Quaternion.Euler(eulerAngles);
        }
        else if (mode == Mode.triple)
        {
            float offset = Random.Range(0, 360);
            Vector3 eulerAngles = handle.root.rotation.eulerAngles + Vector3.forward * offset;
            go.rotation = Quaternion.Euler(eulerAngles);

            // Each copy is made from the one before it, which holds no copy, so there are three beams.
            GameObject beam = go.gameObject;
            for (int i = 0; i < 2; i++)
            {
                GameObject clone = Instantiate(beam, go);
                beam = clone;
                clone.transform.localPosition = Vector3.zero;
                // The copies sit 30 and 60 degrees past the first beam.
                eulerAngles = handle.root.root.eulerAngles + Vector3.forward * ( offset + 30 * (i+1));
                clone.transform.rotation = Quaternion.Euler(eulerAngles);

            }
        }

        // About a 70% chance that the group spins.
        if (Random.value > 0.3)
        {
            StartCoroutine(Rotate(go.transform));
        }
	}

    void SetModeByDifficulty ()
    {
        float difficulty = GetDifficulty();

        // Below 0.25, only single. Below 0.5, a coin flip between single and dual. From 0.5 up, an
        // even pick of all three, since Random.Range(0, 3) returns 0, 1 or 2 in enum order.
        if (difficulty < 0.25f)
        {
            mode = Mode.single;
        }
        else if (difficulty < 0.5f)
        {
            mode = (Random.value > 0.5) ? Mode.dual : Mode.single;
        }
        else 
        {
            int randomMode = Random.Range(0, 3);
            mode = (Mode)randomMode;
        }
    }

    float GetDifficulty()
    {
        // The current element type's enum value is used as the index into elementProperties.
        return elementGenerator.elementProperties
            [System.Convert.ToInt32(elementGenerator.currentElementType)]
            .difficulty;
    }


    IEnumerator Rotate (Transform _transform)
    {

        float t = GetDifficulty();
        
        // Speed follows difficulty, with an even chance of either direction.
        float speed = Mathf.Lerp(minMaxSpeed.x, minMaxSpeed.y, t);
        speed = Random.value > 0.5f ? -speed : speed;

		while (true) 
		{
            if (LevelController.gamePaused)
            {
                yield return null;
                continue;
            }

            // A destroyed laser compares equal to null, which ends the loop; paused frames skip
            // the rotation but keep waiting.
            if (_transform == null)
            {
                yield break;
            }
            _transform.Rotate (Vector3.forward * speed * Time.deltaTime);
			yield return null;
		} 
	}
}
