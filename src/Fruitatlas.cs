/*
 * One cell of a fruit-book grid. SetData keeps a FruitData, shows the icon and name only when its
 * m_openGate is below Console.m_Level, and sets the red dot from StartUI.FruitBookRedDot. Refresh
 * re-checks only the dot. A click passes the data and this cell to StartUI.SetFruitBook.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fruitatlas : MonoBehaviour
{
    /// <summary>
    /// 子物体
    /// </summary>
    [SerializeField]
    private GameObject m_obj;
    [SerializeField]
    private Image m_icon;
    [SerializeField]
    private Text m_text;
    [SerializeField]
    private Button m_button;
    [SerializeField]
    private GameObject m_dian;


    FruitData m_data;
    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        m_button.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(FruitData data)
    {
        m_data = data;

        // The check is strictly less than, so a fruit whose m_openGate equals the current level
        // stays hidden.
        if (data.m_openGate < Console.m_Level)
        {
            m_obj.SetActive(true);
            // The sprite is loaded from Resources by the fruit's id. Resources.Load returns null
            // when nothing is found, and the cast keeps it null.
            Sprite icon = Resources.Load(string.Format("FruitsIcon/icon_fruit_{0}", data.m_id), typeof(Sprite)) as Sprite;
            m_icon.overrideSprite = icon;
            m_text.text = data.m_name;
        }
        else
        {
            m_obj.SetActive(false);
        }

        //节点内的红点
        if (UIManager.Instance.m_StartUI.FruitBookRedDot(data.m_id))
        {
            m_dian.SetActive(true);
        }
        else
        {
            m_dian.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        //节点内的红点
        if (UIManager.Instance.m_StartUI.FruitBookRedDot(m_data.m_id))
        {
            m_dian.SetActive(true);
        }
        else
        {
            m_dian.SetActive(false);
        }
    }

    /// <summary>
    /// 被点击
    /// </summary>
    void OnClick()
    {
        UIManager.Instance.m_StartUI.SetFruitBook(m_data,this);
    }

}
