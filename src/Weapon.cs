using UnityEngine;

/// <summary>
/// Weapon model on each WeaponModel/&lt;id&gt; prefab. Damage and heat come from the weapon's row of
/// WeaponUI.m_weaponList and its two upgrade levels, which live in PlayerPrefs so that an upgrade
/// in the arsenal reaches the turret's own copy.
/// </summary>
public class Weapon : MonoBehaviour {
  public int       m_id              = 101;
  public int       m_type;                   //0子弹 1特殊子弹 2激光
  public float     m_interval        = 0.2f; //射击间隔（秒）
  public float     m_accuracy        = 1f;   //精准（随机偏移角度）
  public int       m_scattering      = 1;    //散射数量
  public float     m_scatteringAngle = 10f;  //散射角度
  public float     m_bulletSpeed     = 20f;
  public float     m_recoilForce     = 0.05f;
  public bool      m_blast;                  //爆炸
  public int       m_stage           = 1;
  public int       m_LevelMax        = 30;
  public string    m_soundEffect     = "";
  public string    m_strikeSound     = "";
  public Transform m_bullet;                 //子弹发射点
  public Transform m_Spark;                  //枪口火花

  /// <summary>
  /// 威力等级
  /// </summary>
  public int m_RessivityClass {
    get { return Mathf.Max(0, PlayerPrefs.GetInt(string.Format("WeaponLeve_{0}_0", m_id))); }
    set { PlayerPrefs.SetInt(string.Format("WeaponLeve_{0}_0", m_id), value); }
  }

  /// <summary>
  /// 弹夹等级
  /// </summary>
  public int m_HeatClass {
    get { return Mathf.Max(0, PlayerPrefs.GetInt(string.Format("WeaponLeve_{0}_1", m_id))); }
    set { PlayerPrefs.SetInt(string.Format("WeaponLeve_{0}_1", m_id), value); }
  }

  /// <summary>
  /// Damage a shot deals: a0 · a1^level, the same power term as WeaponIcon's combat formula.
  /// </summary>
  public float m_WeaponRessivity {
    get { return Ressivity(m_RessivityClass); }
  }

  public float m_WeaponRessivityMax {
    get { return Ressivity(m_LevelMax); }
  }

  /// <summary>
  /// Heat a shot adds: a2 / (1 + 0.01 · level), so each magazine level holds 1% more.
  /// </summary>
  public float m_Heat {
    get { return Heat(m_HeatClass); }
  }

  public float m_HeatMax {
    get { return Heat(20); }
  }

  /// <summary>
  /// Gold for the next level of power (0) or magazine (1), on the curve of the income upgrades.
  /// </summary>
  public long UpgradeGold(int num) {
    int level = num == 0 ? m_stage + m_RessivityClass : m_HeatClass;

    return (long) (100 * Mathf.Pow(1.04f, level) + 100);
  }

  private float Ressivity(int level) {
    var data = Data();

    return data.m_attributeList[0] * Mathf.Pow(data.m_attributeList[1], level);
  }

  private float Heat(int level) {
    return Data().m_attributeList[2] / (1 + 0.01f * level);
  }

  private WeaponData Data() {
    return WeaponUI.m_weaponList.Find(data => data.m_id == m_id);
  }
}
