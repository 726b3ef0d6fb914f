/*
 * Runs the game's panels, audio and saved settings from one singleton. Awake sets Instance, shows
 * the start screen, applies the stored music volume, picks a canvas reference width from the
 * screen aspect ratio and requests an ad one second later. Music, sound-effect, vibration,
 * current-weapon and ad-count settings are static properties backed by PlayerPrefs. Short effects
 * are loaded by name, cached and played on a rotating pool of AudioSources, while continuous
 * effects use one separate source that is switched on and off. Rewarded ads run as a pair of
 * calls: AdFunctionScripNet records which panel asked, and AdvertisingClosed later hands the
 * result to that panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [SerializeField]//UI画布的缩放比例控件
    private CanvasScaler m_canvas;
    [SerializeField]//用于组织管理组件的游戏物体
    private GameObject m_soundEffect;
    [SerializeField]//背景音乐音源组件
    private AudioSource m_BackgroundMusic;
    [SerializeField]//主界面UI
    public MainUI m_MaiUI;
    [SerializeField]//开始界面UI
    public StartUI m_StartUI;
    [SerializeField]//结算界面UI
    public SettlementUI m_SettlementUI;
    [SerializeField]//武器界面UI
    public WeaponUI m_WeaponUI;
    [SerializeField]//货币界面UI
    public CurrencyUI m_CurrencyUI;
    [SerializeField]//弹窗界面UI
    private PopupUI m_PopupUI;
    [SerializeField]
    private AudioSource m_specialBulletAudio;
    [SerializeField]//广告加载界面
    private GameObject m_LoadUI;
    [SerializeField]
    private Example m_example;

    public static bool m_isGame;

    /// <summary>
    /// 音效名称
    /// </summary>
    public enum Audio
    {
        ui_click,
        levelup,
        buy,
    }

    //用于缓存 AudioClip 文件的字典列表
    private Dictionary<string, AudioClip> m_clipList = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Other scripts, such as WeaponIcon, reach the manager through this field, so it is only
    /// usable after Awake has run.
    /// </summary>
    public static UIManager Instance;//单例实例化此类
    //管理音效的
    private AudioSource[] soundEffect = new AudioSource[5];//音源组件的缓存数组,可以满足大多数情况
    private int m_audioSourceNum;//音源组件的下标

    /// <summary>
    /// Shows or hides one panel by enum value; the weapon panel also plays the click sound whether
    /// it opens or closes, and values without a case do nothing.
    /// </summary>
    public void ManagementInterface(UI ui, bool isOpen = true)
    {
        switch (ui)
        {
            case UI.MainUI:
                m_MaiUI.gameObject.SetActive(isOpen);
                break;
            case UI.StartUI:
                m_StartUI.gameObject.SetActive(isOpen);
                break;
            case UI.SettlementUI:
                m_SettlementUI.gameObject.SetActive(isOpen);
                break;
            case UI.WeaponUI:
                PlaySoundEffect("ui_click");
                m_WeaponUI.gameObject.SetActive(isOpen);
                break;
            case UI.CurrencyUI:
                m_CurrencyUI.gameObject.SetActive(isOpen);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 设置弹窗的数据
    /// </summary>
    /// <param name="data"></param>
    public void SetPopupData(popupData data)
    {
        // The popup is switched on first and then given its data.
        m_PopupUI.gameObject.SetActive(true);
        m_PopupUI.SetData(data);
    }
    /// <summary>
    /// 设置弹窗的数据
    /// </summary>
    /// <param name="data"></param>
    public void SetPopupData(List<popupData> data)
    {
        m_PopupUI.gameObject.SetActive(true);
        m_PopupUI.SetData(data);
    }
    /// <summary>
    /// 广告播放次数
    /// </summary>
    public static int m_AdvertisementNum
    {
        set
        {
            // Stored under its own key, separate from the per-id counters below; an unset key
            // reads as 0.
            PlayerPrefs.SetInt("m_AdvertisementNum", value);
        }
        get
        {
            return PlayerPrefs.GetInt("m_AdvertisementNum");
        }
    }
    public static void SetAdvertisementNum(int id)
    {
        // Adds one to the counter for this id under the key AdvertisementNum_{id}; an unset key
        // reads as 0, so the first call stores 1.
        PlayerPrefs.SetInt(string.Format("AdvertisementNum_{0}", id),
                    PlayerPrefs.GetInt(string.Format("AdvertisementNum_{0}", id)) + 1);
    }
    public static int GetAdvertisementNum(int id)
    {
        return PlayerPrefs.GetInt(string.Format("AdvertisementNum_{0}", id));
    }
    /// <summary>
    /// 当前武器的Id
    /// </summary>
    public static int m_CurrentWeapons
    {
        set
        {
            PlayerPrefs.SetInt("m_CurrentWeapons", value);
        }
        get
        {
            int num = PlayerPrefs.GetInt("m_CurrentWeapons");
            // Unset or non-positive values fall back to weapon id 101.
            if (num <= 0)
            {
                num = 101;
            }
            return num;
        }
    }
    /// <summary>
    /// 音量
    /// </summary>
    public int m_SoundSwitch1
    {
        set
        {
            // 1 means music on at volume 0.4, and any other value mutes it; the value is also
            // saved so Awake can apply it on the next launch.
            if (value == 1)
            {
                m_BackgroundMusic.volume = 0.4f;
            }
            else
            {
                m_BackgroundMusic.volume = 0;
            }
            PlayerPrefs.SetInt("m_SoundSwitchNew1", value);
        }
        get
        {
            int num = PlayerPrefs.GetInt("m_SoundSwitchNew1");
            // An unset key reads as 0, which maps to 1, so music defaults to on.
            if (num <= 0)
            {
                num = 1;
            }
            return num;
        }
    }
    public bool SetSoundSwitch1()
    {
        // Flips between 1 (on) and 2 (off) and returns true when the new state is on.
        if (m_SoundSwitch1 == 1)
        {
            m_SoundSwitch1 = 2;
            return false;
        }
        else
        {
            m_SoundSwitch1 = 1;
            return true;
        }
    }
    /// <summary>
    /// 音效
    /// </summary>
    public static int m_SoundSwitch2
    {
        set
        {
            PlayerPrefs.SetInt("m_SoundSwitchNew2", value);
        }
        get
        {
            // Same encoding as music: 1 on, 2 off, unset treated as 1; PlaySoundEffect returns at
            // once when this is 2.
            int num = PlayerPrefs.GetInt("m_SoundSwitchNew2");
            if (num <= 0)
            {
                num = 1;
            }
            return num;
        }
    }
    public static bool SetSoundSwitch2()
    {
        if (m_SoundSwitch2 == 1)
        {
            m_SoundSwitch2 = 2;
            return false;
        }
        else
        {
            m_SoundSwitch2 = 1;
            return true;
        }
    }
    /// <summary>
    /// 振动
    /// </summary>
    public static int m_Shock
    {
        set
        {
            PlayerPrefs.SetInt("m_Shock", value);
        }
        get
        {
            // Same 1/2 encoding with unset treated as 1; StartZhenDong does not read this value
            // itself.
            int num = PlayerPrefs.GetInt("m_Shock");
            if (num <= 0)
            {
                num = 1;
            }
            return num;
        }
    }
    public static bool SetShock()
    {
        if (m_Shock == 1)
        {
            m_Shock = 2;
            return false;
        }
        else
        {
            m_Shock = 1;
            return true;
        }
    }


    /// <summary>
    /// 单位转换
    /// </summary>
    public static string UnitConversion(long num = 0)
    {            
        // Integer division finds the largest unit that divides into num at least once. The scaled
        // value is multiplied by 10, cut to an int and divided by 10, so one decimal is kept by
        // truncation: 1,234,567 gives "1.2M" and 999 gives "999". Negative values fall through to
        // plain digits.
        if (num / 1000000000000 > 0)
        {
            return string.Format("{0}T", (int)(num / 1000000000000f * 10) / 10f);
        }
        else if (num / 1000000000 > 0)
        {
            return string.Format("{0}B", (int)(num / 1000000000f * 10) / 10f);
        }
        else if (num / 1000000 > 0)
        {
            return string.Format("{0}M", (int)(num / 1000000f * 10) / 10f);
        }
        else if (num / 1000 > 0)
        {
            return string.Format("{0}K", (int)(num / 1000f * 10) / 10f);
        }
        else
        {
            return num.ToString();
        }
    }
    public static string UnitConversion(float num = 0, bool ishp = false)
    {
        // "0.##" keeps at most two decimals and drops trailing zeros, so 1,234,567 gives "1.23M"
        // and 1500 gives "1.5K".
        string str = "0.##";
        if (num >= 1000000000000f)
        {
            return (string.Format("{0}T", (num / 1000000000000f).ToString(str)));
        }
        else if (num >= 1000000000f)
        {
            return (string.Format("{0}B", (num / 1000000000f).ToString(str)));
        }
        else if (num >= 1000000f)
        {
            return (string.Format("{0}M", (num / 1000000f).ToString(str)));
        }
        else if (num >= 1000f)
        {
            return (string.Format("{0}K", (num / 1000f).ToString(str)));
        }
        else if (ishp)
        {
            // For hit points below 1000 the value rounds up, so 0.2 shows as "1" and a nonzero
            // amount never reads as 0.
            return Math.Ceiling(num).ToString();
        }
        else
        {
            return num.ToString(str);
        }
    }

    void Awake()
    {
        Instance = this;
        // The game opens on the start screen with the settlement panel hidden.
        ManagementInterface(UI.SettlementUI, false);
        ManagementInterface(UI.StartUI);
        if (m_SoundSwitch1 == 1)
        {
            m_BackgroundMusic.volume = 0.4f;
        }
        else
        {
            m_BackgroundMusic.volume = 0;
        }
        Debug.Log((float)Screen.width / (float)Screen.height);
        // Wider screens such as 1536x2048 (about 0.75) use a 1536 reference width; narrower ones
        // such as 1080x1920 (0.5625) use 1080.
        if ((float)Screen.width / (float)Screen.height > 0.59)
        {
            m_canvas.referenceResolution = new Vector2(1536, 0);
        }
        else
        {
            m_canvas.referenceResolution = new Vector2(1080, 0);
        }
        // Invoke finds the method by its string name, so renaming JiaZaiGG breaks the call without
        // a compile error.
        Invoke("JiaZaiGG", 1);
    }
    //用于预加载广告
    private void JiaZaiGG()
    {
        // The ad is requested with true here, while AdFunctionScripNet requests it with false.
        m_example.LoadRewardAd(true);
    }
    /// <summary>
    /// num = 0表示直接播放（发射子弹，受伤音效） ！=0 持续播放（充能）
    /// </summary>
    public void PlaySoundEffect(string name, int num = 0, bool isopen = true)
    {
        if (m_SoundSwitch2 == 2)
        {
            return;
        }
        // On the first request for a name the clip is loaded from Resources/Sound and cached, even
        // if loading returned null; later calls with that name skip the reload, and PlayAudioClip
        // ignores a null clip.
        if (!m_clipList.ContainsKey(name))//音效播放列表没有缓存这个音效片段
        {
            AudioClip clip = (AudioClip)Resources.Load("Sound/" + name, typeof(AudioClip));//加载这个音效片段
            m_clipList.Add(name, clip);//缓存
            // num 0 plays a one-shot on the pool; any other value goes to the continuous source,
            // where isopen chooses start or stop.
            if (num == 0)
                PlayAudioClip(clip);//播放音效
            else
                PlayAudioClipNew(clip, isopen);//播放音效
        }
        else
        {
            if (num == 0)
                PlayAudioClip(m_clipList[name]);//如果有这个音效片段直接播放
            else
                PlayAudioClipNew(m_clipList[name], isopen);//如果有这个音效片段直接播放
        }
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clip"></param>
    public void PlayAudioClip(AudioClip clip)
    {
        if (clip == null)
            return;
        // Unity's bool test on an Object is false when it is missing or destroyed, so AudioSources
        // are added to m_soundEffect only when a slot is first used.
        if (!soundEffect[m_audioSourceNum])
        {
            soundEffect[m_audioSourceNum] = m_soundEffect.AddComponent<AudioSource>();
        }
        soundEffect[m_audioSourceNum].clip = clip;
        soundEffect[m_audioSourceNum].Play();
        // Advancing after playback means the sixth call lands on slot 0 and cuts off whatever that
        // source was playing.
        m_audioSourceNum++;
        if (m_audioSourceNum >= soundEffect.Length)
        {
            m_audioSourceNum = 0;
        }
    }
    /// <summary>
    /// 播放持续音效
    /// </summary>
    /// <param name="clip"></param>
    public void PlayAudioClipNew(AudioClip clip, bool isopen)
    {
        if (isopen)
        {
            // The source's enabled flag marks it as playing: while it is on, repeated start
            // requests neither restart nor replace the clip, and passing isopen false disables it
            // so the next start plays again.
            if (clip == null || (isopen && m_specialBulletAudio.enabled))
            {
                return;
            }
            m_specialBulletAudio.enabled = true;
            m_specialBulletAudio.clip = clip;
            m_specialBulletAudio.Play();
        }
        else
        {
            m_specialBulletAudio.enabled = false;
        }
    }
    public void GetLoadUI(int num = 10)
    {
        // The loading overlay closes after num seconds, 10 by default, or earlier when
        // AdvertisingClosed calls ColeLoadUI.
        m_LoadUI.SetActive(true);
        Invoke("ColeLoadUI", num);
    }
    public void ColeLoadUI()
    {        
        m_LoadUI.SetActive(false);
    }
    /// <summary>
    /// 广告播放ID
    /// </summary>
    int m_num;
    /// <summary>
    /// 调度观看广告接口
    /// </summary>
    public void AdFunctionScripNet(int num)
    {
        // The id is kept so AdvertisingClosed knows whom to reward; a second request before the ad
        // closes overwrites it.
        m_num = num;
        //开启广告加载界面
        GetLoadUI();

        m_example.LoadRewardAd(false);
    }
    public void AdvertisingClosed()
    {
        Debug.Log("观看广告！！" + m_num);
        // Each id goes to one panel's handler and 12 goes to Console.Instance; any other id only
        // closes the overlay.
        switch (m_num)
        {
            case 1:
                m_SettlementUI.AdvertisingClosed1();//页面：结算、广告播放次数：0
                break;
            case 2:
                m_StartUI.AdvertisingClosed2();//页面：开始、广告播放次数：0
                break;
            case 3:
                m_CurrencyUI.AdvertisingClosed3(); //页面：商店、广告播放次数：0
                break;
            case 4:
                m_MaiUI.AdvertisingClosed4();//页面：主界面、广告播放次数：0
                break;
            case 5://页面：商店、广告播放次数：0
                m_CurrencyUI.AdvertisingClosed5();
                break;
            case 6://页面：开始游戏、广告播放次数：无限
                m_StartUI.AdvertisingClosed6();
                break;
            case 7://页面：开始游戏、广告播放次数：无限
                m_StartUI.AdvertisingClosed7();
                break;
            case 8://页面：开始游戏、广告播放次数：无限
                m_StartUI.AdvertisingClosed8();
                break;
            case 9://页面：选择武器、广告播放次数：无限
                m_WeaponUI.AdvertisingClosed9();
                break;
            case 10://页面：选择武器、广告播放次数：无限
                m_StartUI.AdvertisingClosed10();
                break;
            case 11://页面：开始游戏、广告播放次数：无限
                m_StartUI.AdvertisingClosed11();
                break;
            case 12:
                Console.Instance.AdvertisingClosed12();
                break;
        }
        ColeLoadUI();
    }
    /// <summary>
    /// 判断是否是刘海屏
    /// </summary>
    /// <returns></returns>
    public static bool IsLiuHai()
    {
        Debug.Log((float)Screen.width / (float)Screen.height);
        // Ratios under 0.5 count as tall screens: 1080x2340 (about 0.46) returns true, 1080x1920
        // (0.5625) returns false.
        if ((float)Screen.width / (float)Screen.height < 0.5f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 震动
    /// </summary>
    public void StartZhenDong()
    {
        // Relies on AndroidJavaClass, so it needs an Android player.
        // Both Java handles are released when the method returns.
        using AndroidJavaClass jc = new AndroidJavaClass("com.pellatia.fruitfalling.mylibrary001.Test2Unity");
        //震动的时间
        long[] pattern = new long[] { 0, 20 };
        Debug.LogError("震动");
        using AndroidJavaObject instance = jc.CallStatic<AndroidJavaObject>("GetInstance", gameObject.name);
        // The Java object is looked up with this GameObject's name and given the pattern {0, 20}
        // and the value -1.
        instance.Call("SetVibrator", pattern, -1);
    }
}
