/*
 * Slides the object's local position by positionChange over duration seconds at constant speed,
 * after waiting delay seconds. Start fixes the start point, end point and speed, and starts a
 * coroutine that sets isMoving once the delay ends. Update then lerps toward the end point each
 * frame until the remaining distance is within 0.001.
 */
using UnityEngine;
using System.Collections;

public class AutoMove : MonoBehaviour
{
    public float delay = 0f;
    public Vector3 positionChange = Vector3.zero;
    public float duration = 0f;

    private float startTime = 0f;
    private float distanceTotal = 0f;
    private Vector3 startPoint = Vector3.zero;
    private Vector3 endPoint = Vector3.zero;
    private float moveSpeed = 0f;
    private bool isMoving = false;

    void Start()
    {
        startTime = Time.time;
        startPoint = transform.localPosition;
        endPoint = startPoint + positionChange;
        distanceTotal = Vector3.Distance(startPoint, endPoint);
        moveSpeed = distanceTotal / duration;
        StartCoroutine(Move());
    }

    public IEnumerator Move()
    {
        yield return new WaitForSeconds(delay);
        // The clock restarts here, so elapsed time counts from the end of the delay rather than
        // from Start.
        startTime = Time.time;
        isMoving = true;
    }

    void Update()
    {
        if (isMoving == true)
        {
            // For example, a change of (2,0,0) over 4 seconds gives speed 0.5, so after 2 seconds
            // 1 unit is covered, which is a fraction of 0.5.
            float distCovered = (Time.time - startTime) * moveSpeed;
            // A zero change is already at its end; 0/0 would put NaN into the position.
            float fracJourney = distanceTotal > 0 ? distCovered / distanceTotal : 1f;
            transform.localPosition = Vector3.Lerp(startPoint, endPoint, fracJourney);

            if (distanceTotal - distCovered <= 0.001)
            {
                isMoving = false;
            }
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
