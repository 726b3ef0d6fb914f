using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Burst of coin or diamond icons that fly from where a reward was paid to their counter and vanish.
/// </summary>
public class UICurrencyCollect : MonoBehaviour {
  [SerializeField] private GameObject[] m_icon   = new GameObject[2]; //金币、钻石图标
  [SerializeField] private Transform[]  m_target = new Transform[2];  //金币、钻石计数
  public                   float        m_speed  = 3000;
  private List<GameObject> m_flying = new List<GameObject>();
  private List<Transform>  m_flyingTarget = new List<Transform>();

  /// <summary>
  /// type 0 flies coins, type 1 diamonds.
  /// </summary>
  public void BoombToCollectCurrency(int count, Vector3 pos, int type) {
    gameObject.SetActive(true);

    for (int i = 0; i < count; i++) {
      var icon = Instantiate(m_icon[type]);
      icon.transform.parent   = m_icon[type].transform.parent;
      icon.transform.position = pos + new Vector3(Random.Range(-50f, 50f), Random.Range(-50f, 50f));
      icon.SetActive(true);
      m_flying.Add(icon);
      m_flyingTarget.Add(m_target[type]);
    }
  }

  void Update() {
    for (int i = m_flying.Count - 1; i >= 0; i--) {
      var icon   = m_flying[i].transform;
      var target = m_flyingTarget[i].position;
      icon.position = Vector3.MoveTowards(icon.position, target, m_speed * Time.deltaTime);

      if (icon.position == target) {
        Destroy(m_flying[i]);
        m_flying.RemoveAt(i);
        m_flyingTarget.RemoveAt(i);
      }
    }
  }
}
