/*
 * In-game HUD that shows heat, lives, level numbers, gold, score and kill-streak banners, and runs
 * the pause menu, the revive countdown and health bars. Awake publishes the static Instance and
 * wires the buttons. GameStart resets per-run state before calling Console.GameStart. Each frame,
 * Update redraws the heat gauge and runs the revive countdown on unscaled time, because the game
 * is paused while it counts. Update also pays out pending streak gold once Console's streak
 * interval has passed. Streak gold and fruit gold grow with a power of m_CheckpointGoldUp plus
 * StartUI.m_Gold1Level.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUI : MonoBehaviour {

    private enum ButtonList
    {
        /// <summary>
        /// 暂停
        /// </summary>
        Suspend,
        /// <summary>
        /// 复活按钮
        /// </summary>
        ResurrectionBut,
        /// <summary>
        /// 退出游戏
        /// </summary>
        ReturnLobbyBtn,
        /// <summary>
        /// 继续游戏
        /// </summary>
        KeepPlayingBtn,
        Max,
    }
    /// <summary>
    /// Awake and OnClick treat each element's position as its ButtonList value.
    /// </summary>
    [SerializeField]
    private Button[] m_buttonList = new Button[(int)ButtonList.Max];

    [SerializeField]
    private Text m_weaponClass;
    [SerializeField]
    private Text m_calorificValue;
    [SerializeField]
    private GameObject m_bloodvolumeUI;

    [SerializeField]
    private GameObject m_countDown;
    [SerializeField]
    private Text m_Level;
    [SerializeField]
    private Text m_LevelNew;
    [SerializeField]
    private Text m_goid;

    [SerializeField]
    private Image m_gateProgress;

    /// <summary>
    /// GameStart shows exactly one of these two: the score object in endless mode and the level
    /// object otherwise.
    /// </summary>
    [SerializeField]
    public GameObject m_levelObj;
    [SerializeField]
    public GameObject m_jifenObj;

    /// <summary>
    /// 复活弹窗
    /// </summary>
    [SerializeField]
    private GameObject m_resurrectionObj;
    [SerializeField]
    private GameObject m_suspendObj;

    [SerializeField]
    private Text m_djsText;

    [SerializeField]
    private GameObject m_jinbao;

    [SerializeField]
    private GameObject m_diaoxue;

    [SerializeField]
    private GameObject m_AmmunitionLoading;

    [SerializeField]
    private GameObject m_AttributePromotion;

    /// <summary>
    /// BOSS血条
    /// </summary>
    [SerializeField]
    private BloodVolumeUI m_bossBloodVolumeUI;

    /// <summary>
    /// BOSS预告
    /// </summary>
    [SerializeField]
    private GameObject m_BossYuGao;

    /// <summary>
    /// Update shows one of these three images, chosen by how much heat headroom is left.
    /// </summary>
    [SerializeField]
    private Image[] m_thermalProgress = new Image[3];

    /// <summary>
    /// Per-run gold and score, which GameStart resets to 0.
    /// </summary>
    public long m_fruitGoldCoin = 0;
    public long m_fruitJifen = 0;

    /// <summary>
    /// Seconds of revive countdown, where 0 means no countdown is running. OpenCountDown sets 5 and
    /// the revive button sets 500.
    /// </summary>
    private int m_countDownTime = 0;

    /// <summary>
    /// 实例
    /// </summary>
    public static MainUI Instance;
    /// <summary>
    /// 体力减少时间判断
    /// </summary>
    private float time;
    /// <summary>
    /// 连杀
    /// </summary>
    [SerializeField]
    private GameObject m_SerialKillingObj;
    [SerializeField]
    private Text m_jifenText;
    [SerializeField]
    private Text m_SerialKilling;
    /// <summary>
    /// 连杀
    /// </summary>
    [SerializeField]
    GameObject[] m_SerialKillingList = new GameObject[8];
    /// <summary>
    /// 连杀金币
    /// </summary>
    private long m_lianshaJinbi;
    /// <summary>
    /// 连杀时间
    /// </summary>
    private float m_lianshaTime = 0;

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        Instance = this;

        //添加监听事件
        for (int i = 0; i < m_buttonList.Length; i++)
        {
            int num = i;
            m_buttonList[
                    i].onClick.AddListener(() =>   {
                        OnClick(num);
                    }
                   );
        }

    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        // Clamps the shared heat value itself, not only the text shown.
        if(Console.Instance.m_calorificValue < 0)
        {
            Console.Instance.m_calorificValue = 0;
        }

        m_calorificValue.text = Console.Instance.m_calorificValue.ToString("0.");

        // The gauge uses the remaining fraction 1 − heat/100. For example, heat 30 gives 0.7 and
        // image 0, heat 60 gives 0.4 and image 1, and heat 80 gives 0.2 and image 2.
        float num = 1 - Console.Instance.m_calorificValue / 100;
        for (int i = 0; i < m_thermalProgress.Length; i++)
        {
            m_thermalProgress[i].gameObject.SetActive(false);
        }

        if (num > 0.5f)
        {
            m_thermalProgress[0].gameObject.SetActive(true);
            m_thermalProgress[0].fillAmount = 1 - Console.Instance.m_calorificValue / 100;
        }
        else if (num > 0.25f)
        {
            m_thermalProgress[1].gameObject.SetActive(true);
            m_thermalProgress[1].fillAmount = 1 - Console.Instance.m_calorificValue / 100;
        }
        else
        {
            m_thermalProgress[2].gameObject.SetActive(true);
            m_thermalProgress[2].fillAmount = 1 - Console.Instance.m_calorificValue / 100;
        }


        //免费复活
        if(m_countDownTime > 0)
        {
            // Unscaled time keeps counting while timeScale is 0. For example, 2.4 s after opening
            // the label shows 5 − 2 = 3.
            m_djsText.text = ((m_countDownTime - (int)(Time.unscaledTime - time))).ToString();
        }
        //免费复活倒计时
        if (m_countDownTime > 0 && m_countDownTime - (Time.unscaledTime - time) < 0)
        {
            m_countDownTime = 0;
            Time.timeScale = 1;
            Console.Instance.GameOver();
            m_resurrectionObj.SetActive(false);

            if (UIManager.m_isGame)
            {
                UIManager.Instance.ManagementInterface(UI.SettlementUI, true);
                if(Console.m_isEndlessMode)
                {
                    UIManager.Instance.m_SettlementUI.Open(2,m_fruitJifen);
                }
                else
                {
                    UIManager.Instance.m_SettlementUI.Open(1);
                }
            }
        }

        // Pays out only the last streak value, once no new streak has restarted the timer within
        // m_serialKillingInterval.
        if (m_lianshaTime != 0 && Time.time - m_lianshaTime > Console.Instance.m_serialKillingInterval)
        {
            m_lianshaTime = 0;
            Debug.Log("连杀金币" + m_lianshaJinbi);
            m_fruitGoldCoin += m_lianshaJinbi;
            m_goid.text = UIManager.UnitConversion(m_fruitGoldCoin);
            if(UIManager.Instance.m_SettlementUI)
            {
                UIManager.Instance.m_SettlementUI.SetGoid();
            }
        }
    }

    public void JinBao()
    {
        // Invoke finds the method by its name string and uses scaled time, so renaming JinBaoNew
        // breaks it without a compile error.
        Invoke("JinBaoNew", 3);
    }

    public void JinBaoNew()
    {
        // Turning the object off and on again restarts whatever runs on enable, even if it was
        // already showing.
        m_jinbao.SetActive(false);
        m_jinbao.SetActive(true);
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="isEndlessMode"></param>
    public void GameStart(bool isEndlessMode)
    {
        m_fruitJifen = 0;
        m_fruitGoldCoin = 0;
        m_diaoxue.SetActive(false);
        m_AmmunitionLoading.SetActive(false);
        m_AttributePromotion.SetActive(false);
        m_BossYuGao.SetActive(false);
        m_SerialKillingObj.SetActive(false);
        m_jinbao.SetActive(false);

        // The HUD chooses its layout from the parameter.
        if (isEndlessMode)
        {
            m_jifenObj.SetActive(true);
            m_levelObj.SetActive(false);
        }
        else
        {
            m_jifenObj.SetActive(false);
            m_levelObj.SetActive(true);
        }

        UIManager.m_isGame = true;
        UIManager.Instance.ManagementInterface(UI.CurrencyUI, false);
        m_goid.text = "0";
        m_countDown.SetActive(false);
        m_countDown.SetActive(true);
        m_countDownTime = 0;
        m_resurrectionObj.SetActive(false);
        m_suspendObj.SetActive(false);
        Time.timeScale = 1;
        m_bossBloodVolumeUI.gameObject.SetActive(false);
        m_jifenText.text = "0";
        Console.Instance.GameStart(isEndlessMode);

        //设置关卡
        if (!Console.m_isEndlessMode)
        {
            SetLevel(Console.m_Level, true);
        }
    }

    /// <summary>
    /// 设置关卡数
    /// </summary>
    public void SetLevel(int level,bool isboss = false)
    {
        // The first slot shows level+1 and the second shows level+2. With isboss set, a number
        // that is a multiple of 5 becomes a boss icon. For example, level 3 shows "4" and then a
        // boss icon for 5.
        if ((level + 1) % 5 == 0 & isboss)
        {
            m_bossIcon[0].SetActive(true);
            m_Level.text = "";
        }
        else
        {
            m_bossIcon[0].SetActive(false);
            m_Level.text = (level + 1).ToString();
        }


        if ((level + 2) % 5 == 0 & isboss)
        {
            m_bossIcon[1].SetActive(true);
            m_LevelNew.text = "";
        }
        else
        {
            m_bossIcon[1].SetActive(false);
            m_LevelNew.text = (level + 2).ToString();
        }
    }


    /// <summary>
    /// 倒计时
    /// </summary>
    public void OpenCountDown()
    {
        // Does nothing while the popup is already open, so repeated calls do not restart the
        // 5-second countdown. The game is paused while it runs.
        if (!m_resurrectionObj.activeSelf)
        {
            Time.timeScale = 0;
            m_resurrectionObj.SetActive(true);
            time = Time.unscaledTime;
            m_countDownTime = 5;
        }
    }

    /// <summary>
    /// 设置Boss预告
    /// </summary>
    public void SetBossYuGao()
    {
        m_BossYuGao.SetActive(false);
        m_BossYuGao.SetActive(true);
    }

    /// <summary>
    /// 设置弹药装填
    /// </summary>
    public void SetAmmunitionLoading()
    {
        m_AmmunitionLoading.SetActive(false);
        m_AmmunitionLoading.SetActive(true);

    }

    [SerializeField]
    private GameObject[] m_AttributePromotionObj = new GameObject[4];

    public void SetAttributePromotion(int num)
    {
        // An index past the array is ignored. Otherwise exactly one promotion object is shown.
        if(num >= m_AttributePromotionObj.Length)
        {
            return;
        }
        for (int i = 0; i < m_AttributePromotionObj.Length; i++)
        {
            m_AttributePromotionObj[i].SetActive(false);
        }

        m_AttributePromotionObj[num].SetActive(true);

        m_AttributePromotion.SetActive(false);
        m_AttributePromotion.SetActive(true);
    }

    /// <summary>
    /// 关卡数刷新
    /// </summary>
    /// <param name="num"></param>
    public void SetGateProgress(float num)
    {
        m_gateProgress.fillAmount = num;
    }

    /// <summary>
    /// 设置血量
    /// </summary>
    /// <param name="isQuxue"></param>
    public void SetMinHP(bool isQuxue = false)
    {
        for (int i = 0; i < m_maiHP.Length; i++)
        {
            // Shows the first Console.m_maiHP life icons. For example, 3 lives show icons 0 to 2
            // and hide the rest.
            if(i < Console.Instance.m_maiHP)
            {
                m_maiHP[i].SetActive(true);
            }
            else
            {
                m_maiHP[i].SetActive(false);
            }
        }

        if(isQuxue)
        {
            m_diaoxue.SetActive(false);
            m_diaoxue.SetActive(true);
        }
    }

    /// <summary>
    /// 生命
    /// </summary>
    [SerializeField]
    private GameObject[] m_maiHP = new GameObject[5];
    [SerializeField]
    public Image[] m_buffImage = new Image[3];


    /// <summary>
    /// 点击按钮
    /// </summary>
    /// <param name="value"></param>
    private void OnClick(int value)
    {
        switch (value)
        {
            //暂停
            case (int)ButtonList.Suspend:
                {
                    Time.timeScale = 0;
                    m_suspendObj.SetActive(true);
                    break;
                }
            //复活
            case (int)ButtonList.ResurrectionBut:
                {
                    // Makes the countdown long enough that it does not expire while the ad runs.
                    // Update still measures from the original start time.
                    m_countDownTime = 500;
                    UIManager.Instance.AdFunctionScripNet(4);
                    break;
                }
            //退出游戏
            case (int)ButtonList.ReturnLobbyBtn:
                {
                    Time.timeScale = 1;
                    UIManager.m_isGame = false;
                    Console.Instance.GameOver();
                    m_suspendObj.SetActive(false);
                    UIManager.Instance.ManagementInterface(UI.StartUI, true);
                    break;
                }
            //继续游戏
            case (int)ButtonList.KeepPlayingBtn:
                {
                    Time.timeScale = 1;
                    m_suspendObj.SetActive(false);
                    break;
                }
            default: { break; }
        }
    }

    /// <summary>
    /// Revives the player: time resumes, the countdown stops, lives refill to the maximum, heat
    /// goes to 0, and Console's wave and pass state are then updated.
    /// </summary>
    public void AdvertisingClosed4()
    {
        //既然关闭了，通用项目就要加1
        UIManager.m_AdvertisementNum += 1;

        Time.timeScale = 1;
        m_countDownTime = 0;
        m_resurrectionObj.SetActive(false);
        Console.Instance.SetMinHP(Console.Instance.m_maiHPMax);
        Console.Instance.m_calorificValue = 0;
        m_AmmunitionLoading.SetActive(false);
        Console.Instance.SteTimeNumwave();
        Console.Instance.PassOrNot(false,true);
    }

    /// <summary>
    /// 添加血量条
    /// </summary>
    public void AddBloodvolumeUI(Target data)
    {
        Vector2 pos = new Vector2(Random.Range(-6f, 6f), Random.Range(-3f, 3f));

        // Clones the template bar under the same parent and scale, then links both ways: the bar's
        // m_data points to the target and the target's m_bloodVolume points to the bar.
        GameObject obj = Instantiate(m_bloodvolumeUI);
        obj.transform.parent = m_bloodvolumeUI.transform.parent;
        obj.transform.localScale = m_bloodvolumeUI.transform.localScale;
        obj.SetActive(true);
        obj.GetComponent<BloodVolumeUI>().m_data = data.gameObject;
        data.m_bloodVolume = obj.GetComponent<BloodVolumeUI>();
    }

    /// <summary>
    /// 添加BOOS血量条
    /// </summary>
    public void AddBossBloodvolumeUI(Boss data)
    {
        // A single boss bar is reused. Initial is called only after the link is made.
        m_bossBloodVolumeUI.gameObject.SetActive(true);

        m_bossBloodVolumeUI.m_data = data.gameObject;
        data.m_bloodVolume = m_bossBloodVolumeUI;
        data.Initial();
    }

    public void AddBloodvolumeUI(Buff data)
    {
        Vector2 pos = new Vector2(Random.Range(-6f, 6f), Random.Range(-3f, 3f));

        GameObject obj = Instantiate(m_bloodvolumeUI);
        obj.transform.parent = m_bloodvolumeUI.transform.parent;
        obj.transform.localScale = m_bloodvolumeUI.transform.localScale;
        obj.SetActive(true);
        obj.GetComponent<BloodVolumeUI>().m_data = data.gameObject;
        data.m_bloodVolume = obj.GetComponent<BloodVolumeUI>();
    }

    /// <summary>
    /// 设置连杀
    /// </summary>
    /// <param name="num"></param>
    public void SetSerialKilling(int num)
    {
        // Streaks below 3 give nothing.
        if (num < 3)
        {
            return;
        }

        // The base is 6 × (num − 2). With an exponent of 0, num 3 gives 6 + 6 × 3 = 24 in normal
        // mode and 6 + (long)13.5 = 19 in endless mode.
        m_lianshaJinbi = 6 * (num - 2);
        if (Console.m_isEndlessMode)
        {
            m_lianshaJinbi += (long)(m_lianshaJinbi * 0.75f * (Mathf.Pow(1.038f, ((0.5f * (Console.Instance.m_CheckpointGoldUp + StartUI.m_Gold1Level))) )  + 2));
        }
        else
        {
            m_lianshaJinbi += (long)(m_lianshaJinbi * (Mathf.Pow(1.034f, ((0.5f * (Console.Instance.m_CheckpointGoldUp + StartUI.m_Gold1Level)))) + 2));

        }


        m_SerialKilling.text = string.Format("+{0}", UIManager.UnitConversion(m_lianshaJinbi));
        // Shifts the label left by its estimated width so that it stays aligned.
        m_SerialKilling.transform.localPosition = new Vector3(220 - GetFontlen(UIManager.UnitConversion(m_lianshaJinbi)), -91);
        m_lianshaTime = Time.time;
        UIManager.Instance.PlaySoundEffect("multiple_kill");

        for (int i = 0; i < m_SerialKillingList.Length; i++)
        {
            m_SerialKillingList[i].gameObject.SetActive(false);
        }
        // Banners exist for streaks 3 to 10. Anything larger uses the last one, so index num−3
        // stays within 0..7.
        if (num > 10)
        {
            num = 10;
        }
        m_SerialKillingList[num - 3].gameObject.SetActive(true);
        m_SerialKillingObj.SetActive(false);
        m_SerialKillingObj.SetActive(true);
    }

    /// <summary>
    /// 获取字体长度
    /// </summary>
    public static int GetFontlen(string str)
    {
        // Estimates width per character: 5 for '.', 30 for K, M, B or T, 13 for '1' and 30 for
        // other digits. For example, "1.5K" is 13+5+30+30 = 78. Any other character makes
        // int.Parse throw.
        int num = 0;

        Font font = Font.CreateDynamicFontFromOSFont("Arial", 25);
        font.RequestCharactersInTexture(str);
        // The font is only asked for the glyphs, so it is destroyed at once instead of piling up.
        Destroy(font);
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == '.')
            {
                num += 5;
            }
            else if (str[i] == 'K' || str[i] == 'M' || str[i] == 'B' || str[i] == 'T')
            {
                num += 30;
            }
            else
            {
                if (int.Parse(str[i].ToString()) == 1)
                {
                    num += 13;
                }
                else
                {
                    num += 30;
                }
            }
        }

        return num;
    }

    [SerializeField]
    private UICurrencyCollect[] m_UICurrencyCollect = new UICurrencyCollect[3];
    [SerializeField]
    private GameObject[] m_bossIcon = new GameObject[2];

    private int m_num = 0;
    public void BoombToCollectCurrency(Vector3 pos, int num = 0)
    {
        // Plays only while the parent of m_buffImage[1] is active, cycling through all the collect
        // effects.
        if (m_buffImage[1].transform.parent.gameObject.activeSelf)
        {
            if (m_num >= m_UICurrencyCollect.Length)
            {
                m_num = 0;
            }
            m_UICurrencyCollect[m_num].BoombToCollectCurrency(10, pos, num);
            m_num++;
        }
    }

    public void AddFruitGoldCoin(int num)
    {
        if (Console.m_isEndlessMode)
        {
            // Scores gold the same way as streaks. With an exponent of 0, num 10 gives 30 in
            // normal mode and (long)22.5 = 22 in endless mode. The score adds the raw num.
            m_fruitGoldCoin += (long)(num * 0.75f * (Mathf.Pow(1.038f, (0.5f * (Console.Instance.m_CheckpointGoldUp + StartUI.m_Gold1Level))) + 2));
        }
        else
        {
            m_fruitGoldCoin += (long)(num * (Mathf.Pow(1.034f, (0.5f * (Console.Instance.m_CheckpointGoldUp + StartUI.m_Gold1Level))) + 2));
        }

        m_fruitJifen += num;
        m_goid.text = UIManager.UnitConversion(m_fruitGoldCoin);

        if (Console.m_isEndlessMode)
        {
            m_jifenText.text = m_fruitJifen.ToString();
            // Only endless mode shows the score and raises StartUI.m_IntegralMax.
            if (m_fruitJifen > StartUI.m_IntegralMax)
            {
                StartUI.m_IntegralMax = m_fruitJifen;
            }
        }
    }
}
