/*
 * Hides its GameObject by deactivating it when Start first runs.
 */
using UnityEngine;

public class DeleteMeOnReleaseEdition : MonoBehaviour
{
    void Start()
    {
        this.gameObject.SetActive(false);
    }
}
