/*
 * Runs the main menu screen of a Unity game and keeps most of the player's saved progress in
 * PlayerPrefs: idle gold, the two upgrade levels, the stamina countdown, daily sign-in,
 * endless-mode runs, fruit-book claims and the trial weapon. Awake wires every entry of
 * m_buttonList to OnClick by its ButtonList index, loads the sign-in and weapon tables, and starts
 * a day-rollover check against a network time. OnEnable rebuilds the menu each time it is shown:
 * unlock popups, level preview, offline income and red dots. Update adds idle gold every 10
 * seconds and counts stamina down every second, and each tick asks the time server again, so
 * m_LastEndTime follows the last good response. The public AdvertisingClosedN methods finish the
 * rewards whose requests OnClick sends as UIManager.AdFunctionScripNet(N), with matching numbers
 * 2, 6, 7, 8, 10 and 11.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartUI : MonoBehaviour
{
    /// <summary>
    /// Written only by the m_HangUpGold setter. It is true once stored gold reaches 360 ×
    /// GoidNum(), and HangUpGoidBut then opens the choice panel instead of paying out directly.
    /// </summary>
    private bool m_HangUpGoldNun;//金币是否满了
    /// <summary>
    /// Seconds per stamina point, used both as the step added back in m_PhysicalRecovery's setter
    /// and as its reset value.
    /// </summary>
    private int m_PhysicalRecoveryTime = 600;//体力恢复体力时间600秒一次
    [SerializeField]
    private UnityEngine.UI.Button[] m_buttonList = new UnityEngine.UI.Button[(int)ButtonList.Max];
    [SerializeField]
    private GameObject m_panel;
    [SerializeField]
    private UnityEngine.UI.Image m_image;
    [SerializeField]
    private Text[] m_textList = new Text[8];
    [SerializeField]
    private GameObject m_Logo;
    [SerializeField]
    private GameObject m_giodTX;
    [SerializeField]
    private GameObject m_signInIcon;
    [SerializeField]
    private GameObject m_SetUpObj;
    [SerializeField]
    private GameObject m_SignInObj;
    [SerializeField]
    private GameObject m_goid;
    [SerializeField]
    private GameObject[] m_SetUpNewGou = new GameObject[3];
    [SerializeField]
    private GameObject m_SetUpNew;
    [SerializeField]
    private GameObject m_Advertisement;
    [SerializeField]
    private GameObject m_HangUpObj;
    [SerializeField]
    private Text[] m_HangUpText = new Text[2];
    [SerializeField]
    private GameObject m_AtlasObj;
    [SerializeField]
    private GameObject m_fruitatlas;
    [SerializeField]
    private GameObject[] m_bossIcon = new GameObject[2];
    [SerializeField]
    private GameObject m_fruitBookObj;
    [SerializeField]
    private Text[] m_fruitBookText = new Text[2];
    [SerializeField]
    private Image m_fruitBookIcon;
    [SerializeField]
    private Text m_yema;
    [SerializeField]
    private Text m_wanchendu;
    [SerializeField]
    private GameObject[] m_hongdianList = new GameObject[2];
    [SerializeField]
    private GameObject m_endlessChallenges;
    [SerializeField]
    private Text m_endlessChallengesText;
    [SerializeField]
    private Text m_endlessChallengesNum;
    [SerializeField]
    private GameObject m_endlessChallengesNew;
    [SerializeField]
    private GameObject m_endlessChallengesbuhui;
    [SerializeField]
    private UnityEngine.UI.Image m_OnTrialIcon;
    [SerializeField]
    private GameObject m_OnTrialObj;
    [SerializeField]
    private UnityEngine.UI.Image m_OnTrialObjIcon;
    [SerializeField]
    private Text m_OnTrialObjText;
    [SerializeField]
    private Text[] m_textListNew = new Text[2];
    /// <summary>
    /// Set by SetFruitBook to the atlas cell that opened the panel, so that cell can be refreshed
    /// after a claim.
    /// </summary>
    public Fruitatlas m_fruitatlasObj;
    /// <summary>
    /// 时间服务器地址
    /// </summary>
    public string m_timeUrl = "https://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";
    /// <summary>
    /// OnEnable reads this to build unlock popups, then sets it back to 0 so each value produces
    /// its popups once.
    /// </summary>
    public static int m_passTheEheckpoint;
    /// <summary>
    /// 金币
    /// </summary>
    private float m_HangUpGold
    {
        get
        {
            string jinbi= PlayerPrefs.GetString("m_HangUpGold");
                float val;
                if(jinbi=="")
                {
                val = 0;
                }
                else
                {
                val = float.Parse(jinbi);
                }
           
            if (val <=0)
            {
                val = 0;
            }
            return val;
        }

        set
        {
            // The cap is 6480 ticks of income and the full threshold is 360 ticks. At m_Gold2Level
            // 1, GoidNum() is about 0.2532, so the threshold is about 91.1 gold (one hour of
            // 10-second ticks) and the cap about 1640.5 (18 hours).
            var val = 6480 * GoidNum();
            var val2 = 360 * GoidNum();
            if (value >= val)
            {
                value = val;
            }
            // Reaching the threshold shows m_goid and makes a collection go through the choice
            // panel instead of paying out at once.
            if (value >= val2)
            {
                m_goid.SetActive(true);
                m_HangUpGoldNun = true;
            }
            else
            {
                m_goid.SetActive(false);
                m_HangUpGoldNun = false;
            }
            PlayerPrefs.SetString("m_HangUpGold", value.ToString());
        }
    }
    /// <summary>
    /// 金币等级
    /// </summary>
    public static int m_Gold1Level
    {
        get
        {
            // A missing or non-positive value reads as 1, so the first upgrade level is 1.
            // GoidLevelNum(0) uses it for the upgrade cost.
            var vall = PlayerPrefs.GetInt("m_Gold1Level");
            if (vall <= 0)
            {
                vall = 1;
            }
            return vall;
        }
        set
        {
            PlayerPrefs.SetInt("m_Gold1Level", value);
        }
    }
    /// <summary>
    /// 挂机收益等级
    /// </summary>
    public static int m_Gold2Level
    {
        get
        {
            // Same rule as m_Gold1Level: stored 0 reads as 1. It drives GoidNum(), so raising it
            // increases both the tick income and the cap and threshold in m_HangUpGold's setter.
            var vall= PlayerPrefs.GetInt("m_Gold2Level");
            if (vall <= 0)
            {
                vall = 1;
            }
            return vall;
        }
        set
        {
            PlayerPrefs.SetInt("m_Gold2Level", value);
        }
    }
    /// <summary>
    /// 退出时间
    /// </summary>
    public static long m_LastEndTime
    {
        get
        {           
            // Holds server time in whole seconds, written by GetTime(bool). An empty value becomes
            // 0, which means no time has been recorded yet.
            string lastEndTime = PlayerPrefs.GetString("m_LastEndTime");
            if (lastEndTime == "")
            {
                lastEndTime = "0";
            }
            return long.Parse(lastEndTime);
        }
        set
        {
            PlayerPrefs.SetString("m_LastEndTime", value.ToString());
        }
    }

    private int m_PhysicalRecovery
    {
        get
        {
            // A missing key reads as 0. Update decrements this once a second, so the setter below
            // runs every second.
            return PlayerPrefs.GetInt("m_PhysicalRecovery");
        }

        set
        {
            // The value is the number of seconds left until the next stamina point. Each threshold
            // grants one point and pushes the value back up by one 600-second step, so one write
            // grants at most five points. Example: -1500 becomes -900 (first point), -300 (second
            // point), then 300 (third point), and the countdown stays at 300.
            if (value <= 0)
            {
                UIManager.Instance.m_CurrencyUI.AddSpiritdNew(1);
                value += m_PhysicalRecoveryTime;
            }
            if (value <= 0)
            {
                UIManager.Instance.m_CurrencyUI.AddSpiritdNew(1);
                value += m_PhysicalRecoveryTime;
            }
            if (value <= 0)
            {
                UIManager.Instance.m_CurrencyUI.AddSpiritdNew(1);
                value += m_PhysicalRecoveryTime;
            }
            if (value <= 0)
            {
                UIManager.Instance.m_CurrencyUI.AddSpiritdNew(1);
                value += m_PhysicalRecoveryTime;
            }
            if (value <= 0)
            {
                UIManager.Instance.m_CurrencyUI.AddSpiritdNew(1);
                value += m_PhysicalRecoveryTime;
            }

            // Still at or below zero after five points means more than 3000 seconds were owed. The
            // remainder is dropped and a full step starts. Example: -4000 grants five points,
            // reaches -1000, and is reset to 600.
            if (value<=0)
            {
                value = m_PhysicalRecoveryTime;
            }
            // When m_CurrencyUI.GetSpiritd() returns false, the countdown is held at a full 600
            // whatever points were granted above.
            if (!UIManager.Instance.m_CurrencyUI.GetSpiritd())
            {
                value = m_PhysicalRecoveryTime;
            }
            // The on-screen countdown and the saved value are always set to the same number.
            UIManager.Instance.m_CurrencyUI.SetDaoJiShi(value);
            PlayerPrefs.SetInt("m_PhysicalRecovery", value);
        }
    }
    /// <summary>
    /// 签到次数
    /// </summary>
    public static int m_SignInDay
    {
        get
        {
            // Cycles from 1 to 7 through GetTime(). It also picks the icon,
            // m_signInIconList[m_SignInDay - 1], for both sign-in claims.
            var val = PlayerPrefs.GetInt("m_SignInDay");
            if (val<=0)
            {
                val = 1;
            }
            return val;
        }
        set
        {
            PlayerPrefs.SetInt("m_SignInDay", value);
        }
    }
    /// <summary>
    /// 无尽模式次数
    /// </summary>
    public static int m_EndlessModeNum
    {
        get
        {
            // Reset to 3 on each new day by GetTime(). At 3 a run starts for free. At 2 or 1 the
            // run goes through ad request 10, and either path subtracts one.
            return PlayerPrefs.GetInt("m_EndlessModeNum");
        }
        set
        {
            PlayerPrefs.SetInt("m_EndlessModeNum", value);
        }
    }
    //是否签到
    public static int m_IssignInDay
    {
        get
        {
            // State 0 hides both sign-in buttons, 1 shows only SignInBut2, and 2 shows both.
            // GetTime() sets 2 on each new day.
            return PlayerPrefs.GetInt("m_IssignInDay");
        }
        set
        {
            PlayerPrefs.SetInt("m_IssignInDay", value);
        }
    }
    /// <summary>
    /// 广告时间
    /// </summary>
    public static long m_AdvertisementTime
    {
        get
        {
            // Server time in seconds when the diamond ad was last requested. 0 means never, and
            // the ad is offered again once more than 14400 seconds (4 hours) have passed.
            string lastEndTime = PlayerPrefs.GetString("m_AdvertisementTime");
            if (lastEndTime == "")
            {
                lastEndTime = "0";
            }
            return long.Parse(lastEndTime);
        }
        set
        {
            PlayerPrefs.SetString("m_AdvertisementTime", value.ToString());
        }
    }
    /// <summary>
    /// 获取所击杀过的水果数
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int m_GetFruitbook(int id)
    {
        // Count of fruit-book rewards claimed for this fruit id. A missing key reads as 0.
        return PlayerPrefs.GetInt("m_GetFruitbook_" + id);
    }
    /// <summary>
    /// 设置所击杀过的水果数
    /// </summary>
    /// <param name="id"></param>
    public static void m_SetFruitbook(int id)
    {
        // Raises the claimed count by exactly one per call, so each claim clears one pending
        // reward.
        var num = PlayerPrefs.GetInt("m_GetFruitbook_" + id);
        PlayerPrefs.SetInt("m_GetFruitbook_" + id,num+1);
    }
    /// <summary>
    /// 获取软件是否更新杀死水果数
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int m_GetFruitbookNew(int id)
    {
        // The counterpart count that FruitBookRedDot compares against the claimed count. A reward
        // is pending while claimed < this value.
        return PlayerPrefs.GetInt("m_GetFruitbookNew_" + id);
    }
    /// <summary>
    /// 设置软件是否更新杀死水果数
    /// </summary>
    /// <param name="id"></param>
    public static void m_SetFruitbookNew(int id)
    {
        // Adds one to the counterpart count. StartUI itself never calls this.
        var num = PlayerPrefs.GetInt("m_GetFruitbookNew_" + id);
        PlayerPrefs.SetInt("m_GetFruitbookNew_" + id, num + 1);
    }

    /// <summary>
    /// 无尽模式最高积分
    /// </summary>
    public static long m_IntegralMax
    {
        get
        {
            // Stored as a string because the value is a long. An empty value reads as 0.
            string Max = PlayerPrefs.GetString("m_IntegralMax");
            long val = 0;
            if (Max!="")
            {
                val = long.Parse(Max);
            }
            return val;
        }
        set
        {
            PlayerPrefs.SetString("m_IntegralMax", value.ToString());
        }
    }
    /// <summary>
    /// 累积失败
    /// </summary>
    public static int m_CumulativeFailure
    {
        get
        {
            // CumulativeFailure and AdvertisingClosed11 read and write this value.
            return PlayerPrefs.GetInt("m_CumulativeFailure");
        }
        set
        {
            PlayerPrefs.SetInt("m_CumulativeFailure", value);
        }
    }
    /// <summary>
    /// 累积失败前的武器
    /// </summary>
    public static int m_OriginalWeapon
    {
        get
        {
            // AdvertisingClosed11 stores UIManager.m_CurrentWeapons here just before it switches
            // to the trial weapon.
            return PlayerPrefs.GetInt("m_OriginalWeapon");
        }
        set
        {
            PlayerPrefs.SetInt("m_OriginalWeapon", value);
        }
    }


    private void Awake()
    {
        // When UIManager.IsLiuHai() is true, SuspendBtn is moved 60 units down.
        if (UIManager.IsLiuHai())
        {
            m_buttonList[(int)ButtonList.SuspendBtn].transform.localPosition += new Vector3(0, -60, 0);
        }
        for (int i = 0; i < m_buttonList.Length; i++)
        {
            // The loop variable is copied so that each listener captures its own index. Capturing
            // i directly would hand every button the final value of i.
            var j = i;
            m_buttonList[i].onClick.AddListener(() => OnClick(j));
        }
        // Both tables must be loaded here, before OnEnable runs: AddItme reads m_signInData, and
        // OnTrialWeapon reads the WeaponUI.m_weaponList rows that LoadTableNew adds.
        LoadTable();
        LoadTableNew();
        // The parameterless GetTime only handles day rollover: sign-in state and endless-mode
        // runs.
        StartCoroutine(GetTime());
    }

    private void OnEnable()
    {
        // m_iskaishi counts game starts from this screen, so the sign-in panel opens by itself
        // only on the first return after the first run, and only if some sign-in is still open.
        if (m_IssignInDay > 0 && m_iskaishi == 1)
        {
            SetSignInObj();
            // Each call makes new copies of the sign-in icon in place of the old ones.
            AddItme();
            StartCoroutine(GetTime());
        }
        // Passing false only refreshes whether the diamond-ad button is visible. It never requests
        // an ad.
        StartCoroutine(GetAdvertisementTime(false));
        // Example: with a value of 5, popups list weapons whose m_unlockLevel is 5 and fruits
        // whose m_openGate is 4.
        if (m_passTheEheckpoint != 0)
        {
            List<popupData> list = new List<popupData>();
            for (int i = 0; i < WeaponUI.m_weaponList.Count; i++)
            {
                if (m_passTheEheckpoint == WeaponUI.m_weaponList[i].m_unlockLevel)
                {
                    popupData p = new popupData();
                    p.m_path = string.Format("WeaponIcon/icon_weapon_{0}", WeaponUI.m_weaponList[i].m_id);
                    p.m_name = WeaponUI.m_weaponList[i].m_name;
                    p.m_str = "开放购买";
                    list.Add(p);
                }
            }
            for (int i = 0; i < Console.Instance.m_fruitList.Count; i++)
            {
                if (m_passTheEheckpoint - 1 == Console.Instance.m_fruitList[i].m_openGate)
                {
                    popupData p = new popupData();
                    p.m_path = string.Format("FruitsIcon/icon_fruit_{0}", Console.Instance.m_fruitList[i].m_id);
                    p.m_name = Console.Instance.m_fruitList[i].m_name;
                    p.m_str = "已发现水果";
                    list.Add(p);
                }
            }
            if (list.Count>0)
            {
                UIManager.Instance.SetPopupData(list);
            }
            m_passTheEheckpoint = 0;
        }
        // m_profit is cleared before GetTime(false), so a good response adds the gold and stamina
        // earned since m_LastEndTime.
        m_Logo.SetActive(true);
        m_profit = false;
        UIManager.Instance.ManagementInterface(UI.MainUI, false);
        UIManager.Instance.ManagementInterface(UI.CurrencyUI, true);
        StartCoroutine(GetTime(m_profit));
        if (Console.Instance)
        {
            Console.Instance.Eliminate();
            Console.Instance.SetObj(true);
            Destroy(Console.Instance.m_bossObj);
        }
        UnityEngine.Debug.Log("打开主界面");
        m_time = Time.unscaledTime;
        m_timeNew = Time.unscaledTime;
        // Example: Console.m_Level 3 shows "4" and then a boss icon for 5. Level 4 shows a boss
        // icon and then "6".
        if ((Console.m_Level+1) % 5==0)
        {
            m_bossIcon[0].SetActive(true);
            m_textList[0].text = "";
        }
        else
        {
            m_bossIcon[0].SetActive(false);
            m_textList[0].text = (Console.m_Level + 1).ToString();
        }
        if ((Console.m_Level+2)%5==0)
        {
            m_bossIcon[1].SetActive(true);
            m_textList[1].text = "";
        }
        else
        {
            m_bossIcon[1].SetActive(false);
            m_textList[1].text = (Console.m_Level + 2).ToString();
        }
        m_textList[2].text = UIManager.UnitConversion(m_HangUpGold, false);
        m_textList[3].text = "5";
        // The endless-mode button appears from level 5, but OnClick only opens the mode from level
        // 20. Below 20 it shows a tip instead.
        if (Console.m_Level >= 5)
        {
            m_buttonList[(int)ButtonList.EndlessMode].gameObject.SetActive(true);
        }
        else
        {
            m_buttonList[(int)ButtonList.EndlessMode].gameObject.SetActive(false);
        }
        if (Console.m_Level >= 20)
        {
            m_endlessChallengesbuhui.SetActive(true);
        }
        else
        {
            m_endlessChallengesbuhui.SetActive(false);
        }
        CumulativeFailure();
        SetHongDian();
    }
    /// <summary>
    /// 设置试用面板
    /// </summary>
    public void CumulativeFailure()
    {
        // The trial button is shown only while this value is between 1 and 100 and a trial weapon
        // is left above the current level. After a trial is taken, AdvertisingClosed11 stores a
        // weapon id here in place of a count.
        WeaponData weapon = OnTrialWeapon();
        if (m_CumulativeFailure >= 1 && m_CumulativeFailure <= 100 && weapon != null)
        {
            m_buttonList[(int)ButtonList.OnTrial].gameObject.SetActive(true);
            // The icon path is built from the weapon id, the same pattern the unlock popup and the
            // trial panel use.
            Sprite img = Resources.Load(string.Format("WeaponIcon/icon_weapon_{0}", weapon.m_id), typeof(Sprite)) as Sprite;
            m_OnTrialIcon.overrideSprite = img;
        }
        else
        {
            m_buttonList[(int)ButtonList.OnTrial].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 设置图鉴红点
    /// </summary>
    public void SetHongDian()
    {
        // Without Console.Instance the method returns early and the dots keep their previous
        // state.
        if (!Console.Instance)
        {
            return;
        }
        var isNotWords = false;
        // Every fruit is scanned, whichever atlas page is shown.
        for (int i = 0; i < Console.Instance.m_fruitList.Count; i++)
        {
            // A fruit counts while FruitBookRedDot reports an unclaimed reward, meaning its
            // claimed count is below its counterpart count.
            if (FruitBookRedDot(Console.Instance.m_fruitList[i].m_id))
            {
                isNotWords = true;
                UnityEngine.Debug.Log("boss可领取奖励" + Console.Instance.m_fruitList[i].m_id);
            }
        }
        if (isNotWords)
        {
            m_hongdianList[0].SetActive(true);
            m_hongdianList[1].SetActive(true);
        }
        else
        {
            m_hongdianList[0].SetActive(false);
            m_hongdianList[1].SetActive(false);
        }
    }
    /// <summary>
    /// Uses the same three-state mapping of m_IssignInDay as ButtonNew2, then opens the panel.
    /// </summary>
    private void SetSignInObj()
    {
        if (m_IssignInDay == 0)
        {
            m_buttonList[(int)ButtonList.SignInBut1].gameObject.SetActive(false);
            m_buttonList[(int)ButtonList.SignInBut2].gameObject.SetActive(false);
        }
        else if (m_IssignInDay == 1)
        {
            m_buttonList[(int)ButtonList.SignInBut1].gameObject.SetActive(false);
            m_buttonList[(int)ButtonList.SignInBut2].gameObject.SetActive(true);
        }
        else
        {
            m_buttonList[(int)ButtonList.SignInBut1].gameObject.SetActive(true);
            m_buttonList[(int)ButtonList.SignInBut2].gameObject.SetActive(true);
        }
        m_SignInObj.SetActive(true);
    }
    private void OnApplicationPause(bool focus)
    {
        // Unity passes false when the app resumes. The server time is fetched again with m_profit
        // cleared, so the time spent away is credited.
        if (!focus)
        {
            UnityEngine.Debug.Log("回到游戏");
            m_profit = false;
            StartCoroutine(GetTime(m_profit));
        }
    }

    /// <summary>
    /// The start of the current 10-second gold tick. m_timeNew is the start of the 1-second stamina
    /// tick. Both use unscaled time, so Time.timeScale does not slow them.
    /// </summary>
    private float m_time;
    private float m_timeNew;
    /// <summary>
    /// 是否有离线收益
    /// </summary>
    private bool m_profit;
    private int m_iskaishi;
    /// <summary>
    /// Index of the first fruit on the current atlas page, always moved in steps of 9.
    /// </summary>
    private int m_num;

    void Update()
    {
        if (Time.unscaledTime - m_time >= 10)
        {
            // Each completed 10-second interval adds one GoidNum(), capped by the setter.
            m_HangUpGold += GoidNum();
            m_textList[2].text = UIManager.UnitConversion(m_HangUpGold, false);
            m_time = Time.unscaledTime;
            StartCoroutine(GetTime(m_profit));
        }
        // Goes from 0 to 1 over each 10-second interval and returns to 0 when m_time is reset.
        m_image.fillAmount = (Time.unscaledTime - m_time) / 10;
        if (Time.unscaledTime - m_timeNew >= 1)
        {
            m_timeNew = Time.unscaledTime;
            // The decrement goes through the setter, which grants stamina when the value reaches
            // zero.
            m_PhysicalRecovery--;
            StartCoroutine(GetTime(m_profit));
        }
    }
    /// <summary>
    /// 通过金币等级得到金币
    /// </summary>
    private float GoidNum()
    {
        // Income per 10-second tick. Times 360 ticks it gives the hourly rate 30 × 1.038^level +
        // 60; at level 1 that is about 91.14 per hour, or 0.253 per tick.
        return (30 * Mathf.Pow(1.038f, m_Gold2Level) + 60) / 360;
    }
    /// <summary>
    /// 通过等级得到下一级多少金币
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private long GoidLevelNum(int num)
    {
        // Cost of the next upgrade, 100 × 1.04^level + 100 cut to a whole number. Argument 0 uses
        // m_Gold1Level and any other value uses m_Gold2Level. Example: level 1 costs 204, level 10
        // about 248.
        if (num == 0)
        {
            return (long)(100 * Mathf.Pow(1.04f, m_Gold1Level) + 100);
        }
        else
        {
            return (long)(100 * Mathf.Pow(1.04f, m_Gold2Level) + 100);
        }
    }
    private void OnClick(int value)
    {
        var clickStr = (ButtonList)value;
        switch (clickStr)
        {
            case ButtonList.StartGameBut:
                // One stamina is spent through AddSpiritd(-1), and the game starts only when that
                // call returns true. Otherwise PhysicalStrengthUp(true) opens instead.
                if (UIManager.Instance.m_CurrencyUI.AddSpiritd(-1))
                {
                    gameObject.SetActive(false);
                    UIManager.Instance.ManagementInterface(UI.MainUI, true);
                    MainUI.Instance.GameStart(false);
                    m_iskaishi++;
                }
                else
                {
                    //提示购买
                    UIManager.Instance.m_CurrencyUI.PhysicalStrengthUp(true);
                }
                break;
            case ButtonList.ArsenalBut:
                UIManager.Instance.ManagementInterface(UI.WeaponUI, true);
                break;
            case ButtonList.IncomeGradeBut:
                UIManager.Instance.PlaySoundEffect("ui_click", 0, true);
                m_panel.SetActive(!m_panel.activeSelf);
                m_textList[4].text = string.Format("LV.{0}",m_Gold1Level);
                m_textList[6].text = UIManager.UnitConversion(GoidLevelNum(0));
                m_textList[5].text = string.Format("LV.{0}", m_Gold2Level);
                m_textList[7].text = UIManager.UnitConversion(GoidLevelNum(1));
                break;
            case ButtonList.HangUpGoidBut:
                // Below the full threshold the gold is paid out at once. At or above it, a panel
                // offers the plain amount or triple through an ad. The cast to long drops the
                // fraction.
                if (m_HangUpGold > 0)
                {
                    if (!m_HangUpGoldNun)
                    {
                        UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(m_buttonList[(int)ButtonList.HangUpGoidBut].transform.position, 0);
                        UIManager.Instance.m_CurrencyUI.AddGold((long)m_HangUpGold);
                        m_HangUpGold = 0;
                        m_textList[2].text = UIManager.UnitConversion(m_HangUpGold, false);
                        // Switching the effect off and then on re-runs its enable logic, so it
                        // plays again even if it was already active.
                        m_giodTX.SetActive(false);
                        m_giodTX.SetActive(true);
                    }
                    else
                    {
                        m_HangUpObj.SetActive(true);
                        m_HangUpText[0].text = UIManager.UnitConversion(m_HangUpGold, false);
                        m_HangUpText[1].text = UIManager.UnitConversion(m_HangUpGold * 3, false);
                    }
                }
                break;
            case ButtonList.Advertisementbut:
                StartCoroutine(GetAdvertisementTime(true));
                break;
            case ButtonList.Button1:
                // The cost is taken at the current level and the level rises only when AddGold
                // returns true.
                if (UIManager.Instance.m_CurrencyUI.AddGold(-GoidLevelNum(0)))
                {
                    TipsUI.Instance.Open("金币价值+3%", 1);
                    UIManager.Instance.PlaySoundEffect("levelup", 0, true);
                    m_Gold1Level++;
                    m_textList[4].text = string.Format("LV.{0}", m_Gold1Level);
                    m_textList[6].text = UIManager.UnitConversion(GoidLevelNum(0));
                }
                break;
            case ButtonList.Button2:
                if (UIManager.Instance.m_CurrencyUI.AddGold(-GoidLevelNum(1)))
                {
                    TipsUI.Instance.Open("挂机收益+3%", 1);
                    UIManager.Instance.PlaySoundEffect("levelup", 0, true);
                    m_Gold2Level++;
                    m_textList[5].text = string.Format("LV.{0}", m_Gold2Level);
                    m_textList[7].text = UIManager.UnitConversion(GoidLevelNum(1));
                }
                break;
            case ButtonList.bgButton:
                m_panel.SetActive(false);
                break;
            case ButtonList.SuspendBtn:
                m_SetUpObj.SetActive(true);
                break;
            case ButtonList.SetUpNewBut1:
                // The switch method's return value sets the matching check mark.
                m_SetUpNewGou[0].SetActive(UIManager.Instance.SetSoundSwitch1());
                break;
            case ButtonList.SetUpNewBut2:
                m_SetUpNewGou[1].SetActive(UIManager.SetSoundSwitch2());
                break;
            case ButtonList.SetUpNewBut3:
                m_SetUpNewGou[2].SetActive(UIManager.SetShock());
                break;
            case ButtonList.ButtonNew1:
                // Marks are only switched on here for settings equal to 1. Marks that are already
                // shown stay as they are.
                if (UIManager.Instance.m_SoundSwitch1 == 1)
                {
                    m_SetUpNewGou[0].SetActive(true);
                }
                if (UIManager.m_SoundSwitch2 == 1)
                {
                    m_SetUpNewGou[1].SetActive(true);
                }
                if (UIManager.m_Shock == 1)
                {
                    m_SetUpNewGou[2].SetActive(true);
                }
                m_SetUpNew.SetActive(true);
                break;
            case ButtonList.ButtonNew2:
                m_SignInObj.SetActive(true);
                // Each opening makes new sign-in icons and checks the day again before the buttons
                // are mapped from m_IssignInDay.
                AddItme();
                StartCoroutine(GetTime());
                if (m_IssignInDay == 0)
                {
                    m_buttonList[(int)ButtonList.SignInBut1].gameObject.SetActive(false);
                    m_buttonList[(int)ButtonList.SignInBut2].gameObject.SetActive(false);
                }
                else if (m_IssignInDay == 1)
                {
                    m_buttonList[(int)ButtonList.SignInBut1].gameObject.SetActive(false);
                    m_buttonList[(int)ButtonList.SignInBut2].gameObject.SetActive(true);
                }
                else
                {
                    m_buttonList[(int)ButtonList.SignInBut1].gameObject.SetActive(true);
                    m_buttonList[(int)ButtonList.SignInBut2].gameObject.SetActive(true);
                }
                break;
            case ButtonList.ButtonNew3:
                m_AtlasObj.SetActive(true);
                // Setting m_num to 0 always reopens the atlas on its first page.
                m_num = 0;
                AddItmeNew();
                break;
            case ButtonList.coloreBut1:
                m_SetUpObj.SetActive(false);
                break;
            case ButtonList.coloreBut2:
                m_SignInObj.SetActive(false);
                break;
            case ButtonList.coloreBut3:
                m_SetUpNew.SetActive(false);
                break;
            case ButtonList.SignInBut1:
                // A free claim is only possible in state 2, on the icon for today's day. Example:
                // day 3 uses index 2.
                if (m_IssignInDay == 2)
                {
                    m_buttonList[(int)ButtonList.SignInBut1].gameObject.SetActive(false);
                    m_signInIconList[m_SignInDay - 1].OnClick(1);
                }              
                break;
            case ButtonList.SignInBut2:
                if (m_IssignInDay > 0)
                {
                    // In state 1 or 2 this sends ad request 2. AdvertisingClosed2 then hides both
                    // buttons and claims with OnClick(2).
                    UIManager.Instance.AdFunctionScripNet(2);
                }
                break;
            case ButtonList.HangUpBut1:
                UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(m_buttonList[(int)ButtonList.HangUpGoidBut].transform.position, 0);
                UIManager.Instance.m_CurrencyUI.AddGold((long)m_HangUpGold);
                m_HangUpGold = 0;
                m_textList[2].text = UIManager.UnitConversion(m_HangUpGold, false);
                m_giodTX.SetActive(false);
                m_giodTX.SetActive(true);
                m_HangUpObj.SetActive(false);
                break;
            case ButtonList.HangUpBut2:
                UIManager.Instance.AdFunctionScripNet(6);
                break;
            case ButtonList.HangUpCole:
                m_HangUpObj.SetActive(false);
                break;
            case ButtonList.ButtonNew4:
                break;
            case ButtonList.AtlasZuo:
                // Left moves back a page only when not on the first page. Right moves forward only
                // if a fruit exists past the next 9. With 15 fruits, m_num goes from 0 to 9 and
                // then stays at 9.
                if (m_num>=9)
                {
                    m_num -= 9;
                }
                AddItmeNew();
                break;
            case ButtonList.AtlasYou:
                if(m_num+9<Console.Instance.m_fruitList.Count)
                {
                    m_num += 9;
                }
                AddItmeNew();
                break;
            case ButtonList.AtlasCole:
                m_AtlasObj.SetActive(false);
                break;
            case ButtonList.FruitBookButton:
                //观看广告获得三倍
                UIManager.Instance.AdFunctionScripNet(8);
                break;
            case ButtonList.FruitBookCole:
                m_fruitBookObj.SetActive(false);
                break;
            case ButtonList.FruitBookButtonNew:
                //获得钻石
                UIManager.Instance.m_CurrencyUI.AddDiamonds(m_fruitData.m_reward);
                UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(m_buttonList[(int)ButtonList.FruitBookButtonNew].transform.position, 1);
                m_SetFruitbook(m_fruitData.m_id);
                m_fruitBookObj.SetActive(false);
                m_fruitatlasObj.Refresh();
                SetHongDian();
                break;
            case ButtonList.EndlessMode:
                if (Console.m_Level>=20)
                {
                    m_endlessChallenges.SetActive(true);
                    m_endlessChallengesNum.text = string.Format("今日剩余次数:{0}", m_EndlessModeNum);
                    m_endlessChallengesText.text = m_IntegralMax.ToString();
                    // At 1 or 2 remaining runs the "new" marker shows, at 0 or less the start
                    // button hides, and at any other count the marker hides and the start button
                    // shows.
                    if (m_EndlessModeNum == 1 || m_EndlessModeNum == 2)
                    {
                        m_endlessChallengesNew.SetActive(true);
                    }
                    else if (m_EndlessModeNum <= 0)
                    {
                        m_buttonList[(int)ButtonList.EndlessChallengesBut2].gameObject.SetActive(false);
                    }
                    else
                    {
                        m_endlessChallengesNew.SetActive(false);
                        m_buttonList[(int)ButtonList.EndlessChallengesBut2].gameObject.SetActive(true);
                    }
                }
                else
                {
                    TipsUI.Instance.Open("通过20关开放",0);
                }               
                break;
            case ButtonList.EndlessChallengesBut1:
                break;
            case ButtonList.EndlessChallengesBut2:
                if(m_EndlessModeNum>0)
                {
                    // At 3 the run starts for free. At 2 or 1 it goes through ad request 10, and
                    // AdvertisingClosed10 then subtracts one and starts the game.
                    if (m_EndlessModeNum==1 || m_EndlessModeNum == 2)
                    {
                        UIManager.Instance.AdFunctionScripNet(10);
                    }
                    else
                    {
                        m_EndlessModeNum--;
                        m_endlessChallenges.SetActive(false);
                        gameObject.SetActive(false);
                        UIManager.Instance.ManagementInterface(UI.MainUI, true);
                        MainUI.Instance.GameStart(true);
                    }
                }              
                break;
            case ButtonList.EndlessChallengesButCole:
                m_endlessChallenges.SetActive(false);
                break;
            case ButtonList.OnTrial:
                m_OnTrialObj.SetActive(true);
                Sprite img = Resources.Load(string.Format("WeaponIcon/icon_weapon_{0}", OnTrialWeapon().m_id), typeof(Sprite)) as Sprite;
                m_OnTrialObjIcon.overrideSprite = img;
                m_OnTrialObjText.text = OnTrialWeapon().m_name;
                break;
            case ButtonList.OnTrialBut:
                UIManager.Instance.AdFunctionScripNet(11);
                break;
            case ButtonList.OnTrialCole:
                m_OnTrialObj.SetActive(false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 领取广告签到
    /// </summary>
    public void AdvertisingClosed2()
    {
        // Both sign-in buttons are hidden, so after the ad claim nothing more can be signed in
        // until GetTime() sets state 2 again.
        m_buttonList[(int)ButtonList.SignInBut1].gameObject.SetActive(false);
        m_buttonList[(int)ButtonList.SignInBut2].gameObject.SetActive(false);
        m_signInIconList[m_SignInDay - 1].OnClick(2);
    }
    /// <summary>
    /// 离线挂机奖励*3
    /// </summary>
    public void AdvertisingClosed6()
    {
        UIManager.m_AdvertisementNum++;
        UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(m_buttonList[(int)ButtonList.HangUpGoidBut].transform.position, 0);
        // The cast comes before the multiply, so the fraction is dropped first. Example: 91.7
        // becomes 91 and then 273.
        UIManager.Instance.m_CurrencyUI.AddGold((long)m_HangUpGold * 3);
        m_HangUpGold = 0;
        m_textList[2].text = UIManager.UnitConversion(m_HangUpGold, false);
        m_giodTX.SetActive(false);
        m_giodTX.SetActive(true);
        m_HangUpObj.SetActive(false);
    }
    /// <summary>
    /// 观看广告获得钻石
    /// </summary>
    public void AdvertisingClosed7()
    {
        UIManager.m_AdvertisementNum++;
        UIManager.Instance.m_CurrencyUI.AddDiamonds(5);
        UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(m_buttonList[(int)ButtonList.Advertisementbut].transform.position, 1);
        // Hides the ad button. GetAdvertisementTime shows it again once 4 hours have passed since
        // the request time it stored.
        RefreshAds(false);
    }
    /// <summary>
    /// 水果图鉴奖励*3
    /// </summary>
    public void AdvertisingClosed8()
    {
        UIManager.m_AdvertisementNum++;
        // Pays three times the fruit's reward but still adds only one claim, so pending rewards
        // drop by one.
        UIManager.Instance.m_CurrencyUI.AddDiamonds(m_fruitData.m_reward*3);
        UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(m_buttonList[(int)ButtonList.FruitBookButton].transform.position, 1);
        m_SetFruitbook(m_fruitData.m_id);
        m_fruitBookObj.SetActive(false);
        m_fruitatlasObj.Refresh();
        SetHongDian();
    }
    /// <summary>
    /// 无尽模式
    /// </summary>
    public void AdvertisingClosed10()
    {
        UIManager.m_AdvertisementNum++;
        // Same start sequence as a free endless run in OnClick, after one run is subtracted.
        m_EndlessModeNum--;
        m_endlessChallenges.SetActive(false);
        gameObject.SetActive(false);
        UIManager.Instance.ManagementInterface(UI.MainUI, true);
        MainUI.Instance.GameStart(true);
    }
    /// <summary>
    /// 试用武器
    /// </summary>
    public void AdvertisingClosed11()
    {
        UIManager.m_AdvertisementNum++;
        // The trial weapon's id goes into m_CumulativeFailure, and the old weapon is kept in
        // m_OriginalWeapon before the swap.
        m_CumulativeFailure = OnTrialWeapon().m_id;
        m_OriginalWeapon = UIManager.m_CurrentWeapons;
        UIManager.m_CurrentWeapons = m_CumulativeFailure;
        m_buttonList[(int)ButtonList.OnTrial].gameObject.SetActive(false);
        Console.Instance.SwitchWeapons(UIManager.m_CurrentWeapons);
        m_OnTrialObj.SetActive(false);
    }
    /// <summary>
    /// One entry per row of the "/SignIn" table, read column by column as day, type and num.
    /// </summary>
    private List<SignInData> m_signInData = new List<SignInData>();
    private void LoadTable()
    {
        string[,] table = CommonMethods.Read("/SignIn");
        for (int i = 0; i < table.GetLength(0); i++)
        {
            int k = 0;
            SignInData val = new SignInData();
            val.m_day = int.Parse(table[i, k++]);
            val.m_type = int.Parse(table[i, k++]);
            val.m_num = int.Parse(table[i, k++]);
            m_signInData.Add(val);
        }     
    }
    /// <summary>
    /// Slot i holds the icon built from row i of m_signInData.
    /// </summary>
    private SignIn[] m_signInIconList = new SignIn[7];
    private void AddItme()
    {
        for (int i = 0; i < m_signInData.Count; i++)
        {
            GameObject skinList = Instantiate(m_signInIcon);
            skinList.SetActive(true);
            skinList.transform.parent = m_signInIcon.transform.parent;
            skinList.transform.localScale = Vector3.one;
            // The first four icons sit in a row at y -105, starting at x -345, 230 apart. Later
            // icons sit at y -350, starting at x -235. Example: i = 5 gives x -5.
            if (i < 4)
            {
                skinList.transform.localPosition = new Vector3(-345 + 230 * i, -105);
            }
            else
            {
                skinList.transform.localPosition = new Vector3(-235 + 230 * (i - 4), -350);
            }
            SignIn val= skinList.GetComponent<SignIn>();
            val.SetData(m_signInData[i]);
            // The copy made by the last call is destroyed, so the icons do not stack up.
            if (m_signInIconList[i])
            {
                Destroy(m_signInIconList[i].gameObject);
            }
            m_signInIconList[i] = val;
        }
    }
    private List<Fruitatlas> m_fruitatlasLsi = new List<Fruitatlas>();
    /// <summary>
    /// Shows up to 9 fruits starting at m_num and reuses pooled cells, hiding the ones not needed.
    /// The page label is m_num / 9 + 1 over a fixed 2: m_num 9 shows "2/2".
    /// </summary>
    private void AddItmeNew()
    {       
        m_yema.text = string.Format("{0}/2", m_num / 9 + 1);
        List<FruitData> m_listNew = new List<FruitData>();
        var index = 0;
        for (int i = m_num; i < Console.Instance.m_fruitList.Count; i++)
        {
            m_listNew.Add(Console.Instance.m_fruitList[i]);
            index++;
            if (index>=9)
            {
                break;
            }
        }
        for (int i = 0; i < m_fruitatlasLsi.Count; i++)
        {
            m_fruitatlasLsi[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_listNew.Count; i++)
        {
            if (m_fruitatlasLsi.Count <= i)
            {
                // A new cell is made only when the pool has fewer cells than this page needs, so
                // the pool grows to the largest page seen.
                GameObject skinList = Instantiate(m_fruitatlas);
                skinList.transform.parent = m_fruitatlas.transform.parent;
                skinList.transform.localScale = Vector3.one;
                Fruitatlas val = skinList.GetComponent<Fruitatlas>();
                m_fruitatlasLsi.Add(val);
            }
            m_fruitatlasLsi[i].gameObject.SetActive(true);
            m_fruitatlasLsi[i].SetData(m_listNew[i]);
        }       
    }
    public bool FruitBookRedDot(int id)
    {
        // A reward is pending while the claimed count is below the counterpart count.
        if (m_GetFruitbook(id)< m_GetFruitbookNew(id))
        {
            return true;
        }
        return false;
    }
    public void SetFruitBook(FruitData data, Fruitatlas fruitatlasobj)
    {
        m_textListNew[0].text = data.m_reward.ToString();
        m_textListNew[1].text = (data.m_reward*3).ToString();
        m_fruitatlasObj = fruitatlasobj;
        m_fruitData = data;
        m_fruitBookObj.SetActive(true);
        Sprite img = Resources.Load(string.Format("FruitsIcon/icon_fruit_{0}", data.m_id), typeof(Sprite)) as Sprite;
        m_fruitBookIcon.overrideSprite = img;
        m_fruitBookText[0].text = data.m_name;
        m_fruitBookText[1].text = data.m_describe;
        // When a reward is pending, both claim buttons show with "next claim / total": 1 claimed
        // of 3 shows "2/3". Otherwise they hide and show "claimed / total + 1": 2 of 2 shows
        // "2/3".
        if (m_GetFruitbook(data.m_id)< m_GetFruitbookNew(data.m_id))
        {
            m_buttonList[(int)ButtonList.FruitBookButton].gameObject.SetActive(true);
            m_buttonList[(int)ButtonList.FruitBookButtonNew].gameObject.SetActive(true);
            m_wanchendu.text = string.Format("击败boss:{0}/{1}", m_GetFruitbook(data.m_id)+1, m_GetFruitbookNew(data.m_id));
    }
        else
        {
            m_buttonList[(int)ButtonList.FruitBookButton].gameObject.SetActive(false);
            m_buttonList[(int)ButtonList.FruitBookButtonNew].gameObject.SetActive(false);
            m_wanchendu.text = string.Format("击败boss:{0}/{1}", m_GetFruitbook(data.m_id), m_GetFruitbookNew(data.m_id)+1);
        }
}
    private FruitData m_fruitData;
    //获取时间
    IEnumerator GetTime()
    {
        WWW www = new WWW(m_timeUrl);
        yield return www;
        if (www.text != "" && www.text.Trim() != "")
        {
            // The first two characters of the response are dropped, and the rest is read as
            // milliseconds since the Unix epoch in the device's local time zone. Day boundaries
            // therefore follow local time.
            string datetimeStr = www.text.Substring(2);
            System.DateTime datetime = System.DateTime.MinValue;
            System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            datetime = dtStart.AddMilliseconds(System.Convert.ToDouble(datetimeStr));
            datetimeStr = datetime.ToString();
            // Any change in year, month or day counts as a new day. A new day gives three
            // endless-mode runs, re-opens both sign-in buttons (state 2) and advances the sign-in
            // day, wrapping from 7 back to 1; with no stored day yet, it starts on day 1.
            string day = datetime.Year + "-" + datetime.Month + "_" + datetime.Day;
            if (PlayerPrefs.GetString("Day") != day)
            {
                m_EndlessModeNum = 3;
                m_IssignInDay = 2;
                PlayerPrefs.SetString("Day", day);
                if (m_SignInDay == 7 || PlayerPrefs.GetInt("m_SignInDay") == 0)
                {
                    m_SignInDay = 1;
                }
                else
                {
                    m_SignInDay++;
                }
            }
            UnityEngine.Debug.Log(day);
        }
    }
    //获取时间
    IEnumerator GetTime(bool islixian)
    {
        WWW www = new WWW(m_timeUrl);
        yield return www;
        if (www.text != "" && www.text.Trim() != "")
        {
            // The part after the first '=' is read as milliseconds and divided by 1000 into whole
            // seconds, the unit kept in m_LastEndTime.
            var strTim = www.text.Split('=');
            long time = long.Parse(strTim[1]) / 1000;
            if (m_LastEndTime != 0 && !islixian)
            {
                // Integer division counts only whole 10-second ticks, so 125 seconds away gives 12
                // ticks. Stamina is reduced by every elapsed second, and its setter grants points
                // for any that reach zero.
                m_HangUpGold += ((time - m_LastEndTime) / 10)*GoidNum();
                m_textList[2].text = UIManager.UnitConversion(m_HangUpGold, false);
                Debug.Log("离线挂机收益" + ((int)(time - m_LastEndTime) / 10 * GoidNum()));
                m_PhysicalRecovery -= (int)(time - m_LastEndTime);
                m_profit = true;
            }
            // On the first run there is no stored time to credit. m_profit is set so later calls
            // only record the time.
            if (m_LastEndTime == 0)
            {
                m_profit = true;
            }
            // The newest server time is always stored, so the next gap is measured from this
            // response.
            m_LastEndTime = time;

        }
    }
    //获取时间
    IEnumerator GetAdvertisementTime(bool iskan=false)
    {
        WWW www = new WWW(m_timeUrl);
        yield return www;
        if (www.text != "" && www.text.Trim() != "")
        {
            var strTim = www.text.Split('=');
            long time = long.Parse(strTim[1]) / 1000;
            Debug.Log(time - m_AdvertisementTime);
            // 60 × 60 × 4 is 14400 seconds. A stored value of 0 means the ad has never been
            // requested.
            if (m_AdvertisementTime == 0|| time-m_AdvertisementTime>60*60*4)
            {
                if (iskan)
                {
                    // The timestamp is stored when the ad is requested, before any reward arrives.
                    m_AdvertisementTime = time;
                    UIManager.Instance.AdFunctionScripNet(7);
                }
                else
                {
                    RefreshAds(true);
                }
            }
            else
            {
                RefreshAds(false);
            }
        }
    }
    /// <summary>
    /// 设置关闭广告
    /// </summary>
    private void RefreshAds(bool isdisplay)
    {
        // The menu button and Console.Instance.SetTV always get the same visibility.
        m_Advertisement.SetActive(isdisplay);
        Console.Instance.SetTV(isdisplay);
    }
    /// <summary>
    /// Returns the first weapon, in table order, whose unlock level is above the current level and
    /// whose m_acquire is 1, or null if none matches.
    /// </summary>
    private WeaponData OnTrialWeapon()
    {       
        for (int i = 0; i < WeaponUI.m_weaponList.Count; i++)
        {          
            if (WeaponUI.m_weaponList[i].m_unlockLevel>Console.m_Level && WeaponUI.m_weaponList[i].m_acquire==1)
            {                
                return WeaponUI.m_weaponList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Columns are read in order: id, name, combat effectiveness, acquire flag, price, one float
    /// per m_attributeList slot, then unlock level. m_num is set to the row index.
    /// </summary>
    private void LoadTableNew()
    {
        string[,] table = CommonMethods.Read("/WeaponConfiguration");
        for (int i = 0; i < table.GetLength(0); i++)
        {
            int k = 0; 
            WeaponData val = new WeaponData();
            val.m_id=int.Parse(table[i, k++]);
            val.m_num = i; 
            val.m_name = table[i, k++];
            val.m_combatEffectiveness = int.Parse(table[i, k++]);
            val.m_acquire = int.Parse(table[i, k++]);
            val.m_price = long.Parse(table[i, k++]);
            for (int j = 0; j < val.m_attributeList.Length; j++)
            {
                val.m_attributeList[j] = float.Parse(table[i, k++]);
            }          
            val.m_unlockLevel = int.Parse(table[i, k++]);         
            WeaponUI.m_weaponList.Add(val);
        }
    }

    /// <summary>
    /// The values are indexes into m_buttonList and Max is their count. Inserting a value shifts
    /// every later index, so the Inspector slots must be moved to match.
    /// </summary>
    private enum ButtonList
    {
        StartGameBut,
        ArsenalBut,
        IncomeGradeBut,
        HangUpGoidBut,
        Advertisementbut,
        Button1,
        Button2,
        bgButton,
        ButtonNew1,
        ButtonNew2,
        ButtonNew3,
        ButtonNew4,
        coloreBut1,
        coloreBut2,
        SuspendBtn,
        coloreBut3,
        SetUpNewBut1,
        SetUpNewBut2,
        SetUpNewBut3,
        SignInBut1,
        SignInBut2,
        HangUpBut1,
        HangUpBut2,
        HangUpCole,
        AtlasZuo,
        AtlasYou,
        AtlasCole,
        FruitBookButton,
        FruitBookCole,
        FruitBookButtonNew,
        EndlessMode,
        EndlessChallengesBut1,
        EndlessChallengesBut2,
        EndlessChallengesButCole,
        OnTrial,
        OnTrialBut,
        OnTrialCole,
        Max,
    }
}
