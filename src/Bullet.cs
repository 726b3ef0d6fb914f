/*
 * Flies along local -Z at the current weapon's bullet speed and destroys itself outside x ±10 or
 * above y 20.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
  void Update() {
    transform.Translate(Vector3.forward * -Time.deltaTime *
                        Console.Instance.m_weapon.m_bulletSpeed);

    if (transform.localPosition.x > 10 ||
        transform.localPosition.x < -10 ||
        transform.localPosition.y > 20) {
      Destroy(gameObject);
    }
  }
}
