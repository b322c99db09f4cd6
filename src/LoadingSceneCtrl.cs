using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DG.Tweening;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;

public class LoadingSceneCtrl : MonoBehaviour
{
    private float m_DefaultAnimTime = 0.5f;//默认动作时间


    public static LoadingSceneCtrl Instance;

    //===========================ui
    [HideInInspector]
    Transform m_Logo;
    Transform m_LoadingPanel;
    Slider m_LoadSlider;
    Text m_LoadPercentage;
    Text m_PackCount;
    Text m_Version;
    Text m_Tips;
    private string m_TipsPath;
    private string[] m_TipsStr;
    private int m_TipsIndex;
    /// <summary>
    /// Once set, SetDownloadingTip and SetLoadingTip leave the current tip alone.
    /// </summary>
    bool m_IsShowedDownload;

    UpdateRes m_Res;
    bool m_LoadListRet;
    /// <summary>
    /// Gates both the slider tween and the label refresh; StopUpdate clears it, and so does
    /// HideLogo at 100%.
    /// </summary>
    bool m_CanUpdate;
    public List<Func<bool>> m_LoadList;
    float m_Percentage;
    float m_AnimTime;
    void Awake()
    {
        m_TipsPath = (Util.DataPath + "lua/data/loading_tips.txt");
        m_Percentage = 0;
        m_AnimTime = 0;
        Instance = this;
        m_LoadList = new List<Func<bool>>();
        FindChild();
        // Rotation does nothing until m_TipsStr is filled.
        InvokeRepeating("InvokeSetTip", 2, 2);
    }

    void Start()
    {
        m_CanUpdate = true;
        m_TipsIndex = 2;

        var gameResVer = MyGame.VersionReader.GetLobbyVersion();
        // 0 means no downloaded version is recorded, so the packed one is shown instead; app
        // version 1.2.0 with resources 15 reads V1.2.0.15.
        if (gameResVer == 0)
        {
            gameResVer = MyGame.VersionReader.GetLobbyVersionInPack();
        }

        m_Version.text = string.Format("V{0}.{1}", Application.version, gameResVer.ToString());
    }

    private void SetTip(string tip)
    {
        m_Tips.text = tip;
    }

    private void InvokeSetTip()
    {
        if (m_TipsStr == null)
        {
            return;
        }
        SetTip(m_TipsStr[m_TipsIndex++]);
        if (m_TipsIndex >= m_TipsStr.Length)
            m_TipsIndex = 2;
    }

    public void SetDownloadingTip()
    {
        if (m_IsShowedDownload) return;
        if (m_TipsStr == null)
        {
            Debug.LogWarning("loading text提示读取不到,使用内置配置！");
            m_TipsStr = AppConst.DecompressStr;
        }
        m_IsShowedDownload = true;
        SetTip(m_TipsStr[0]);
    }

    public void SetDecompressTip()
    {
        // Always uses the built-in string, ignoring the tips file, and blocks later download or
        // loading tips.
        m_IsShowedDownload = true;
        SetTip(AppConst.DecompressStr[0]);
    }

    public void SetLoadingTip()
    {
        if (m_IsShowedDownload) return;
        if (m_TipsStr == null)
        {
            Debug.LogWarning("loading text提示读取不到,使用内置配置！");
            m_TipsStr = AppConst.DecompressStr;
        }
        SetTip(m_TipsStr[1]);
    }

    public void ReadTipsTxt()
    {
        if (File.Exists(m_TipsPath))
        {
            var bytes = File.ReadAllBytes(m_TipsPath);
            // The file is decrypted with MyGame.CryptUtil, then decoded with the platform default
            // encoding and split on '\n'.
            bytes = MyGame.CryptUtil.Decrypt(bytes);
            m_TipsStr = (Encoding.Default.GetString(bytes)).Split('\n');
        }
    }

    void FindChild()
    {
        var refer = transform.GetComponent<ReferGameObjects>();

        m_Logo = ((GameObject)refer.Get("LOGO")).transform;
        m_LoadingPanel = ((GameObject)refer.Get("PreloadPanel")).transform;
        m_LoadSlider = (Slider)refer.Get("GameSlider");
        m_LoadPercentage = (Text)refer.Get("txt_percent");
        m_PackCount = (Text)refer.Get("pack_count");
        m_Version = (Text)refer.Get("txt_version");
        m_Tips = (Text)refer.Get("txt_tips");
    }

    void HideLogo()
    {
        m_CanUpdate = true;
        m_Logo.gameObject.SetActive(false);
        // Exact comparison: only a percentage of exactly 1 freezes the bar at 100% and stops
        // further updates.
        if (m_Percentage == 1)
        {
            m_CanUpdate = false;
            m_LoadSlider.value = 1;
            m_LoadPercentage.text = "100%";
        } 
    }

    /// <summary>
    /// 按顺序UI一些初始化逻辑
    /// </summary>
    void LoadList()
    {
        if (m_LoadList.Count > 0)
        {
            // The head entry is called again on every LoadList call until it returns true, so
            // entries run in order and each may take several attempts.
            m_LoadListRet = m_LoadList[0]();
            if (m_LoadListRet)
            {
                m_LoadList.RemoveAt(0);
            }
        }
    }

    public void SetProgressPercent(float sliderValue, float animTime = 0)
    {
        // Keeps the highest value seen, so a smaller value never moves the bar back, though it
        // still restarts the tween with the new time.
        if(m_Percentage < sliderValue)
        {
            m_Percentage = sliderValue;
        }
        m_AnimTime = animTime;

        if (m_CanUpdate)
        {
            // An animTime of 0 means the 0.5 second default.
            if (m_AnimTime == 0)
            {
                m_LoadSlider.DOValue(m_Percentage, m_DefaultAnimTime).SetEase(Ease.Linear);
            }
            else
            {
                m_LoadSlider.DOValue(m_Percentage, m_AnimTime).SetEase(Ease.Linear);
            }
        }
    }

    public void ChangeLoadText(string text)
    {
        m_PackCount.text = text;
    }

    public void StartHttpDownLoadCor(UpdateRes ur)
    {
        StartCoroutine(ur.Wait_LoadDown());
    }

    

    public void StopUpdate()
    {
        m_CanUpdate = false;
    }

    void Update()
    {
        if (m_CanUpdate)
        {
            // Floors the animated value, so 0.495 shows as 49%.
            m_LoadPercentage.text = (int)Mathf.Floor(m_LoadSlider.value * 100f) + "%";
        }
    }
}
