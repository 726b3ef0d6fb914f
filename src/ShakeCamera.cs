using UnityEngine;

/// <summary>
/// Jolts its camera by up to the given force and settles it back over the following frames.
/// </summary>
public class ShakeCamera : MonoBehaviour {
  private Vector3 m_origin;
  private float   m_force;

  void Awake() {
    m_origin = transform.localPosition;
  }

  public void shake(float force) {
    m_force = force;
  }

  void Update() {
    if (m_force <= 0) {
      return;
    }

    m_force -= Time.deltaTime;
    transform.localPosition = m_force > 0
                                  ? m_origin + new Vector3(Random.Range(-m_force, m_force),
                                                           Random.Range(-m_force, m_force))
                                  : m_origin;
  }
}
