using System.Collections;
using UnityEngine;

/// <summary>
/// Moves its object (the campaign camera) to the place set for a CameraPositionTarget, easing there
/// over moveTime seconds.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    /// <summary>
    /// One place per CameraPositionTarget, in the enum's order.
    /// </summary>
    [SerializeField]
    private Transform[] targets;

    [SerializeField]
    private float moveTime = 1f;

    private Coroutine _move;

    /// <summary>
    /// A new move replaces the one under way, starting from where the camera is.
    /// </summary>
    public void MoveTo(CameraPositionTarget target)
    {
        if (_move != null)
        {
            StopCoroutine(_move);
        }
        _move = StartCoroutine(Move(targets[(int)target]));
    }

    private IEnumerator Move(Transform destination)
    {
        Vector3 startPosition = transform.position;
        Quaternion startRotation = transform.rotation;
        float time = 0;
        while (time < moveTime)
        {
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, destination.position, time / moveTime);
            transform.rotation = Quaternion.Lerp(startRotation, destination.rotation, time / moveTime);
            yield return null;
        }
        _move = null;
    }
}
