/*
 * Animates a moving section. Activate, run from Start, launches coroutines chosen by the flags: a
 * one-way move or a back-and-forth move between start and end, plus an optional spin around the
 * pivot. Init lets a creator set these values before Activate runs, and
 * RecalculateRuntimePositions turns start and end into world points. Each coroutine pauses with
 * LevelController.gamePaused unless testMode is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrossSection : MonoBehaviour
{
    public bool startToEnd;
    public bool pingPong;
    public bool rotate;
    public bool testMode;
    public Vector3 start;
    public Vector3 end;
    public float offset;
    public List<Transform> elements;
    public float lerpDuration=2;

    private void Start()
    {
        Activate();
    }

    public void Activate()
    {
        if(startToEnd)
        {
            // One-way movement overrides pingPong, though rotation can still run alongside it.
            pingPong = false;
            StartCoroutine(MoveStartToEnd());
        }
        if (pingPong)
        {
            StartCoroutine(PingPongStartToEnd());
        }
        if (rotate)
        {
            StartCoroutine(RotateAroundPivot());
        }
    }

    void SetElementActive(bool state)
    {
        if (elements == null)
            return;
        for (int i = 0; i < elements.Count; i++)
        {
            // Only elements still parented to this section are toggled; null or re-parented ones
            // are skipped.
            if (elements[i] != null && elements[i].parent == this.transform)
                elements[i].gameObject.SetActive(state);
        }
    }

    public void RecalculateRuntimePositions()
    {
        // z is flattened before converting. start and end count as local before this call and
        // world after it, so calling it twice transforms them again.
        start.z = 0;
        end.z = 0;

        start = this.transform.TransformPoint(start);
        end = this.transform.TransformPoint(end);
        SetElementActive(true);
    }

    IEnumerator MoveStartToEnd()
    {
        float duration = lerpDuration;
        float timeElapsed = 0;
       
            while (timeElapsed < duration)
            {
                if(!testMode)
                    if(LevelController.gamePaused)
                    {
                        // While paused, elapsed time is not advanced, so the move resumes where it
                        // stopped.
                        yield return null;
                        continue;
                    }

                // t runs from 0 toward 1 over lerpDuration seconds, and the loop ends once elapsed
                // time reaches the duration.
                transform.position = Vector3.Lerp(start, end, timeElapsed / duration);
                timeElapsed += Time.deltaTime;
                yield return null;
            }
    }

    IEnumerator PingPongStartToEnd()
    {
        // Offset sets the starting phase of the first leg only; e.g. 0.5 with lerpDuration 2
        // starts at 1 second, the midpoint.
        offset = Mathf.Clamp01(offset);
        float timeElapsed = offset * lerpDuration;
        while (true)
        {
            while (timeElapsed < lerpDuration)
            {
                if (!testMode)
                    if (LevelController.gamePaused)
                    {
                        yield return null;
                        continue;
                    }

                transform.position = Vector3.Lerp(start, end, timeElapsed / lerpDuration);
                timeElapsed += Time.deltaTime;
                yield return null;
            }
            timeElapsed = 0;
            // Swapping the endpoints makes the next leg run back the other way.
            Vector3 temp = start;
            start = end;
            end = temp;
        }
    }

    IEnumerator RotateAroundPivot()
    {
        // The array includes this transform itself, which the loop below skips.
        Transform[] children = GetComponentsInChildren<Transform>();
        Quaternion[] childRotations = System.Array.ConvertAll(children, c => c.rotation);

        // The spin direction is picked once at random and fixed in world space from the starting
        // forward.
        Vector3 rotAxis = (UnityEngine.Random.value > 0.5f ? transform.forward : -transform.forward);
        while (true)
        {
            float duration = lerpDuration;
            float timeElapsed = 0;
            // One full turn per lerpDuration, e.g. 2 seconds gives 180 degrees per second.
            float speed = (360 / duration);
            while (timeElapsed < duration)
            {
                if (!testMode)
                    if (LevelController.gamePaused)
                    {
                        yield return null;
                        continue;
                    }
                timeElapsed +=Time.deltaTime;
                transform.Rotate(rotAxis, speed * Time.deltaTime, Space.World);
                for (int i = 0; i < children.Length; i++)
                {
                    // Resetting the world rotation each frame makes every child keep its initial
                    // orientation while the whole group spins.
                    if (children[i] != null && children[i] != transform)
                        children[i].rotation = childRotations[i];
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Method used to initialize a cross section. Used by creator script to instantiate a cross section.
    /// </summary>
    public void Init(Vector3 _start, Vector3 _end,bool _editMode, bool _loop, bool _rotate,float _lerpDuration,float _offset)
    {
        // Only stores the values; nothing moves until Activate starts the coroutines.
        pingPong = _loop;
        rotate = _rotate;
        start = _start;
        end = _end;
        testMode = _editMode;
        lerpDuration = _lerpDuration;
        offset = _offset;
    }
}
