/*
 * Counts frames and, every 0.3 seconds of real time, shows the rounded-up average frame rate on
 * the Text on the same object. While AppConst.ShowFps is off, the text is hidden by zero alpha and
 * frames are not counted. Real time is used, so time scale does not affect the reading.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaFramework;

public class FPSShower : MonoBehaviour
{
    private float m_UpdateShowDeltaTime = 0.3f;

    private float m_LastUpdateShowTime = 0f;

    private int m_FrameUpdate = 0;

    private float m_FPS = 0f;

    private GUIStyle m_FontStyle = new GUIStyle();
    private Text m_FpsText = null;
    private Color m_TextColor;

    void Awake()
    {
        Application.targetFrameRate = 100;
        m_FontStyle.fontSize = 50;
        m_FontStyle.normal.textColor = Color.red;
        m_FpsText = GetComponent<Text>();
    }

    private void Start()
    {
        m_LastUpdateShowTime = Time.realtimeSinceStartup;
        m_TextColor = m_FpsText.color;
    }

    void Update()
    {
        if (!AppConst.ShowFps)
        {
            m_FpsText.color = new Color(m_TextColor.r, m_TextColor.g, m_TextColor.b, 0);
            return;
        }
        else
            m_FpsText.color = new Color(m_TextColor.r, m_TextColor.g, m_TextColor.b, 1);

        m_FrameUpdate++;

        if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
        {
            // Averages over the real elapsed time. For example, 31 frames in 0.31 s gives 100.
            // Because the timestamp is not reset while hidden, the first reading after showing
            // again also spans the hidden time.
            m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
            m_FrameUpdate = 0;
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
            m_FpsText.text = "FPS:" + (Mathf.Ceil(m_FPS)).ToString();
        }
    }
}
