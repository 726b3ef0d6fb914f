/*
 * Holds one sign-in day's reward, with coin amounts growing with the gold level.
 */
using UnityEngine;

public class SignInData
{
    public int m_day;//签到天数
    public int m_type; //类型（金币，钻石）
    public int m_num;//数量,钻石类型使用
    public long m_NumGoid//数量,金币类型使用
    {
        get { return (long)(m_num * Mathf.Pow(1.038f, StartUI.m_Gold1Level) + 400); }
    }
}
