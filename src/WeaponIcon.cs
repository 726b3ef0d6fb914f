/*
 * Shows one weapon in the weapon list. SetData stores the WeaponData, then fills in the combat
 * score, price text, icon and status markers. SetUse reads the current weapon and the player
 * level, and asks the weapon panel whether the weapon is owned. A click sends the data back to
 * UIManager's weapon panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponIcon : MonoBehaviour
{
    [SerializeField]//战斗力文本
    private Text m_combatEffectiveness;
    [SerializeField]//价格文本
    private Text m_price;
    [SerializeField]//按钮控件
    private Button Button;
    [SerializeField]//选中的框
    private GameObject m_select;
    [SerializeField]//使用的标识
    private GameObject m_use;//使用的标识
    [SerializeField]//已经购买的标识
    private GameObject m_purchase;
    [SerializeField]
    private GameObject m_priceObj;
    [SerializeField]//未解锁
    private GameObject m_NotUnlocked;
    /// <summary>
    /// Currency icons by m_acquire: 0 shows slot 0, 1 shows slot 1, 3 shows slot 2; any other value
    /// shows none.
    /// </summary>
    [SerializeField]
    private GameObject[] m_huobiIcom = new GameObject[3];
    [SerializeField]//武器Icon
    private Image m_icon;
    public WeaponData m_data;//武器数据类

    void Awake()
    {
        Button.onClick.AddListener(OnClick);
        m_select.SetActive(false);
        m_use.SetActive(false);
    }
    /// <summary>
    /// 设置武器数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(WeaponData data)
    {
        m_data = data;
        //计算 威力*（射速^等级）/（再装填时间/(1+0.01*节奏)）*散射*精准=战斗力
        SetCombatEffectiveness();
        m_price.text = UIManager.UnitConversion(data.m_price);
        // Icons are looked up under WeaponIcon/icon_weapon_{id} in Resources.
        Sprite sprite = Resources.Load(string.Format("WeaponIcon/icon_weapon_{0}", data.m_id), typeof(Sprite)) as Sprite;
        m_icon.overrideSprite = sprite;
        SetUse();
    }
    /// <summary>
    /// 设置战斗力
    /// </summary>
    public void SetCombatEffectiveness()
    {
        // The two upgrade levels are read from WeaponLeve_{id}_0 and WeaponLeve_{id}_1; unset keys
        // read as 0, and negative values become 0.
        int leve1 = PlayerPrefs.GetInt(string.Format("WeaponLeve_{0}_0", m_data.m_id));
        if (leve1 <= 0)
        {
            leve1 = 0;
        }
        int leve2 = PlayerPrefs.GetInt(string.Format("WeaponLeve_{0}_1", m_data.m_id));
        if (leve2 <= 0)
        {
            leve2 = 0;
        }
        //计算 威力*（射速^等级）/（再装填时间/(1+0.01*节奏)）*散射*精准=战斗力
        long combatEffectiveness = (long)(850f * (m_data.m_attributeList[0] * Mathf.Pow(m_data.m_attributeList[1], leve1)) / (m_data.m_attributeList[2] / (1 + 0.01f * leve2)) * m_data.m_attributeList[3] * m_data.m_attributeList[4]);
        // Score = 850 × attr0 × attr1^level1 ÷ (attr2 ÷ (1 + 0.01 × level2)) × attr3 × attr4, cut
        // to a long. For example, [10, 1.1, 2, 1, 1] at levels 0 and 0 gives 850 × 10 ÷ 2 = 4250,
        // shown as "4.2K".
        m_combatEffectiveness.text = string.Format("战斗力：{0}", UIManager.UnitConversion(combatEffectiveness));
    }
    public void SetUse()
    {
        // Every marker is cleared first, so calling this again after a purchase or a weapon change
        // shows only the current state.
        m_purchase.SetActive(false);
        m_priceObj.SetActive(false);
        m_use.SetActive(false);
        m_NotUnlocked.SetActive(false);
        if (UIManager.m_CurrentWeapons == m_data.m_id)
        {
            //当前就是使用此武器
            m_use.SetActive(true);
        }
        //判断武器是否解锁了
        if (m_data.m_unlockLevel < Console.m_Level + 1)
        {
            //判断是否拥有
            if (UIManager.Instance.m_WeaponUI.DoYouOwn(m_data.m_id))
            {
                //拥有
                m_purchase.SetActive(true);
            }
            else
            {
                //不拥有
                m_priceObj.SetActive(true);
                m_huobiIcom[0].SetActive(false);
                m_huobiIcom[1].SetActive(false);
                m_huobiIcom[2].SetActive(false);
                switch (m_data.m_acquire)
                {
                    case 0:
                        m_huobiIcom[0].SetActive(true);
                        break;
                    case 1:
                        m_huobiIcom[1].SetActive(true);
                        break;
                    case 3:
                        m_huobiIcom[2].SetActive(true);
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            m_NotUnlocked.SetActive(true);
        }
    }
    /// <summary>
    /// 是否选中本身这个脚本
    /// </summary>
    /// <param name="isuse"></param>
    public void Select(bool isuse)
    {
        m_select.SetActive(isuse);
    }
    //点击事件
    void OnClick()
    {
        // The weapon panel receives this icon's data with false as the second argument.
        UIManager.Instance.m_WeaponUI.SetWeaponData(m_data, false);
    }
}
