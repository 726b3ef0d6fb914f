/*
 * A boss enemy that drifts under light gravity inside a fixed box of local positions, drops a
 * fruit every m_Interval seconds and loses health to trigger contacts on layers 8, 11 and 12.
 * Initial must run after spawning: it scales maximum health, fills the health bar, stamps m_time
 * for a 0.3-second hit grace and briefly turns the collider off. OnTriggerEnter applies damage and
 * knockback, and on the killing hit shows the rags, strips physics, pays gold and reports the pass
 * to Console once, guarded by m_isHurt; OnDestroy reports instead if no kill did.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Boss : MonoBehaviour {
  [SerializeField] private GameObject       m_rags;
  [SerializeField] private SphereCollider   m_colloder;
  [SerializeField] private GameObject       m_fruits;
  [SerializeField] private Rigidbody        m_rigidbody;
  public                   BloodVolumeUI    m_bloodVolume; //血量物体
  private                  float            power;         //力矩
  private                  float            powerNew;      //力矩
  /// <summary>
  /// True until a pass is reported to Console; the kill branches and OnDestroy both clear it, so
  /// PassOrNot runs once, with 99 from a kill or 1 from OnDestroy.
  /// </summary>
  public                   bool             m_isHurt = true;
  public                   SphereCollider   m_baozha;
  private                  float m_HP    = 150.0f;
  public                   float m_HPMax = 150.0f; //最大血量
  public                   int   m_goid   = 10;
  public                   int   m_id     = 1005;
  public                   float m_Interval = 2f;
  /// <summary>
  /// Time.time when Initial last ran; OnTriggerEnter ignores every contact, the blast effect
  /// included, for 0.3 seconds after it.
  /// </summary>
  private float            m_time;
  private float            m_timeNew;
  private float            m_bloodVolumetime;


  void Start() {
    // Hands a fifth of the scene gravity to GravityControlHelper, then starts the boss drifting
    // and spinning to the right and up.
    GravityControlHelper.SetGravity(gameObject, Physics.gravity * 0.2f);

    gameObject.GetComponent<Rigidbody>().velocity = new Vector3(2, 1, 0);

    gameObject.GetComponent<Rigidbody>().angularVelocity = new Vector3(2, 1, 0);
  }

  public void Initial() {
    m_time            = Time.time;
    // Maximum health is scaled by the checkpoint multiplier, cut to a whole number, then
    // multiplied by the boss bonus raised to the level: 150 with multiplier 1.5, bonus 1.2 and
    // level 2 gives 225, then 225 × 1.44 = 324. m_HPMax is overwritten, so a second call scales
    // the scaled value again.
    var tt   = Console.Instance.m_CheckpointMarkUp * m_HPMax;
    var tt_1 = (long) tt;
    var tt_2 = tt_1 * Mathf.Pow(Console.Instance.m_bossHpPlus,
                                Console.m_Level);
    m_HPMax = tt_2;
    m_HP    = m_HPMax;

    m_bloodVolume.SetBloodVolume(m_HP, m_HPMax);
    // The main collider stays off for 0.3 seconds and is turned back on by Enabled, which Invoke
    // finds only by its name.
    transform.GetComponent<SphereCollider>().enabled = false;
    Invoke("Enabled",
           0.3f);
    m_colloder.radius = Random.Range(0.1f, 0.6f);
  }

  private void Enabled() {
    transform.GetComponent<SphereCollider>().enabled = true;
  }

  //移动
  void Update() {
    // A dead boss only waits for its destroy: it no longer moves, throws fruit or changes face.
    if (m_HP <= 0f) {
      return;
    }

    if (m_rigidbody && m_rigidbody.velocity.y < -8.0f) {
      m_rigidbody.velocity = new Vector3(m_rigidbody.velocity.x,
                                         -8.0f);
    }

    var rig = gameObject.GetComponent<Rigidbody>();

    // These checks keep the boss inside x -3..3 and y 6..9 by replacing one velocity component:
    // past a side it heads back at 2, above 9 it sinks at 1, below 6 it rises at 5; each also
    // zeroes z.
    if (transform.localPosition.x < -3.0f) {
      rig.velocity = new Vector3(2,
                                 rig.velocity.y,
                                 0);
    }

    if (transform.localPosition.x > 3.0f) {
      rig.velocity = new Vector3(-2,
                                 rig.velocity.y,
                                 0);
    }

    if (transform.localPosition.y > 9.0f) {
      rig.velocity = new Vector3(rig.velocity.x, -1, 0);
    }

    if (transform.localPosition.y < 6.0f) {
      rig.velocity = new Vector3(rig.velocity.x, 5, 0);
    }

    if (m_timeNew == 0 || Time.time - m_timeNew > m_Interval) {
      m_timeNew = Time.time;
      AddFruits();
    }

    if (m_bloodVolumetime == 0 || Time.time - m_bloodVolumetime > 8.0f) {
      m_bloodVolumetime = Time.time;
      m_bloodVolume.Expression();
    }
  }

  void ColeBaoZha() {
    m_baozha.enabled = false;
  }


  private void OnTriggerEnter(Collider other) {
    if (Time.time - m_time < 0.3f) {
      return;
    }

    if (m_HP <= 0f) {
      Debug.Log("已经挂了");

      return;
    }

    // Layer 8 contacts cost m_Ressivity health; a survivor is knocked back, a killing hit runs the
    // death sequence.
    if (other.gameObject.layer == 8) {
      m_HP -= Console.Instance.m_Ressivity;

      if (m_bloodVolume) {
        m_bloodVolume.SetBloodVolume(m_HP,
                                     m_HPMax);
      }

      if (m_HP <= 0) {
        UIManager.Instance.PlaySoundEffect("fruits_kill");
        // Death sequence: rags shown, rigidbody removed at once, mesh hidden, both colliders
        // removed after 0.1 seconds, fruit holder destroyed, and the whole object after 3 seconds.
        m_rags.SetActive(true);
        Destroy(transform.GetComponent<Rigidbody>());
        transform.GetComponent<MeshRenderer>().enabled = false;
        Destroy(transform.GetComponent<SphereCollider>(),
                0.1f);
        Destroy(m_colloder,
                0.1f);
        Destroy(m_fruits);
        MainUI.Instance.AddFruitGoldCoin(m_goid);

        // Only the first kill reports the pass, sets Console's boss-died flag and clears m_isHurt,
        // so the OnDestroy 3 seconds later reports nothing more.
        if (m_isHurt) {
          Console.Instance.m_isBossLevel = false;
          Console.Instance.PassOrNot(true,
                                     true,
                                     99);
          Console.m_bossDied = true;
          m_isHurt           = false;
        }

        StartUI.m_SetFruitbookNew(m_id);
        Destroy(gameObject,
                3);

        if (UIManager.m_Shock == 1) {
          UIManager.Instance.StartZhenDong();
        }
      } else {
        UIManager.Instance.PlaySoundEffect(Console.Instance.m_weapon
                                                  .m_strikeSound);

        // Knockback grows with the x distance from the hitter: boss at 1 and hitter at 0.5 gives
        // velocity and spin of (0.5, 1, 0), pushing the boss away.
        float num = transform.position.x - other.gameObject.transform.position
                                               .x;
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(num *
              1,
              1,
              0);
        gameObject.GetComponent<Rigidbody>().angularVelocity = new Vector3(num
                                                                              *
                                                                              1,
                                                                              1,
                                                                              0);
      }
    }

    // Layers 11 and 12 repeat the damage and death steps of layer 8 without the kill sound; a
    // surviving boss is pushed straight up at 3 for layer 11 and 0.5 for layer 12, with spin left
    // unchanged.
    if (other.gameObject.layer == 11) {
      m_HP -= Console.Instance.m_Ressivity;
      m_bloodVolume.SetBloodVolume(m_HP,
                                   m_HPMax);

      if (m_HP <= 0) {
        m_rags.SetActive(true);
        Destroy(transform.GetComponent<Rigidbody>());
        transform.GetComponent<MeshRenderer>().enabled = false;
        Destroy(transform.GetComponent<SphereCollider>(),
                0.1f);
        Destroy(m_colloder,
                0.1f);
        Destroy(m_fruits);
        MainUI.Instance.AddFruitGoldCoin(m_goid);

        if (m_isHurt) {
          Console.Instance.m_isBossLevel = false;
          Console.Instance.PassOrNot(true,
                                     true,
                                     99);
          Console.m_bossDied = true;
          m_isHurt           = false;
        }

        StartUI.m_SetFruitbookNew(m_id);
        Destroy(gameObject,
                3);

        if (UIManager.m_Shock == 1) {
          UIManager.Instance.StartZhenDong();
        }
      } else {
        UIManager.Instance.PlaySoundEffect(Console.Instance.m_weapon
                                                  .m_strikeSound);
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0,
              3,
              0);
      }
    }

    if (other.gameObject.layer == 12) {
      m_HP -= Console.Instance.m_Ressivity;
      m_bloodVolume.SetBloodVolume(m_HP,
                                   m_HPMax);

      if (m_HP <= 0) {
        m_rags.SetActive(true);
        Destroy(transform.GetComponent<Rigidbody>());
        transform.GetComponent<MeshRenderer>().enabled = false;
        Destroy(transform.GetComponent<SphereCollider>(),
                0.1f);
        Destroy(m_colloder,
                0.1f);
        Destroy(m_fruits);
        MainUI.Instance.AddFruitGoldCoin(m_goid);

        if (m_isHurt) {
          Console.Instance.m_isBossLevel = false;
          Console.Instance.PassOrNot(true,
                                     true,
                                     99);
          Console.m_bossDied = true;
          m_isHurt           = false;
        }

        StartUI.m_SetFruitbookNew(m_id);
        Destroy(gameObject,
                3);

        if (UIManager.m_Shock == 1) {
          UIManager.Instance.StartZhenDong();
        }
      } else {
        UIManager.Instance.PlaySoundEffect(Console.Instance.m_weapon
                                                  .m_strikeSound);
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0,
              0.5f,
              0);
      }
    }


    // Each layer 8 contact past the grace and alive checks, the killing one included, spawns the
    // weapon's effect named by weapon id times 1000 (weapon 3 loads SFX_Effects/3000) at the
    // hitter for half a second.
    if (other.gameObject.layer == 8) {
      var fx = CommonMethods.ResourcesLoad(string.Format("SFX_Effects/{0}",
                                                         Console.Instance.m_weapon
                                                             .m_id *
                                                         1000)) as GameObject;

      fx.name              = "blast";
      fx.transform.position = other.gameObject.transform.position;
      fx.transform.eulerAngles = new
          Vector3(0,
                  -180,
                  -90);
      fx.transform.localScale = Vector3.one;
      Destroy(fx,
              0.5f);

      // For blast weapons the hitter is destroyed and the effect's sphere collider is kept in
      // m_baozha so ColeBaoZha can switch it off 0.1 seconds later.
      if (Console.Instance.m_weapon.m_blast) {
        m_baozha = fx.GetComponent<SphereCollider>();
        Destroy(other.gameObject);
        Invoke("ColeBaoZha",
               0.1f);
      }
    }
  }

  /// <summary>
  /// Spawns one fruit instance from Resources/Fruits named by m_id through
  /// CommonMethods.ResourcesLoad, returning null when the load gives no GameObject.
  /// </summary>
  private Target AddFruits() {
    var fruits = CommonMethods.ResourcesLoad(string.Format("Fruits/{0}",
                                                           m_id)) as GameObject;

    if (fruits == null) {
      Debug.Log("随机水果bug");

      return null;
    }

    float power = 0;
    power = Random.Range(-2f,
                         2f);

    fruits.transform.position = new
        Vector3(transform.position.x + power,
                transform.position.y);
    fruits.transform.eulerAngles = transform.eulerAngles;
    fruits.transform.localScale  = Vector3.one;
    fruits.SetActive(true);
    // Integer Random.Range excludes its maximum, so the spin is a whole number from -2 to 1 on x
    // and -7 to 6 on z.
    fruits.GetComponent<Rigidbody>().angularVelocity = new
        Vector3(Random.Range(-2,
                             2),
                0,
                Random.Range(-7,
                             7));
    Target component = fruits.GetComponent<Target>();

    MainUI.Instance.AddBloodvolumeUI(component);
    component.Initial();

    return component;
  }

  private void OnDestroy() {
    // Reports the pass, with 1, only if no kill has already done so.
    if (m_isHurt) {
      m_isHurt = false;
      Console.Instance.m_isBossLevel = false;
      Console.Instance.PassOrNot(true,
                                 true,
                                 1);
    }
  }
}
