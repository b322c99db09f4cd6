/*
 * Modal prompt for a forced update. Awake caches the message text, the single button and its label
 * through fixed child paths, then hides the window. ShowWindow fills these in, brings the window
 * in front of its siblings and binds the button.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class ForceUpdateTipWindow : MonoBehaviour
{
    public static ForceUpdateTipWindow Instance;

    Text m_WindowTxt;
    Button m_OkBtn;
    Text m_BtnName;

    void Awake()
    {
        // The last instance to wake becomes the shared Instance that GameStartupWorkflow calls.
        Instance = this;
        m_WindowTxt = transform.Find("exitBG/tip").GetComponent<Text>();
        m_OkBtn = transform.Find("exitBG/keepPlaying_btn").GetComponent<Button>();
        m_BtnName = m_OkBtn.transform.Find("Text").GetComponent<Text>();
        gameObject.SetActive(false);
    }

    public void ShowWindow(string txt, string btnName = "OK", Action cb = null)
    {
        m_WindowTxt.text = txt;
        gameObject.SetActive(true);
        // Clears earlier bindings so only the latest callback fires.
        m_OkBtn.onClick.RemoveAllListeners();
        m_BtnName.text = btnName;
        // Without a callback the button quits the application; with one, the window stays visible
        // after the callback runs.
        if (cb == null)
        {
            m_OkBtn.onClick.AddListener(delegate ()
            {
                Debug.LogError("QUIT");
                Application.Quit();
            });
        }
        else
        {
            m_OkBtn.onClick.AddListener(delegate ()
            {
                cb();
            });
        }
        transform.SetAsLastSibling();
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }
}
