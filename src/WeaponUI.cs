/*
 * Drives a weapon selection screen made of a horizontal strip of icons built from the static
 * weapon list, a 3D model preview, stat bars, and buy, upgrade and use buttons. Awake wires every
 * button to OnClick by its index and seeds the owned IDs with 101 plus each weapon whose
 * PlayerPrefs key "Weapon_{id}" is 1. OnEnable builds any missing icons and shows the equipped
 * weapon. SetWeaponData is the central refresh that every selection, purchase, upgrade and ad
 * callback ends in, and it can call itself once when an ad or level goal unlocks the weapon. Each
 * WeaponData.m_num must equal its index in m_weaponList, because icons and left/right navigation
 * are indexed by it.
 */
using Excel;
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WeaponUI : MonoBehaviour
{
    [SerializeField]
    private Transform m_weaponPa;
    [SerializeField]
    private GameObject m_weaponIconObj;
    [SerializeField]
    private Text m_name;
    [SerializeField]
    private Text[] m_textList = new Text[5];
    [SerializeField]
    private Image[] m_imageList = new Image[6];
    [SerializeField]
    private Text[] m_level = new Text[2];
    [SerializeField]
    private GameObject[] m_iconListl = new GameObject[2];
    [SerializeField]
    private Text[] m_textGoid = new Text[2];
    [SerializeField]
    private RectTransform m_rectTr;
    [SerializeField]
    private Button[] m_buttonList = new Button[(int)ButtonList.Max];
    [SerializeField]
    private GameObject m_upgrade;
    [SerializeField]
    private GameObject m_purchase;
    [SerializeField]
    private GameObject m_passiveUnlocking;
    [SerializeField]
    private Text m_weijiesuo;
    [SerializeField]
    private Text m_price;
    [SerializeField]
    private Text m_describe;
    [SerializeField]
    private Text m_combatEffectiveness;
    /// <summary>
    /// Preview model instance; it is destroyed and reloaded on each SetWeaponData call.
    /// </summary>
    private GameObject m_weaponObj;
    private WeaponData m_weapData;
    private Weapon m_weapon;
    /// <summary>
    /// Icon of the equipped weapon, so the Use button can refresh the old icon before switching to
    /// the new one.
    /// </summary>
    private WeaponIcon m_waponIcon;
    /// <summary>
    /// 相比较参考值
    /// </summary>
    public float[] m_ComparisonValue = new float[] { 6, 100, 10, 10 };
    /// <summary>
    /// 用户拥有的武器
    /// </summary>
    public List<int> m_weaponlistID = new List<int>();
    /// <summary>
    /// 武器所有信息
    /// </summary>
    public static List<WeaponData> m_weaponList = new List<WeaponData>();
    /// <summary>
    /// 武器列表
    /// </summary>
    private List<WeaponIcon> m_weaponIconList = new List<WeaponIcon>();
    /// <summary>
    /// Each value is an index into m_buttonList, so this order must match the array order set in
    /// the inspector.
    /// </summary>
    private enum ButtonList
    {
        //向左
        Left,
        //向右
        Right,
        //使用
        Use,
        //威力升级
        Upgrade1,
        //弹夹升级
        Upgrade2,
        //关闭
        Close,
        //购买
        Purchase,

        /// <summary>
        /// Requests ad number 9; AdvertisingClosed9 handles its completion.
        /// </summary>
        kanGuangGao,

        /// <summary>
        /// Sizes m_buttonList.
        /// </summary>
        Max,
    }

    void Awake()
    {
        //解决适配问题
        if (UIManager.IsLiuHai())
        {
            // Index 5 is Close; on notched screens it is moved 60 units down.
            m_buttonList[5].transform.localPosition += new Vector3(0, -60, 0);
        }

        //基本武器不做验证处理
        m_weaponlistID.Add(101);

        for (int i = 0; i < m_buttonList.Length; i++)
        {
            // A per-iteration copy, so each listener captures its own index instead of the final
            // loop value.
            int num = i;
            m_buttonList[i].onClick.AddListener(() => { OnClick(num); });
        }
        // Reads the static m_weaponList, which therefore must be filled before Awake, or only
        // weapon 101 counts as owned.
        SetmMaiWeaponlist();
    }

    void OnEnable()
    {
        AddItme();
        for (int i = 0; i < m_weaponList.Count; i++)
        {
            // Shows the equipped weapon and scrolls the strip to it.
            if (UIManager.m_CurrentWeapons == m_weaponList[i].m_id)
            {
                SetWeaponData(m_weaponList[i], true);
            }
        }
    }

    /// <summary>
    /// 更新武器属性
    /// </summary>
    public void SetWeaponData(WeaponData data, bool iszd = false)
    {
        m_weapData = data;
        if (iszd)
        {
            // Only selections that ask for it scroll the strip; upgrades and purchases keep the
            // current scroll.
            CalculationPosition(data.m_num);
        }
        // Highlights the icon with a matching ID and clears every other.
        for (int i = 0; i < m_weaponIconList.Count; i++)
        {
            if (m_weaponIconList[i].m_data.m_id == data.m_id)
            {
                m_weaponIconList[i].Select(true);
            }
            else
            {
                m_weaponIconList[i].Select(false);
            }
        }
        if (m_weaponObj != null)
        {
            GameObject.Destroy(m_weaponObj);
        }
        // Loads the prefab at "WeaponModel/{id}"; the result is used without a null check, so the
        // resource must exist.
        m_weaponObj = CommonMethods.ResourcesLoad(string.Format("WeaponModel/{0}", data.m_id)) as GameObject;
        m_weaponObj.transform.parent = m_weaponPa;
        m_weaponObj.transform.localPosition = Vector3.zero;
        m_weaponObj.transform.localEulerAngles = new Vector3(190, -30, 220);
        m_weaponObj.transform.localScale = Vector3.one;
        // Resets the first grandchild so the model sits at the pivot of m_weaponPa.
        m_weaponObj.transform.GetChild(0).transform.GetChild(0).localPosition = Vector3.zero;
        Weapon weapon = m_weaponObj.GetComponent<Weapon>();
        m_weapon = weapon;
        m_name.text = data.m_name;

        // Damage is m_WeaponRessivity times m_scattering; the clip, fire rate and accuracy figures
        // are 100/Heat, 1/interval and 10/accuracy.
        m_textList[0].text = string.Format("{0}", UIManager.UnitConversion(weapon.m_WeaponRessivity * weapon.m_scattering, false));
        m_textList[1].text = string.Format("{0}", UIManager.UnitConversion(100 / weapon.m_Heat, false));
        m_textList[2].text = UIManager.UnitConversion(1 / weapon.m_interval, false);
        m_textList[3].text = UIManager.UnitConversion(10 / weapon.m_accuracy, false);

        #region

        double compFloat;
        // Four square roots give the 16th root, squeezing a wide damage range into a short bar.
        // Example: 65536 → 256 → 16 → 4 → 2, giving fill 2/6 ≈ 0.33; Image.fillAmount clamps to
        // 0..1.
        compFloat = Math.Sqrt(weapon.m_WeaponRessivity * weapon.m_scattering);
        compFloat = Math.Sqrt(compFloat);
        compFloat = Math.Sqrt(compFloat);
        compFloat = Math.Sqrt(compFloat);
        m_imageList[0].fillAmount = (float)compFloat / m_ComparisonValue[0];

        double compFloat3;
        // Same scale using the maximum damage, so bar 4 marks the ceiling behind bar 0.
        compFloat3 = Math.Sqrt(weapon.m_WeaponRessivityMax * weapon.m_scattering);
        compFloat3 = Math.Sqrt(compFloat3);
        compFloat3 = Math.Sqrt(compFloat3);
        compFloat3 = Math.Sqrt(compFloat3);
        m_imageList[4].fillAmount = (float)compFloat3 / m_ComparisonValue[0];


        // Example: Heat 2 gives 50, and 50/100 fills half the bar.
        m_imageList[1].fillAmount = (100 / weapon.m_Heat) / m_ComparisonValue[1];
        m_imageList[5].fillAmount = (100 / weapon.m_HeatMax) / m_ComparisonValue[1];

        // Fire rate and accuracy both scale by the third reference value, 10. Example: interval
        // 0.2 gives 5 shots, fill 0.5.
        m_imageList[2].fillAmount = (1 / weapon.m_interval) / m_ComparisonValue[2];
        m_imageList[3].fillAmount = (10 / weapon.m_accuracy) / m_ComparisonValue[2];

        #endregion

        // Owned weapons show the upgrade panel; unowned ones show at most one way to get them.
        if (DoYouOwn(data.m_id))
        {
            if (UIManager.m_CurrentWeapons == data.m_id)
            {
                // Use is hidden for the weapon already equipped.
                m_buttonList[(int)ButtonList.Use].gameObject.SetActive(false);
            }
            else
            {
                m_buttonList[(int)ButtonList.Use].gameObject.SetActive(true);
            }
            m_upgrade.SetActive(true);
            m_purchase.SetActive(false);
            m_passiveUnlocking.SetActive(false);
            m_weijiesuo.gameObject.SetActive(false);
            // The power cap comes from the weapon itself; the shown level is m_stage plus the
            // upgrades bought.
            if (weapon.m_RessivityClass >= weapon.m_LevelMax)
            {
                m_level[0].text = string.Format("LV.MAX");
                m_buttonList[(int)ButtonList.Upgrade1].gameObject.SetActive(false);
            }
            else
            {
                m_level[0].text = string.Format("LV.{0}", weapon.m_stage + weapon.m_RessivityClass);
                m_buttonList[(int)ButtonList.Upgrade1].gameObject.SetActive(true);
            }
            // The clip upgrade is capped at 20, matching the check in OnClick.
            if (weapon.m_HeatClass >= 20)
            {
                m_level[1].text = string.Format("LV.MAX");
                m_buttonList[(int)ButtonList.Upgrade2].gameObject.SetActive(false);
            }
            else
            {
                m_level[1].text = string.Format("LV.{0}", weapon.m_HeatClass);
                m_buttonList[(int)ButtonList.Upgrade2].gameObject.SetActive(true);
            }
            m_textGoid[0].text = UIManager.UnitConversion(weapon.UpgradeGold(0));
            m_textGoid[1].text = UIManager.UnitConversion(weapon.UpgradeGold(1));
        }
        else
        {
            // Hides every acquisition widget first, so only the branch below decides what appears.
            m_buttonList[(int)ButtonList.Use].gameObject.SetActive(false);
            m_upgrade.SetActive(false);
            m_purchase.SetActive(false);
            m_passiveUnlocking.SetActive(false);
            m_weijiesuo.gameObject.SetActive(false);
            // The unlock level is reached once m_unlockLevel is at most Console.m_Level. Example:
            // m_Level 4 with m_unlockLevel 5 fails, 5 < 5, and shows "4/5".
            if (data.m_unlockLevel < Console.m_Level + 1)
            {
                // m_acquire picks the method: 0 gold, 1 diamonds, 2 sign-in, 3 watching ads, 4
                // clearing levels; m_price is the cost, ad count or level target.
                if (data.m_acquire == 0)
                {
                    m_purchase.SetActive(true);
                    m_iconListl[0].SetActive(true);
                    m_iconListl[1].SetActive(false);
                    m_price.text = UIManager.UnitConversion(data.m_price);
                }
                else if (data.m_acquire == 1)
                {
                    m_purchase.SetActive(true);
                    m_iconListl[1].SetActive(true);
                    m_iconListl[0].SetActive(false);
                    m_price.text = UIManager.UnitConversion(data.m_price); ;
                }
                else if (data.m_acquire == 2)
                {
                    m_weijiesuo.gameObject.SetActive(true);
                    m_weijiesuo.text = "通过签到获得";
                }
                else if (data.m_acquire == 3)//看广告解锁
                {
                    m_passiveUnlocking.SetActive(true);
                    // Once the ad count reaches m_price and the flag is still 0, ownership is
                    // stored and the recursive call redraws the weapon as owned; this call then
                    // resumes and only sets text.
                    if (UIManager.GetAdvertisementNum(data.m_id) >= data.m_price && PlayerPrefs.GetInt(string.Format("Weapon_{0}", data.m_id)) == 0)
                    {
                        PlayerPrefs.SetInt(string.Format("Weapon_{0}", data.m_id), 1);
                        m_weaponlistID.Add(data.m_id);
                        SetWeaponData(data);
                    }
                    m_describe.text = string.Format("{0}/{1}", UIManager.GetAdvertisementNum(data.m_id), data.m_price);
                }
                else if (data.m_acquire == 4)//关卡解锁
                {
                    m_weijiesuo.gameObject.SetActive(true);
                    // Same one-time unlock as the ad branch, with the level number as the goal.
                    if (Console.m_Level + 1 >= data.m_price && PlayerPrefs.GetInt(string.Format("Weapon_{0}", data.m_id)) == 0)
                    {
                        PlayerPrefs.SetInt(string.Format("Weapon_{0}", data.m_id), 1);
                        m_weaponlistID.Add(data.m_id);
                        SetWeaponData(data);
                    }
                    m_weijiesuo.text = string.Format("通过关卡{0}/{1}解锁", Console.m_Level + 1, data.m_price);
                }
            }
            else
            {
                m_weijiesuo.gameObject.SetActive(true);
                // Shows the current level against the level that opens this weapon's acquisition.
                m_weijiesuo.text = string.Format("通过关卡{0}/{1}解锁", Console.m_Level, data.m_unlockLevel);
            }
        }
        //计算相关武器属性的战斗力
        int val_LPZL = PlayerPrefs.GetInt(string.Format("WeaponLeve_{0}_0", data.m_id));
        // A negative stored upgrade level is treated as 0 in the formula.
        if (val_LPZL <= 0)
            val_LPZL = 0;
        int val_KLRL = PlayerPrefs.GetInt(string.Format("WeaponLeve_{0}_1", data.m_id));
        if (val_KLRL <= 0)
            val_KLRL = 0;
        //计算战斗力
        long combatEffectiveness = (long)(850 * (data.m_attributeList[0] * Mathf.Pow(data.m_attributeList[1], val_LPZL))
                                          / (data.m_attributeList[2] / (1 + (0.01f * val_KLRL)))
                                          * data.m_attributeList[3] * data.m_attributeList[4]);

        // The power is 850 × a0 × a1^L0 ÷ (a2 ÷ (1 + 0.01 × L1)) × a3 × a4, truncated to long.
        // Example: a0=1, a2=0.5, a3=a4=1, L0=L1=0 gives 850 ÷ 0.5 = 1700.
        m_combatEffectiveness.text = string.Format("战斗力：{0}", UIManager.UnitConversion(combatEffectiveness));
        // Keeps the strip icon's power figure in step with the panel.
        m_weaponIconList[data.m_num].SetCombatEffectiveness();
    }

    /// <summary>
    /// Creates icons only for indices not yet built, so later OnEnable calls reuse them and only
    /// refresh their in-use state.
    /// </summary>
    private void AddItme()
    {
        for (int i = 0; i < m_weaponList.Count; i++)
        {
            if (m_weaponIconList.Count <= i)
            {
                GameObject icon_obj = GameObject.Instantiate(m_weaponIconObj);
                icon_obj.SetActive(true);
                icon_obj.transform.parent = m_weaponIconObj.transform.parent;
                icon_obj.transform.localScale = Vector3.one;
                WeaponIcon weaponIcon = icon_obj.GetComponent<WeaponIcon>();
                weaponIcon.SetData(m_weaponList[i]);
                if (UIManager.m_CurrentWeapons == m_weaponList[i].m_id)
                {
                    // m_waponIcon is set here only on first build; after that the Use button keeps
                    // it current.
                    m_waponIcon = weaponIcon;
                }
                m_weaponIconList.Add(weaponIcon);
            }
            m_weaponIconList[i].SetUse();
        }
        m_rectTr.sizeDelta = new Vector2(m_weaponIconList.Count * 385, 100);
    }

    /// <summary>
    /// Every branch acts on m_weapData, so a weapon must already be shown, as OnEnable does.
    /// </summary>
    private void OnClick(int value)
    {
        switch ((ButtonList)value)
        {
            case ButtonList.Left:
                int leftNum = m_weapData.m_num;
                leftNum--;
                // There is no wrap-around; at the first weapon only the click sound plays.
                if (leftNum >= 0)
                {
                    SetWeaponData(m_weaponList[leftNum], true);
                }
                UIManager.Instance.PlaySoundEffect(UIManager.Audio.ui_click.ToString());
                break;
            case ButtonList.Right:
                int rightNum = m_weapData.m_num;
                rightNum++;
                if (rightNum < m_weaponList.Count)
                {
                    // Navigation stops at a weapon whose unlock level is not reached; it does not
                    // jump past it.
                    if (m_weaponList[rightNum].m_unlockLevel < Console.m_Level + 1)
                    {
                        SetWeaponData(m_weaponList[rightNum], true);
                    }
                }
                UIManager.Instance.PlaySoundEffect(UIManager.Audio.ui_click.ToString());
                break;
            case ButtonList.Use:
                #region 累计点击
                // Once the counter passes 100 it resets to 1 and StartUI's handler runs.
                if (StartUI.m_CumulativeFailure > 100)
                {
                    StartUI.m_CumulativeFailure = 1;
                    UIManager.Instance.m_StartUI.CumulativeFailure();
                }
                #endregion
                UIManager.m_CurrentWeapons = m_weapData.m_id;
                // The old icon is refreshed after the ID changes, so it drops its in-use mark
                // before the new icon gains it.
                m_waponIcon.SetUse();
                m_buttonList[(int)ButtonList.Use].gameObject.SetActive(false);
                m_waponIcon = m_weaponIconList[m_weapData.m_num];
                m_weaponIconList[m_weapData.m_num].SetUse();
                Console.Instance.SwitchWeapons(m_weapData.m_id);
                UIManager.Instance.PlaySoundEffect(UIManager.Audio.ui_click.ToString());
                break;
            case ButtonList.Upgrade1:
                if (m_weapon.m_LevelMax <= m_weapon.m_RessivityClass)
                    return;
                // AddGold with a negative amount spends gold and returns whether the spend
                // succeeded; the level rises only when it does.
                if (UIManager.Instance.m_CurrencyUI.AddGold(-m_weapon.UpgradeGold(0)))
                {
                    TipsUI.Instance.Open("武器威力+5%", 1);
                    UIManager.Instance.PlaySoundEffect(UIManager.Audio.levelup.ToString());
                    m_weapon.m_RessivityClass++;
                    SetWeaponData(m_weapData);
                }
                break;
            case ButtonList.Upgrade2:
                if (20 <= m_weapon.m_HeatClass)
                    return;
                if (UIManager.Instance.m_CurrencyUI.AddGold(-m_weapon.UpgradeGold(1)))
                {
                    TipsUI.Instance.Open("弹夹容量+1%", 1);
                    UIManager.Instance.PlaySoundEffect(UIManager.Audio.levelup.ToString());
                    m_weapon.m_HeatClass++;
                    SetWeaponData(m_weapData);
                }
                break;
            case ButtonList.Close:
                UIManager.Instance.ManagementInterface(UI.WeaponUI, false);
                break;
            case ButtonList.Purchase:
                switch (m_weapData.m_acquire)
                {
                    case 0:
                        if (UIManager.Instance.m_CurrencyUI.AddGold(-m_weapData.m_price))
                        {
                            // The saved flag lets SetmMaiWeaponlist restore ownership on the next
                            // start.
                            PlayerPrefs.SetInt(string.Format("Weapon_{0}", m_weapData.m_id), 1);
                            m_weaponlistID.Add(m_weapData.m_id);
                            m_weaponIconList[m_weapData.m_num].SetUse();
                            SetWeaponData(m_weapData);

                            UIManager.Instance.PlaySoundEffect(UIManager.Audio.buy.ToString());
                            popupData popupdata = new popupData();
                            popupdata.m_path = string.Format("WeaponIcon/icon_weapon_{0}", m_weapData.m_id);
                            popupdata.m_name = m_weapData.m_name;
                            popupdata.m_str = "已购买";
                            UIManager.Instance.SetPopupData(popupdata);
                        }
                        break;
                    case 1:
                        // Diamond prices are cast to int for AddDiamonds.
                        if (UIManager.Instance.m_CurrencyUI.AddDiamonds((int)-m_weapData.m_price))
                        {
                            PlayerPrefs.SetInt(string.Format("Weapon_{0}", m_weapData.m_id), 1);
                            m_weaponlistID.Add(m_weapData.m_id);
                            m_weaponIconList[m_weapData.m_num].SetUse();
                            SetWeaponData(m_weapData);

                            UIManager.Instance.PlaySoundEffect(UIManager.Audio.buy.ToString());
                            popupData popupdata = new popupData();
                            popupdata.m_path = string.Format("WeaponIcon/icon_weapon_{0}", m_weapData.m_id);
                            popupdata.m_name = m_weapData.m_name;
                            popupdata.m_str = "已购买";
                            UIManager.Instance.SetPopupData(popupdata);
                        }
                        break;
                    default:
                        break;
                }
                break;
            case ButtonList.kanGuangGao:
                UIManager.Instance.AdFunctionScripNet(9);
                break;
        }
    }


    //第9个广告
    public void AdvertisingClosed9()
    {
        // Counts one ad for the shown weapon, then redraws it, which may unlock it through the
        // m_acquire 3 branch.
        UIManager.SetAdvertisementNum(m_weapData.m_id);
        SetWeaponData(m_weapData);
    }


    /// <summary>
    /// Example: m_num 0 or 1 gives 0; m_num 3 gives -770; the last of six, m_num 5, gives 3 × -385
    /// - 75 = -1230. The y value stays at -520.
    /// </summary>
    private void CalculationPosition(int m_num)
    {
        int vector = 0;
        if (m_num <= 1)
        {
            vector = 0;
        }
        else if (m_num == m_weaponList.Count - 1)
        {
            vector = ((m_num - 2) * -385) - 75;
        }
        else
        {
            vector = (m_num - 1) * -385;
        }
        m_rectTr.transform.localPosition = new Vector3(vector, -520);
    }

    private void SetmMaiWeaponlist()
    {
        for (int i = 0; i < m_weaponList.Count; i++)
        {
            // Only a stored value of exactly 1 counts as owned.
            if (PlayerPrefs.GetInt(string.Format("Weapon_{0}", m_weaponList[i].m_id)) == 1)
            {
                m_weaponlistID.Add(m_weaponList[i].m_id);
            }
        }
    }

    public bool DoYouOwn(int id)
    {
        // Checks the in-memory list only; PlayerPrefs is read once in Awake.
        return m_weaponlistID.Contains(id);
    }
}
