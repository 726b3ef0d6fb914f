/*
 * Keeps the player's gold, stamina and diamond balances in PlayerPrefs, shows them on labels, and
 * runs a panel that swaps diamonds for gold or stamina. Awake fills the labels and wires each
 * button to OnClick with its index, and OnClick dispatches on ButtonList. The Add methods check
 * the balance and write it back through the property setters. For gains they start Donghua, which
 * counts the label up and then shows the stored balance. In the exchange panel, Reduce and Plus
 * step m_ExchangeDiamonds, SetExchange turns that amount into m_ExchangeDiamondsNew, and Exchange
 * spends the one and grants the other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyUI : MonoBehaviour {

    //点击按钮
    private enum ButtonList
    {
        /// <summary>
        /// 兑换界面金币
        /// </summary>
        Gold,

        /// <summary>
        /// 兑换界面体力
        /// </summary>
        Spiritd,
        /// <summary>
        /// 兑换界面钻石
        /// </summary>
        Diamonds,
        /// <summary>
        /// 兑换界面减少类型
        /// </summary>
        Reduce,
        /// <summary>
        /// 兑换界面增加类型
        /// </summary>
        Plus,
        /// <summary>
        /// 兑换界面
        /// </summary>
        Exchange,

        /// <summary>
        /// 兑换界面关闭按钮
        /// </summary>
        ColorBut,

        /// <summary>
        /// 增加体力
        /// </summary>
        PhysicalStrengthUpBut1,
        /// <summary>
        /// 增加体力
        /// </summary>
        PhysicalStrengthUpBut2,
        /// <summary>
        /// 增加体力关闭增加体力
        /// </summary>
        PhysicalStrengthUpCole,

        /// <summary>
        /// 获得钻石
        /// </summary>
        AddDiamondsBut,
        /// <summary>
        /// 关闭获得钻石
        /// </summary>
        AddDiamondsCole,

        /// <summary>
        /// 最大值
        /// </summary>
        Max,
    }
    /// <summary>
    /// Awake registers a listener on every element, and OnClick treats the element's position as
    /// its ButtonList value, so the serialized order must follow the enum. OnClick also uses index
    /// 5 (Exchange) and index 10 (AddDiamondsBut) directly.
    /// </summary>
    [SerializeField]
    private Button[] m_buttonList = new Button[(int)ButtonList.Max];


    [SerializeField]
    private Text m_GoldText;
    [SerializeField]
    private Text m_SpiritdText;
    [SerializeField]
    private Text m_DiamondsText;
    [SerializeField]
    private GameObject m_Exchange;
    /// <summary>
    /// Element 0 is shown in gold mode and element 1 in stamina mode, as SetExchange switches them.
    /// </summary>
    [SerializeField]
    private GameObject[] m_objList = new GameObject[2];
    /// <summary>
    /// Element 0 shows the diamonds to be spent and element 1 shows the gold or stamina they buy.
    /// </summary>
    [SerializeField]
    private Text[] m_textList = new Text[2];
    [SerializeField]
    private Text m_daojishi;

    [SerializeField]
    private Text m_biaotiText;
    /// <summary>
    /// The Gold button shows image 0 and hides image 1.
    /// </summary>
    [SerializeField]
    private GameObject[] m_biaotiImage = new GameObject[2];

    [SerializeField]
    private GameObject m_PhysicalStrengthUpObj;
    [SerializeField]
    private Text m_PhysicalStrengthUpText;

    [SerializeField]
    private GameObject m_addDiamondsObj;

    /// <summary>
    /// BoombToCollectCurrency uses these two effects in turn.
    /// </summary>
    [SerializeField]
    private UICurrencyCollect[] m_UICurrencyCollect = new UICurrencyCollect[2];


    //兑换金币所需钻石数量
    private int m_ExchangeGold = 1;

    //兑换体力所需钻石数量
    private int m_ExchangeSpiritd = 1;

    //兑换金币为true，兑换体力为false
    private bool m_ExchangeNun = true;

    //兑换钻石数量
    private int m_ExchangeDiamonds = 0;

    /// <summary>
    /// Gold or stamina that the current m_ExchangeDiamonds buys. SetExchange writes it and the
    /// Exchange case grants it.
    /// </summary>
    private long m_ExchangeDiamondsNew = 0;


    /// <summary>
    /// 金币数量
    /// </summary>
    private long m_Gold
    {
        // Gold is stored as a string so that it can hold a long. A missing key reads as empty and
        // gives 0, and a stored negative value reads as 0. Text that is not a number makes
        // long.Parse throw.
        get{
            string jinbi = PlayerPrefs.GetString("m_Gold");
            long num;
            if (jinbi == "" ) { num = 0; }
            else { num = long.Parse(jinbi); }
            if (num <= 0) { num = 0; }
            return num;
        }
        set{   PlayerPrefs.SetString("m_Gold", value.ToString());   }
    }

    /// <summary>
    /// 金币加减
    /// </summary>
    public bool AddGold(long num)
    {
        // A negative num is a cost. For example, with 50 gold and num -80 the sum is -30, so the
        // call plays a sound, shows a tip and changes nothing.
        if (m_Gold + num < 0)
        {
            UIManager.Instance.PlaySoundEffect("hp_hurt");
            TipsUI.Instance.Open("金币不足！");
            return false;
        }

        // The coroutine is started before the balance is written, so it gets the old value as its
        // starting point. A gain updates the label only through the animation, while a loss sets
        // the label at once. With num 0 the label is left as it is.
        if (num > 0)
        {
            StartCoroutine(Donghua(0,m_GoldText, m_Gold, num));
        }
        m_Gold += num;
        
        if(num <0)
        {
            m_GoldText.text = UIManager.UnitConversion(m_Gold);
        }
        return true;
    }


    private int m_Spiritd
    {
        get{
            // On the first read ever, while the m_IsSpiritd flag is still 0, this seeds 5 stamina
            // and sets the flag so that later reads use the stored value.
            if(PlayerPrefs.GetInt("m_IsSpiritd") == 0)
            {
                PlayerPrefs.SetInt("m_Spiritd", 5);
                PlayerPrefs.SetInt("m_IsSpiritd", 1);
                return 5;
            }

            int spiritd = PlayerPrefs.GetInt("m_Spiritd");

            if (spiritd <= 0) { spiritd = 0; }
            return spiritd;
        }
        set{   PlayerPrefs.SetInt("m_Spiritd", value);   }
    }

    /// <summary>
    /// Checks only the lower bound, so a gain can push stamina past 5. The label then shows, for
    /// example, "6/5".
    /// </summary>
    public bool AddSpiritd(int num)
    {
        if (m_Spiritd + num < 0)
        {
            UIManager.Instance.PlaySoundEffect("hp_hurt");
            return false;
        }

        m_Spiritd += num;
        m_SpiritdText.text = string.Format("{0}/5",m_Spiritd);
        return true;
    }

    /// <summary>
    /// Refuses, silently, any result outside 0..5. For example, 4 + 2 returns false and stores
    /// nothing.
    /// </summary>
    public bool AddSpiritdNew(int num)
    {
        if (m_Spiritd + num < 0)
        {
            return false;
        }

        if (m_Spiritd + num > 5)
        {
            return false;
        }

        m_Spiritd += num;
        m_SpiritdText.text = string.Format("{0}/5", m_Spiritd);
        return true;
    }

    /// <summary>
    /// Returns true while there is still room below the limit of 5.
    /// </summary>
    public bool GetSpiritd()
    {
        if (m_Spiritd >= 5)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 钻石数量
    /// </summary>
    private int m_Diamonds
    {
        // Missing or negative stored diamonds read as 0.
        get{
            int num = PlayerPrefs.GetInt("m_Diamonds");
            if (num <= 0) { num = 0; }
            return num;
        }
        set{   PlayerPrefs.SetInt("m_Diamonds", value);   }
    }

    /// <summary>
    /// Works like AddGold but on diamonds, and passes 1 to Donghua so that it shows diamonds at the
    /// end.
    /// </summary>
    public bool AddDiamonds(int num)
    {
        if (m_Diamonds + num < 0)
        {
            UIManager.Instance.PlaySoundEffect("hp_hurt");
            TipsUI.Instance.Open("钻石不足！");
            return false;
        }
        if (num > 0)
        {
            StartCoroutine(Donghua(1,m_DiamondsText, m_Diamonds, num));
        }

        m_Diamonds += num;

        if(num < 0)
        {
            m_DiamondsText.text = UIManager.UnitConversion(m_Diamonds);
        }
        return true;
    }

    /// <summary>
    /// leix 0 means gold and any other value means diamonds. num1 is the old balance and num2 the
    /// gain. After 1.2 s the label counts up by num2/20+1 at most 20 times. For example, 100 + 50
    /// steps by 3 and shows 103 … 148, then stops when it reaches 151 ≥ 150.
    /// </summary>
    IEnumerator Donghua(int leix,Text text, long num1, long num2)
    {
        yield return new WaitForSeconds(1.2f);
        long num =  num2 / 20 + 1;
        long num3 = num1 + num2;

        for (int i = 0; i < 20; i++)
        {
            num1 +=  num;
            if (num1 >= num3) { break; }
            text.text = UIManager.UnitConversion(num1);
            yield return new WaitForSeconds(0.02f);
        }
        // The label ends on the stored balance rather than on num3, so any change made during the
        // animation is shown too.
        if(leix == 0){text.text = UIManager.UnitConversion(m_Gold);}
        else{text.text = UIManager.UnitConversion(m_Diamonds);}
    }

    /// <summary>
    /// Awake moves these three objects 60 units down when UIManager.IsLiuHai() is true.
    /// </summary>
    [SerializeField]
    private GameObject[] m_obj = new GameObject[3];

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        if (UIManager.IsLiuHai())
        {
            m_obj[0].transform.localPosition += new Vector3(0, -60, 0);
            m_obj[1].transform.localPosition += new Vector3(0, -60, 0);
            m_obj[2].transform.localPosition += new Vector3(0, -60, 0);
        }
    
        m_GoldText.text = UIManager.UnitConversion(m_Gold);
        // Reading m_Spiritd here also seeds the first-run stamina.
        m_SpiritdText.text = string.Format("{0}/5",m_Spiritd);
        m_DiamondsText.text = UIManager.UnitConversion(m_Diamonds);

        //添加监听事件
        for (int i = 0; i < m_buttonList.Length; i++)
        {
            // C# shares one for-loop variable across iterations, so the copy gives each listener
            // its own index.
            int num = i;
            m_buttonList[i].onClick.AddListener(() =>   {    OnClick(num);   });
        }
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    /// <param name="value"></param>
    private void OnClick(int value)
    {
        switch (value)
        {
            //兑换界面金币
            case (int)ButtonList.Gold:
                {
                    m_biaotiImage[0].SetActive(true);
                    m_biaotiImage[1].SetActive(false);
                    m_biaotiText.text = "兑换金币";
                    m_ExchangeNun = true;
                    //打开窗口
                    m_Exchange.SetActive(true);

                    // The panel opens with one unit's worth of diamonds selected, or with 0 if the
                    // player cannot afford even that.
                    m_ExchangeDiamonds = m_ExchangeGold;
                    if(m_ExchangeGold > m_Diamonds)
                    {
                        m_ExchangeDiamonds = 0;
                    }
                    SetExchange();

                    //点击音效
                    UIManager.Instance.PlaySoundEffect("ui_click");
                    break;
                }
          
            //增加体力
            case (int)ButtonList.Spiritd:
                {
                    PhysicalStrengthUp(false);
                    //点击音效
                    UIManager.Instance.PlaySoundEffect("ui_click");
                    break;
                }

            //兑换界面钻石
            case (int)ButtonList.Diamonds:
                {
                    m_addDiamondsObj.SetActive(true);
                    break;
                }

            //兑换界面减少类型
            case (int)ButtonList.Reduce:
                {
                    // The step size depends on the mode, and the amount is lowered only when it
                    // would not go below zero.
                    if (m_ExchangeNun)
                    {
                        if (m_ExchangeDiamonds >= m_ExchangeGold)
                        {
                            m_ExchangeDiamonds -= m_ExchangeGold;
                        }
                    }
                    else
                    {
                        if (m_ExchangeDiamonds >= m_ExchangeSpiritd)
                        {
                            m_ExchangeDiamonds -= m_ExchangeSpiritd;
                        }
                    }
                    SetExchange();
                    break;
                }
            //兑换界面增加类型
            case (int)ButtonList.Plus:
                {
                    if (m_ExchangeNun)
                    {
                        if (m_ExchangeDiamonds + m_ExchangeGold <= m_Diamonds)
                        {
                            m_ExchangeDiamonds += m_ExchangeGold;
                        }
                    }
                    else
                    {
                        // In stamina mode the amount must also keep stamina at 5 or below. For
                        // example, with 3 stamina and a step of 1, an amount of 1 gives 1+3+1 = 5,
                        // so it rises to 2. The next press gives 6 and is refused.
                        if (m_ExchangeDiamonds + m_ExchangeSpiritd <= m_Diamonds &&
                            1 + m_Spiritd + m_ExchangeDiamonds / m_ExchangeSpiritd <= 5)
                        {
                            m_ExchangeDiamonds += m_ExchangeSpiritd;
                        }
                    }
                    SetExchange();
                    break;
                }
            //兑换
            case (int)ButtonList.Exchange:
                {
                    // The grant uses the value SetExchange last computed, so SetExchange must
                    // follow every change to m_ExchangeDiamonds. Nothing is granted when the
                    // diamonds are refused.
                    if (!AddDiamonds(-m_ExchangeDiamonds))
                    {
                        break;
                    }

                    if (m_ExchangeNun)
                    {
                        AddGold(m_ExchangeDiamondsNew);
                    }
                    else
                    {
                        // The stamina grant is cast to int, and AddSpiritd does not cap it at 5.
                        AddSpiritd((int)m_ExchangeDiamondsNew);
                    }
                    m_Exchange.SetActive(false);
                    UIManager.Instance.PlaySoundEffect("buy");
                    BoombToCollectCurrency(m_buttonList[5].transform.position);
                    break;
                }

            //关闭兑换窗口
            case (int)ButtonList.ColorBut:
                {
                    m_Exchange.SetActive(false);
                    break;
                }
            // 立刻补充
            case (int)ButtonList.PhysicalStrengthUpBut1:
                {
                    // Spends 1 diamond for 1 stamina. The panel closes whether or not the spend
                    // succeeded.
                    if (AddDiamonds(-1))
                    {
                        AddSpiritd(1);
                    }
                    m_PhysicalStrengthUpObj.SetActive(false);
                    break;
                }
            // 立刻补充
            case (int)ButtonList.PhysicalStrengthUpBut2:
                {
                    UIManager.Instance.AdFunctionScripNet(3);
                    break;
                }
            // 关闭增加体力
            case (int)ButtonList.PhysicalStrengthUpCole:
                {
                    m_PhysicalStrengthUpObj.SetActive(false);
                    break;
                }

            // 添加钻石
            case (int)ButtonList.AddDiamondsBut:
                {
                    UIManager.Instance.AdFunctionScripNet(5);
                    break;
                }
            // 关闭添加钻石
            case (int)ButtonList.AddDiamondsCole:
                {
                    m_addDiamondsObj.SetActive(false);
                    break;
                }
            default: { break; }
        }
    }

    public void AdvertisingClosed3()//增加体力的
    {
        // Adds 1 stamina through AddSpiritd, which has no upper cap.
        AddSpiritd(1);
        //既然关闭了，通用项目就要加1
        UIManager.m_AdvertisementNum += 1;
        m_PhysicalStrengthUpObj.SetActive(false);
    }

    public void AdvertisingClosed5()
    {
        AddDiamonds(2);
        //既然关闭了，通用项目就要加1
        UIManager.m_AdvertisementNum += 1;
        // Goes through UIManager's CurrencyUI reference instead of this, and starts the effect at
        // the AddDiamondsBut button with num 1.
        UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(m_buttonList[10].transform.position,1); 
        m_addDiamondsObj.SetActive(false);
    }

    public void SetDaoJiShi(int num)
    {
        if (m_Spiritd >= 5)
        {
            m_daojishi.gameObject.SetActive(false);
            return;
        }

        m_daojishi.gameObject.SetActive(true);
        // num is a count of seconds. For example, 125 shows "02:05". Minutes are not limited to
        // 59, so 3600 shows "60:00".
        m_daojishi.text = string.Format("{0}:{1}",(num/60).ToString().PadLeft(2, '0'), (num % 60).ToString().PadLeft(2, '0')); 
    }

    /// <summary>
    /// 体力增加
    /// </summary>
    public void PhysicalStrengthUp(bool isStar)
    {
        if(isStar)
        {
            m_PhysicalStrengthUpText.text = "体力不足!";
        }
        else
        {
            m_PhysicalStrengthUpText.text = "增加体力";
        }
        m_PhysicalStrengthUpObj.SetActive(true);
    }

    /// <summary>
    /// 货币收集
    /// </summary>
    private int m_num = 0;
    /// <summary>
    /// Alternates between the two effects (0, 1, 0, …) and passes 10 along with the position and
    /// num.
    /// </summary>
    public void BoombToCollectCurrency(Vector3 pos, int num = 0)
    {
        if (m_num >= 2)
        {
            m_num = 0;
        }
        m_UICurrencyCollect[m_num].BoombToCollectCurrency(10, pos, num);
        m_num++;
    }

    private void SetExchange()
    {
        m_textList[0].text = UIManager.UnitConversion(m_ExchangeDiamonds);

        if (m_ExchangeNun)
        {
            m_objList[0].SetActive(true);
            m_objList[1].SetActive(false);

            // Only whole units of m_ExchangeGold count, and each unit buys (long)(100 ×
            // 1.038^m_Gold1Level + 200) gold. At level 0 that is 300 per unit, so 3 diamonds give
            // 900.
            m_ExchangeDiamondsNew = (m_ExchangeDiamonds / m_ExchangeGold) * ((long)(100 * Mathf.Pow(1.038f, StartUI.m_Gold1Level) +200));

            m_textList[1].text = UIManager.UnitConversion(m_ExchangeDiamondsNew);
        }
        else
        {
            m_objList[0].SetActive(false);
            m_objList[1].SetActive(true);
            // Integer division drops any diamonds short of a full m_ExchangeSpiritd.
            m_ExchangeDiamondsNew = (m_ExchangeDiamonds / m_ExchangeSpiritd);

            m_textList[1].text = UIManager.UnitConversion(m_ExchangeDiamondsNew);
        }
    }
}
