/*
 * Window offering a new version, with close and update buttons. Show stores both callbacks, puts
 * the window in front of its siblings and activates it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NewVersionWindow : MonoBehaviour
{
    public static NewVersionWindow Instance;

    [SerializeField] Button btnClose;
    [SerializeField] Button btnUpdate;

    private System.Action onCloseHandler;
    private System.Action onUpdateHandler;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Listeners are added on enable and removed on disable, so showing the window again never
        // stacks duplicate handlers.
        btnClose.onClick.AddListener(OnClickClose);
        btnUpdate.onClick.AddListener(OnClickUpdate);
    }

    private void OnDisable()
    {
        btnClose.onClick.RemoveListener(OnClickClose);
        btnUpdate.onClick.RemoveListener(OnClickUpdate);
    }

    public void Show(System.Action onClose, System.Action onUpdate)
    {
        onCloseHandler = onClose;
        onUpdateHandler = onUpdate;
        
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    void OnClickClose()
    {
        if (onCloseHandler != null)
        {
            onCloseHandler();
        }
        
        // Only closing hides the window; OnClickUpdate leaves it open.
        gameObject.SetActive(false);
    }

    void OnClickUpdate()
    {
        if (onUpdateHandler != null)
        {
            onUpdateHandler();
        }
    }
}
