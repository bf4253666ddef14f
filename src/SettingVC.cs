/*
 * Settings panel: OnEnable copies the saved switches into the toggles, resets the subpanels and
 * fills in server name and version. The handlers write the toggles back to LocalSaveManager, fill
 * in support contacts from config, open the redeem-code panel or return to login.
 */
using UnityEngine;
using LitJson;
using M4u;
using UnityEngine.UI;
using System;
using XLua;

[Hotfix]
public class SettingVC : M4uContextMonoBehaviour {

    #region UI

    public Toggle soundSwitch;
    public Toggle fastBattleSwitch;
    public GameObject support;
    public CDKeyVC cdkey;
    public GameObject cdk;
    public GameObject supportButton;

    bool inited;

    M4uProperty<string> serverName = new M4uProperty<string>();
    M4uProperty<string> version = new M4uProperty<string>();

    /// <summary>
    /// Support contact text, filled by OnClick_Support from config entries 1 and 2.
    /// </summary>
    M4uProperty<string> qq = new M4uProperty<string>();
    M4uProperty<string> des = new M4uProperty<string>();
    M4uProperty<string> tb = new M4uProperty<string>();
    M4uProperty<string> tbdes = new M4uProperty<string>();

    public PlayerVM Player { get; set; }
    public string Qq
    {
        get { return qq.Value; }
        set { qq.Value = value; }
    }
    public string Des
    {
        get { return des.Value; }
        set { des.Value = value; }
    }
    public string Tb
    {
        get { return tb.Value; }
        set { tb.Value = value; }
    }
    public string Tbdes
    {
        get { return tbdes.Value; }
        set { tbdes.Value = value; }
    }
    public string ServerName
    {
        get { return serverName.Value; }
        set { serverName.Value = value; }
    }
    public string Version
    {
        get { return version.Value; }
        set { version.Value = value; }
    }
    #endregion

    #region UI Event

    /// <summary>
    /// Creates the PlayerVM on the first SetData and keeps it afterwards.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            {
                inited = true;
                Player = new PlayerVM();
            }
        }
    }

    void OnEnable()
    {
        soundSwitch.isOn = LocalSaveManager.Inst.soundSwitch;
        fastBattleSwitch.isOn = LocalSaveManager.Inst.fastBattle;
        support.SetActive(false);
        cdkey.gameObject.SetActive(false);
        // The redeem-code entry is only visible when the saved isCdk flag is set.
        if (LocalSaveManager.Inst.isCdk)
        {
            cdk.SetActive(true);
        }
        else
        {
            cdk.SetActive(false);
        }

        // No QQ config hides the support button. It is never reactivated here, so it stays hidden
        // while the panel is reopened.
        if(ConfigManager.Inst.config_qq==null)
        {
            supportButton.SetActive(false);
        }

        SetData();
    }

    void SetData()
    {
        TryInit();

        ServerName = NetConfigManager.Inst.currentServerInfo.name;
        // client_version counts hundredths: 123 shows as "1.23", 5 as "0.05".
        Version = string.Format("{0:0.00}", (NetConfigManager.Inst.client_version / 100f));
    }

    public void OnClick_Support()
    {
        if (ConfigManager.Inst.config_qq.array != null)
        {
            foreach (class_Config_QQ_hx.Entry i in ConfigManager.Inst.config_qq.array)
            {
                // Convert.ToInt32 throws on an id that is not numeric. Later entries with the same
                // id overwrite earlier ones.
                if (Convert.ToInt32(i.id) == 1)
                {
                    Qq = i.name;
                    Des = i.describe;
                }

                if (Convert.ToInt32(i.id) == 2)
                {
                    Tb = i.name;
                    Tbdes = i.describe;
                }
            }
        }

        support.SetActive(true);
    }

    public void OnClick_ChangeServer()
    {
        gameObject.SetActive(false);
        // The flag is cleared before the state switch so it already holds when the Login state
        // begins.
        LoginVC.autoLogin = false;
		GameStateManager.Inst.ToState(GameStateEnum.Login);
    }

    public void OnClick_RedeemCode()
    {
        cdkey.gameObject.SetActive(true);
    }

    public void OnValueChanged_SoundSwitch(bool isOn)
    {
        LocalSaveManager.Inst.soundSwitch = isOn;
    }

    public void OnValueChanged_FastBattle(bool isOn)
    {
        LocalSaveManager.Inst.fastBattle = isOn;
    }

    #endregion
}
