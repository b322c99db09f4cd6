/*
 * Deactivates its GameObject deadTime seconds after Awake; the object is kept, not destroyed.
 */
using UnityEngine;

public class DelayDisable : MonoBehaviour
{
    public float deadTime;
    // Use this for initialization
    void Awake()
    {
        Invoke("DelayDespawn", deadTime);
    }

    void DelayDespawn()
    {
        gameObject.SetActive(false);
    }
}
