using UnityEngine;

/// <summary>
/// Lets one body fall with its own gravity instead of the world's.
/// </summary>
public class GravityControlHelper : MonoBehaviour {
  private Vector3 m_gravity;

  public static void SetGravity(GameObject go, Vector3 gravity) {
    go.GetComponent<Rigidbody>().useGravity = false;
    var helper = go.GetComponent<GravityControlHelper>();

    if (helper == null) {
      helper = go.AddComponent<GravityControlHelper>();
    }

    helper.m_gravity = gravity;
  }

  void Update() {
    var rigidbody = GetComponent<Rigidbody>();

    if (rigidbody) {
      rigidbody.AddForce(m_gravity, ForceMode.Acceleration);
    }
  }
}
