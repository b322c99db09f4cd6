/*
 * Provides a developer panel that toggles two settings stored as strings in PlayerPrefs. "GameNet"
 * holds "external" or "internal" and "log_switch" holds "true" or "false". Start loads both into
 * booleans and updates the labels. SwitchNet and SwitchLog are meant for button hooks: each flips
 * its flag, writes the matching string back and refreshes its label.
 */
using System.Text;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开关值写在PlayerPrefs, 切换环境, 切换网络, 为了尽量减少backages 包体大小(尽量不要放app, 通过lua去获取和设置, 方便切换好以后删除, 即上线时删除不用额外打包, 这是最简单的方式了)
/// </summary>
public class NetSwitch : MonoBehaviour {
	public Text txt_net; //text显示当前网络
    public Text txt_log; //text显示当前log是否开启
    private bool is_external = true;
    private bool is_log_on = false;

    void Start() {
        // Outside dev mode the panel is hidden, but the rest of Start still runs and the flags are
        // still loaded.
        gameObject.SetActive(Util.GetDevMode());

        string gamenet = PlayerPrefs.GetString("GameNet", "external");
        // Any unrecognised stored value matches no case, so the field default applies: external
        // network on, logging off.
        switch (gamenet)
        {
            case "external":
                is_external = true;
                break;
            case "internal":
                is_external = false;
                break;
        }
        UpdateTxtNet();

        string log_switch = PlayerPrefs.GetString("log_switch", "false");
        switch(log_switch)
        {
            case "true":
                is_log_on = true;
                break;
            case "false":
                is_log_on = false;
                break;
        }
        UpdateTxtLog();
    }

    /// <summary>
    /// Both label updates skip a null Text, so either label may be left unassigned.
    /// </summary>
    private void UpdateTxtNet() {
        if (txt_net != null) {
            if (is_external) {
                 txt_net.text = "当前网络:外网";
             } else {
                 txt_net.text = "当前网络:内网";
             }
         }
    }

	public void SwitchNet() {
         // The flag is flipped before saving, so the stored string always matches the state now
         // shown.
         is_external = !is_external;       
         if (is_external) {
             PlayerPrefs.SetString("GameNet", "external");
         } else {
             PlayerPrefs.SetString("GameNet", "internal");
         }
        UpdateTxtNet();
     }

    private void UpdateTxtLog()
    {
        if (txt_log != null)
        {
            if (is_log_on)
            {
                txt_log.text = "当前日志:开启";
            }
            else
            {
                txt_log.text = "当前日志:关闭";
            }
        }
    }

    public void SwitchLog()
    {
        is_log_on = !is_log_on;
        if (is_log_on)
        {
            PlayerPrefs.SetString("log_switch", "true");
        }
        else
        {
            PlayerPrefs.SetString("log_switch", "false");
        }
        UpdateTxtLog();

    }
}
