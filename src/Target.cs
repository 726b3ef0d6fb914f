using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Fruit thrown up during a level. Hits cost it HP; a kill pays gold, counts toward the level and
/// may drop a power-up; landing on the ground costs the player a heart.
/// </summary>
public class Target : MonoBehaviour {
  [SerializeField] private GameObject     m_rags;     //模型已经碎片
  [SerializeField] private SphereCollider m_colloder; //碰撞体
  [SerializeField] private GameObject     m_fruits;
  [SerializeField] private Rigidbody      m_rigidbody;
  public                   bool           m_isHurt = true;
  public                   int            m_id     = 1001;
  private                  float          m_HP     = 40; //当前血量
  public                   float          m_HPMax  = 40; //最大血量
  public                   int            m_goid   = 1;
  public                   BloodVolumeUI  m_bloodVolume; //血量物体
  public                   SphereCollider m_baozha;

  public void Initial() {
    // HP is scaled by the checkpoint markup and truncated to a whole number, as for power-ups.
    var tt   = Console.Instance.m_CheckpointMarkUp * m_HPMax;
    // Truncation drops the fraction: a markup of 1.3 on 25 HP gives 32.5, which becomes 32.
    var tt_1 = (long) tt;
    m_HPMax = tt_1;

    m_HP = m_HPMax;
    m_bloodVolume.SetBloodVolume(m_HP,
                                 m_HPMax);
    // Each fruit gets a random hit radius between 0.1 and 0.6.
    m_colloder.radius = Random.Range(0.1f, 0.6f);
  }

  void Update() {
    // Caps the fall speed at 8 per second and keeps x. Note that z is set to 0.
    if (m_rigidbody && m_rigidbody.velocity.y < -8.0f) {
      m_rigidbody.velocity = new Vector3(m_rigidbody.velocity.x,
                                         -8.0f);
    }
  }

  private void OnCollisionEnter(Collision collision) {
    // A dead fruit takes no more hits, so Die runs at most once.
    if (m_HP <= 0f) {
      return;
    }

    if (collision.gameObject.layer == 8) {
      Hurt();

      // The effect is looked up by weapon id times 1000; weapon 101 gives SFX_Effects/101000.
      var fx = CommonMethods.ResourcesLoad(string.Format("SFX_Effects/{0}",
                                                         Console.Instance.m_weapon.m_id *
                                                         1000)) as GameObject;

      fx.name                  = "blast";
      fx.transform.position    = collision.gameObject.transform.position;
      fx.transform.eulerAngles = new Vector3(0,
                                             -180,
                                             -90);
      fx.transform.localScale = Vector3.one;
      Destroy(fx,
              0.5f);

      // A blast weapon's bullet ends here, and its explosion hits briefly around the fruit.
      if (Console.Instance.m_weapon.m_blast) {
        m_baozha = fx.GetComponent<SphereCollider>();
        Destroy(collision.gameObject);
        // Called by name, so renaming ColeBaoZha breaks the blast. Its collider hits for 0.1 s.
        Invoke("ColeBaoZha",
               0.1f);
      }
    } else if (m_isHurt && collision.gameObject.name == "Ground") {
      // A fruit that lands costs one heart, once.
      m_isHurt = false;
      Console.Instance.SetMinHP(-1);
      Destroy(gameObject,
              2);
    }
  }

  private void OnTriggerEnter(Collider other) {
    if (m_HP <= 0f) {
      return;
    }

    // Layers 11 and 12 hurt through triggers rather than collisions.
    if (other.gameObject.layer == 11 || other.gameObject.layer == 12) {
      Hurt();
    }
  }

  void ColeBaoZha() {
    m_baozha.enabled = false;
  }

  private void Hurt() {
    // Each hit takes the turret's current damage, Console.m_Ressivity.
    m_HP -= Console.Instance.m_Ressivity;
    m_bloodVolume.SetBloodVolume(m_HP,
                                 m_HPMax);
    UIManager.Instance.PlaySoundEffect(Console.Instance.m_weapon.m_strikeSound);

    if (m_HP <= 0) {
      Die();
    }
  }

  private void Die() {
    m_rags.SetActive(true);
    // Removing the Rigidbody stops the fruit falling while its pieces show.
    Destroy(transform.GetComponent<Rigidbody>());
    transform.GetComponent<MeshRenderer>().enabled = false;
    // Colliders go 0.1 s later, after the death is handled.
    Destroy(transform.GetComponent<SphereCollider>(),
            0.1f);
    Destroy(m_colloder,
            0.1f);
    Destroy(m_fruits);
    m_isHurt = false;
    UIManager.Instance.PlaySoundEffect("fruits_kill");
    // Gold and level progress are paid before the drop roll.
    MainUI.Instance.AddFruitGoldCoin(m_goid);
    Console.Instance.PassOrNot();
    Destroy(gameObject,
            2);

    if (UIManager.m_Shock == 1) {
      UIManager.Instance.StartZhenDong();
    }

    // SetBuff returns -100 when no power-up is drawn.
    int id = Console.Instance.SetBuff();

    if (id >= 0) {
      var buffObj = CommonMethods.ResourcesLoad(string.Format("Buff/{0}", id)) as GameObject;
      buffObj.transform.position = transform.position;
      buffObj.SetActive(true);
      // The power-up pops upward at 4 per second.
      buffObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 4, 0);
      Buff buff = buffObj.GetComponent<Buff>();
      MainUI.Instance.AddBloodvolumeUI(buff);
      buff.Initial();
    }
  }

  /// <summary>
  /// The health bar is a separate UI object, so it goes with the fruit.
  /// </summary>
  private void OnDestroy() {
    if (m_bloodVolume) {
      Destroy(m_bloodVolume.gameObject);
    }
  }
}
