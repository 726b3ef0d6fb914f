/*
 * Fills the end-of-level result panel for a win (0), a loss (1) or a record run (2), showing the
 * coin reward, its tripled value and the next two level numbers, with boss icons on multiples of
 * five. Open must run before either button is used, since it sets m_goid and m_goidNew, which the
 * claim paths pay out. On a win it advances Console.m_Level after the labels are drawn. Claiming
 * directly pays m_goid, while AdvertisingClosed1 pays the tripled amount. Both of these restore
 * the original weapon once the failure count has passed 100.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// SettlementUI 玩家赢得比赛之后的结算UI，和输了比赛之后的结算UI
/// </summary>
public class SettlementUI : MonoBehaviour {
    [SerializeField] Button[] m_buttonList = new Button[(int)ButtonList.Max];//看视频翻3倍和领取金币按钮
    [SerializeField] Text[] m_textList = new Text[4];//看视频翻3倍金币数和领取金币数量文本
    [SerializeField] GameObject[] m_iconList = new GameObject[3];//奖杯图标
    [SerializeField] GameObject[] m_bossIcon = new GameObject[2];//boss图标
    [SerializeField] GameObject[] m_chayiobj = new GameObject[2];//胜利和失败奖杯底盘
    [SerializeField] Text[] m_jifText = new Text[2];//当前记录和最高记录
    [SerializeField] Animator m_animation;//面板动画
    [SerializeField] GameObject m_jilu;//新纪录
    long m_goid;
    long m_goidNew;
    enum ButtonList
    {
        WatchVideosBut,
        ReceiveBut,
        Max,
    }
    //给按钮添加点击事件
    private void Awake()
    {
        for (int i = 0; i < m_buttonList.Length; i++)
        {
            // Copies the loop index so each listener captures its own button index rather than the
            // final value of i.
            int j = i;
            m_buttonList[i].onClick.AddListener(() => { OnClick(j); });
        }
    }
    //面板打开时，是否胜利(0胜利，1失败，2最好记录)，金币数量（最高记录）
    public void Open(int isSuccess = 0,long num = 0)
    {
        // Only a win plays the panel animation.
        if (isSuccess == 0)
        {
            m_animation.enabled = true;
        }
        else
        { 
            m_animation.enabled = false;
        }
        MainUI.Instance.m_levelObj.SetActive(false);
        UIManager.m_isGame = false;
        m_goid = 0;
        m_chayiobj[0].SetActive(false);
        m_chayiobj[1].SetActive(false);
        m_iconList[0].SetActive(false);
        m_iconList[1].SetActive(false);
        m_iconList[2].SetActive(false);
        if (isSuccess == 0)
        {
            m_chayiobj[0].SetActive(true);
            UIManager.Instance.m_CurrencyUI.AddSpiritd(1);
            m_iconList[0].SetActive(true);
            //计算金币奖励
            m_goid = MainUI.Instance.m_fruitGoldCoin;
            Invoke("YinXiao", 1.6f);
            // A win resets the failure counter unless it has already passed 100; a higher value is
            // kept so the claim handlers can swap the weapon back.
            if (StartUI.m_CumulativeFailure <= 100)
            {
                StartUI.m_CumulativeFailure = 0;//失败次数记录
            }
        }
        else if (isSuccess == 1)
        {
            m_chayiobj[0].SetActive(true);
            m_iconList[1].SetActive(true);
            //计算金币奖励
            m_goid = MainUI.Instance.m_fruitGoldCoin;
            // Losses count up only while the counter is at most 100, e.g. 100 becomes 101 and then
            // stays there, which triggers the weapon restore on claim.
            if (StartUI.m_CumulativeFailure <= 100)
            {
                StartUI.m_CumulativeFailure++;//失败次数记录
            }
        }
        else
        {
            m_chayiobj[1].SetActive(true);
            m_iconList[2].SetActive(true);
            m_jifText[0].text = num.ToString();//当前记录
            m_jifText[1].text = string.Format("最高纪录:{0}",StartUI.m_IntegralMax);//最高记录
            //计算金币奖励
            m_goid = MainUI.Instance.m_fruitGoldCoin;
            // A score equal to the stored maximum still shows the new-record marker.
            if (num >= StartUI.m_IntegralMax)
            {
                m_jilu.SetActive(true);
            }
            else
            {
                m_jilu.SetActive(false);
            }
        }
        //等级文字显示
        if ((Console.m_Level + 1) % 5 == 0)
        {
            m_bossIcon[0].SetActive(true);
            m_textList[0].text = "";
        }
        else
        {
            m_bossIcon[0].SetActive(false);
            m_textList[0].text = (Console.m_Level + 1).ToString();
        }
        if ((Console.m_Level + 2) % 5 == 0)
        {
            m_bossIcon[1].SetActive(true);
            m_textList[1].text = "";
        }
        else
        {
            m_bossIcon[1].SetActive(false);
            m_textList[1].text = (Console.m_Level + 2).ToString(); ;
        }
       
        m_textList[2].text = UIManager.UnitConversion(m_goid);//等量金币
        // The video reward is three times the base, e.g. 1200 coins shows 3600.
        m_goidNew = m_goid * 3;
        m_textList[3].text = UIManager.UnitConversion(m_goidNew);//翻3倍金币
        if (isSuccess == 0)
        {
            // Advancing the level last keeps the labels above on the pre-win numbers.
            Console.m_Level++;
            StartUI.m_passTheEheckpoint = Console.m_Level;
        }
    }
    //刷新金币数
    public void SetGoid()
    {
        // Recomputes both amounts from the current fruit coin total so the labels and later
        // payouts use the new value.
        m_goid = MainUI.Instance.m_fruitGoldCoin;
        m_textList[2].text = UIManager.UnitConversion(m_goid);//等量金币
        m_goidNew = m_goid * 3;
        m_textList[3].text = UIManager.UnitConversion(m_goidNew);//翻3倍金币
    }
    void YinXiao()
    {
        //SettlementUI 胜利音效
        UIManager.Instance.PlaySoundEffect("Win", 0, true);
    }
    void OnClick(int value)
    {
        // Either button closes the panel and reopens the start UI before handling its reward.
        gameObject.SetActive(false);
        UIManager.Instance.ManagementInterface(UI.StartUI, true);
        switch ((ButtonList)value)
        {
            case ButtonList.WatchVideosBut://看视频翻3倍，看视频
                // The tripled coins are paid by AdvertisingClosed1 rather than here.
                UIManager.Instance.AdFunctionScripNet(1);
                break;
            case ButtonList.ReceiveBut://领取金币
                if (StartUI.m_CumulativeFailure > 100)
                {
                    UIManager.m_CurrentWeapons = StartUI.m_OriginalWeapon;
                    Console.Instance.SwitchWeapons(UIManager.m_CurrentWeapons);
                    StartUI.m_CumulativeFailure = 0;
                }
                UIManager.Instance.m_CurrencyUI.AddGold(m_goid);
                UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(m_buttonList[1].transform.position, 0);
                break;
            
        }
    }
    //翻3倍广告
    public void AdvertisingClosed1()
    {
        if (StartUI.m_CumulativeFailure > 100)
        {
            UIManager.m_CurrentWeapons = StartUI.m_OriginalWeapon;
            Console.Instance.SwitchWeapons(UIManager.m_CurrentWeapons);
            StartUI.m_CumulativeFailure = 0;
        }
        // Increments the ad counter, then pays m_goidNew, the tripled amount from the last Open or
        // SetGoid.
        UIManager.m_AdvertisementNum += 1;
        UIManager.Instance.m_CurrencyUI.AddGold(m_goidNew);
        UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(m_buttonList[0].transform.position, 0);
    }
}
