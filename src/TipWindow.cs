/*
 * Error prompt with one button, laid out like the forced-update window. Awake caches its children
 * through fixed paths and hides itself. ShowWindow sets the text and button label, binds the
 * button and brings the window to the front.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TipWindow : MonoBehaviour
{
    public static TipWindow Instance;

    Text m_WindowTxt;
    Button m_OkBtn;
    Text m_BtnName;

    void Awake()
    {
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
        // Only the latest callback stays bound.
        m_OkBtn.onClick.RemoveAllListeners();
        m_BtnName.text = btnName;
        if (cb == null)
        {
            // With no callback the button quits the application; with one, the window hides before
            // the callback runs.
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
                gameObject.SetActive(false);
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
