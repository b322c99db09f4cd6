/*
 * Destroys its GameObject deadTime seconds after the component wakes.
 */
using UnityEngine;

public class DeadTime : MonoBehaviour
{
    public float deadTime;

    void Awake()
    {
        Invoke("DelayDespawn", deadTime);
    }

    void DelayDespawn()
    {
        Destroy(gameObject);
    }
}
