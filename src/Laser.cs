using UnityEngine;

/// <summary>
/// Beam of a laser weapon; its collider turns with it.
/// </summary>
public class Laser : MonoBehaviour {
  /// <summary>
  /// Puts the beam at origin, the muzzle, and turns its forward axis toward target.
  /// </summary>
  public void ShootBeamInDir(Vector3 start, Vector3 target, Vector3 origin) {
    transform.position = origin;
    transform.rotation = Quaternion.FromToRotation(Vector3.forward, target - origin);
  }
}
