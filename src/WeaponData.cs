using UnityEngine;
/// <summary>
/// 武器数据类
/// </summary>
public class WeaponData
{
    /// <summary>
    /// id
    /// </summary>
    public int m_id;
    /// <summary>
    /// 名字
    /// </summary>
    public string m_name;
    /// <summary>
    /// 武器数据类型参数个数
    /// </summary>
    public int m_num;
    /// <summary>
    /// 武器属性列表【威力，射速，装填，散射，精准】
    /// </summary>
    public float[] m_attributeList = new float[5];
    /// <summary>
    /// 战斗力
    /// </summary>
    public int m_combatEffectiveness;
    /// <summary>
    /// 货币类型天字段【0表示钻石、1表示黄金、2广告视频、3米币】
    /// </summary>
    public int m_acquire;
    /// <summary>
    /// 价格
    /// </summary>
    public long m_price;
    /// <summary>
    /// 解锁的玩家等级
    /// </summary>
    public int m_unlockLevel;
}
