using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health bar of a fruit, power-up or boss. It follows m_data on screen and hides once m_data is
/// gone or its HP is 0; the boss bar is one scene object that is shown again for the next boss.
/// </summary>
public class BloodVolumeUI : MonoBehaviour {
  [SerializeField] private Image      m_image;      //血条
  [SerializeField] private GameObject m_expression; //表情
  public                   GameObject m_data;       //所属物体
  private                  float      m_HP = 1;

  public void SetBloodVolume(float hp, float max) {
    m_HP               = hp;
    m_image.fillAmount = hp / max;
  }

  public void Expression() {
    m_expression.SetActive(false);
    m_expression.SetActive(true);
  }

  void Update() {
    if (m_data == null || m_HP <= 0) {
      gameObject.SetActive(false);

      return;
    }

    transform.position = Camera.main.WorldToScreenPoint(m_data.transform.position);
  }
}
