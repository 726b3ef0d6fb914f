/*
 * Renders one day of the sign-in calendar and pays its reward on click. SetData shows the day, the
 * coin or diamond icon and the amount, and marks the day as claimed or open by comparing it with
 * StartUI.m_SignInDay and the remaining claim count m_IssignInDay. OnClick reads m_data, so
 * SetData must run first.
 */
using UnityEngine;
using UnityEngine.UI;
public class SignIn : MonoBehaviour
{
    [SerializeField] Text m_day;//天数
    [SerializeField] Text m_num;//领取的数量
    [SerializeField] Button m_button;//按钮
    [SerializeField] GameObject[] m_type = new GameObject[4];//类型（金币，钻石，已领取，未完成）
    SignInData m_data;
    //设置数据
    public void SetData(SignInData data)
    {
        m_data = data;
        m_day.text = string.Format("第{0}天",data.m_day);//天数设置
        // m_type indexes the icon array directly, so 0 lights the coin icon and 1 the diamond
        // icon.
        m_type[data.m_type].SetActive(true);//类型设置，金币和钻石图标
        if (m_data.m_type == 0)
        {
            m_num.text = UIManager.UnitConversion(data.m_NumGoid);//数量设置
        }
        else
        {
            m_num.text = UIManager.UnitConversion(data.m_num);//数量设置
        }
        //按钮类型，领取过了和未开始
        if (StartUI.m_SignInDay > data.m_day)
        {
            m_type[2].SetActive(true);
            m_type[3].SetActive(false);
        }
        else if (StartUI.m_SignInDay == data.m_day)
        {
            // On the current day, a positive claim count shows the unfinished marker and zero
            // shows the day as claimed.
            if (StartUI.m_IssignInDay > 0)
            {    //领取过第二次
                m_type[2].SetActive(false);
                m_type[3].SetActive(true);
            }
            else
            {  //领取过第一次
                m_type[2].SetActive(true);
                m_type[3].SetActive(false);
            }
        }
        else
        {
            m_type[2].SetActive(false);
            m_type[3].SetActive(false);
        }
    }
    //领取奖励
    public void OnClick(int isTwe = 1)
    {
        // Only the current sign-in day pays out, and only while a claim is left; other clicks do
        // nothing.
        if (StartUI.m_SignInDay == m_data.m_day && StartUI.m_IssignInDay > 0)
        {
            // With two claims left, isTwe is subtracted from the count and also multiplies the
            // reward, e.g. isTwe 2 pays double and uses up both claims. Otherwise the count drops
            // to zero and a single reward is paid.
            if (StartUI.m_IssignInDay == 2)
            {
                StartUI.m_IssignInDay -= isTwe;
            }
            else
            {
                StartUI.m_IssignInDay = 0;
                isTwe = 1;
            }
            if (StartUI.m_IssignInDay == 0)
            {
                m_type[2].SetActive(true);
                m_type[3].SetActive(false);
            }
            if (m_data.m_type == 0)
            {
                UIManager.Instance.m_CurrencyUI.AddGold(m_data.m_NumGoid*isTwe);
                UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(transform.position, 0);
            }
            else
            {
                UIManager.Instance.m_CurrencyUI.AddDiamonds(m_data.m_num* isTwe);
                UIManager.Instance.m_CurrencyUI.BoombToCollectCurrency(transform.position,1);
            }

        }
    }


}
