/*
 * Shows short tip messages by filling a fixed set of Text slots in turn, so several tips can be
 * visible at once; callers reach it through Instance, which is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsUI : MonoBehaviour
{
    [SerializeField]
    private Text[] m_tipsText = new Text[5];//数组缓存
    private int m_num;
    public static TipsUI Instance;
    private void Awake()
    {
        Instance = this;
    }
    public void Open(string str, int num = 0)
    {
        m_tipsText[m_num].text = str;
        // Switching the object off and back on re-runs its enable behaviour, so a reused slot
        // starts fresh.
        m_tipsText[m_num].gameObject.SetActive(false);
        m_tipsText[m_num].gameObject.SetActive(true);
        Color color;
        if (num == 0)
        {
            ColorUtility.TryParseHtmlString("#FF4242", out color);
            m_tipsText[m_num].color = color;
        }
        else
        {
            ColorUtility.TryParseHtmlString("#FFD317", out color);
            m_tipsText[m_num].color = color;
        }
        // After the last slot the index wraps to 0, so the oldest tip's text is overwritten.
        m_num++;
        if (m_num >= m_tipsText.Length)
        {
            m_num = 0;
        }
    }
}
