/*
 * Moves or orbits this object with coroutines that share the start, end, pivot, rotationAxis and
 * lerpDuration fields. Start launches the endless orbit around pivot. The context-menu entries
 * start a one-way move, an endless back-and-forth move or another orbit, and Stop halts all of
 * them. Starting one coroutine does not stop the others, so several can set the position in the
 * same frame.
 */
using System.Collections;
using UnityEngine;

public class ElementMove : MonoBehaviour
{
    public Transform start;
    public Transform end;
    public Transform pivot;
    public Vector3 rotationAxis;
    public float lerpDuration;

    void Start()
    {
        InvokeRotateAroundPivot();
    }

    [ContextMenu("StartToEnd")]
    public void InvokeMoveStartToEnd()
    {
        StartCoroutine(MoveStartToEnd());
    }

    [ContextMenu("PingPongStartToEnd")]
    public void InvokePingPongStartToEnd()
    {
        StartCoroutine(PingPongStartToEnd());
    }

    [ContextMenu("RotateAroundPivot")]
    public void InvokeRotateAroundPivot()
    {
        StartCoroutine(RotateAroundPivot());
    }

    [ContextMenu("Stop")]
    public void Stop()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Reads both transforms every frame, so moving targets are followed; with a duration of 2, the
    /// object is halfway after 1 second. A duration of zero or less skips the loop and snaps
    /// straight to end.
    /// </summary>
    IEnumerator MoveStartToEnd()
    {
        var duration = lerpDuration;
        var timeElapsed = 0.0f;
        // The loop never sets t to exactly 1, so the object is put on end once it is done.
        while (timeElapsed < duration)
        {
            transform.position = Vector3.Lerp(start.position, end.position, timeElapsed / duration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
        transform.position = end.position;
    }

    IEnumerator PingPongStartToEnd()
    {
        while (true)
        {
            var duration = lerpDuration;
            var timeElapsed = 0.0f;
            while (timeElapsed < duration)
            {
                transform.position = Vector3.Lerp(start.position, end.position, timeElapsed / duration);
                timeElapsed += Time.deltaTime;
                yield return null;
            }

            // Swapping the public fields reverses the next leg, and the swap persists for a later
            // one-way move.
            var temp = start;
            start = end;
            end = temp;
        }
    }

    IEnumerator RotateAroundPivot()
    {
        // GetComponentInChildren searches this GameObject first, so this is the object's own
        // Transform. Resetting its rotation each frame keeps only the position change from
        // RotateAround.
        var child = GetComponentInChildren<Transform>();
        while (true)
        {
            var duration = lerpDuration;
            var timeElapsed = 0.0f;
            // One full turn per lerpDuration; for example a duration of 4 gives 90 degrees per
            // second. A zero duration turns nothing and waits a frame, so the loop never hangs.
            var speed = 360.0f / duration;
            if (duration <= 0f)
            {
                yield return null;
            }
            while (timeElapsed < duration)
            {
                timeElapsed += Time.deltaTime;
                transform.RotateAround(pivot.position, rotationAxis, speed * Time.deltaTime);
                child.rotation = Quaternion.identity;
                yield return null;
            }
        }
    }
}
