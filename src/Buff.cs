/*
 * A destructible power-up: collisions on layer 8 and triggers on layers 11 and 12 cost m_Ressivity
 * health, and the killing hit hands m_id, m_numerical and m_duration to Console.SetBuff, shows the
 * rags and optional blast object and destroys the power-up 2 seconds later. Initial must run first
 * to scale health and fill the bar. Once Console reports the boss dead outside endless mode,
 * Update shatters the power-up without granting its effect, and touching the object named Ground
 * schedules its removal.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Buff : MonoBehaviour {
  [SerializeField] private GameObject     m_rags;     //模型已经碎片
  [SerializeField] private SphereCollider m_colloder; //碰撞体
  [SerializeField] private GameObject     m_fruits;
  [SerializeField] private Rigidbody      m_rigidbody;
  [SerializeField] private GameObject     m_blast;
  public                   bool           m_isHurt = true;

  public  int          m_id  = 101; //1风。2冰。3火。4炸弹
  /// <summary>
  /// Set from m_HPMax by Initial; zero or below means dead, and every later contact is ignored.
  /// </summary>
  private float        m_HP  = 150; //最大血量
  public  float        m_HPMax = 150;
  public  float        m_numerical = 0.5f; //效果数值
  public  float        m_duration  = 3;   //持续时间
  public  BloodVolumeUI   m_bloodVolume; //血量物体
  /// <summary>
  /// Knockback multipliers used by OnCollisionEnter: x scale and fixed upward speed, both 1.
  /// </summary>
  private float        power    = 1;  //力矩
  private float        powerNew = 1;  //力矩
  public  SphereCollider  m_baozha;

  public void Initial() {
    // The checkpoint multiplier scales health and the cast drops the fraction: 150 × 1.5 gives
    // 225, 150 × 1.25 gives 187. Unlike Boss there is no level bonus.
    var tt   = Console.Instance.m_CheckpointMarkUp * m_HPMax;
    var tt_1 = (long) tt;
    m_HPMax = tt_1;

    m_HP = m_HPMax;
    m_bloodVolume.SetBloodVolume(m_HP,
                                 m_HPMax);
    m_colloder.radius = Random.Range(0.1f, 0.6f);
  }

  void Update() {
    // Same fall-speed cap of 8 as Boss.
    if (m_rigidbody && m_rigidbody.velocity.y < -8.0f) {
      m_rigidbody.velocity = new Vector3(m_rigidbody.velocity.x,
                                         -8.0f);
    }

    // Shatters the power-up without calling SetBuff; the check runs each frame while both flags
    // hold.
    if (Console.m_bossDied && !Console.m_isEndlessMode) {
      m_rags.SetActive(true);
      Destroy(transform.GetComponent<Rigidbody>());
      transform.GetComponent<MeshRenderer>().enabled = false;
      Destroy(transform.GetComponent<SphereCollider>(),
              0.1f);
      Destroy(m_colloder,
              0.1f);
      Destroy(m_fruits);
      Destroy(gameObject,
              2);

      if (m_bloodVolume) {
        m_bloodVolume.SetBloodVolume(0,
                                     m_HPMax);
      }
    }
  }

  private void OnCollisionEnter(Collision collision) {
    if (m_HP <= 0f) {
      Debug.Log("已经挂了");

      return;
    }

    // Layer 8 hits arrive here through physics collisions, while layers 11 and 12 arrive through
    // OnTriggerEnter.
    if (collision.gameObject.layer == 8) {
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
        // The buff is granted before the other death effects; m_id 4 also plays an explosion sound
        // and, with shock setting 1, vibrates the device besides calling StartZhenDong.
        Console.Instance.SetBuff(m_id,
                                 m_numerical,
                                 m_duration);
        Destroy(gameObject,
                2);
        UIManager.Instance.PlaySoundEffect("buff_kill");

        if (m_blast) {
          m_blast.SetActive(true);
        }

        if (m_id == 4) {
          UIManager.Instance.PlaySoundEffect("Gunshot/Explosion");

          if (UIManager.m_Shock == 1) {
            Handheld.Vibrate();
          }
        }

        if (UIManager.m_Shock == 1) {
          UIManager.Instance.StartZhenDong();
        }
      } else {
        UIManager.Instance.PlaySoundEffect("buff_hit");

        // Buff at x 2 and bullet at 1.5 gives velocity (0.5, 1, 0) with both multipliers at 1.
        float num = transform.position.x - collision.gameObject.transform
                                                    .position.x;
        // Knockback pushes the power-up away from the bullet, as Boss does.
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(num
              * power,
              powerNew,
              0);
      }

      if (collision.gameObject.layer != 11) {
        // Spawns the weapon effect at the bullet's position; for blast weapons the bullet is
        // destroyed and the effect's collider switched off 0.1 seconds later by ColeBaoZha.
        var fx = CommonMethods.ResourcesLoad(string.Format("SFX_Effects/{0}",
                                                           Console.Instance
                                                               .m_weapon
                                                               .m_id *
                                                           1000)) as
            GameObject;


        fx.name = "blast";

        fx.transform.position = collision.gameObject.transform.position;
        fx.transform.eulerAngles = new
            Vector3(0,
                    -180,
                    -90);
        fx.transform.localScale = Vector3.one;
        Destroy(fx,
                0.5f);

        if (Console.Instance.m_weapon.m_blast) {
          m_baozha = fx.GetComponent<SphereCollider>();
          Destroy(collision.gameObject);
          Invoke("ColeBaoZha",
                 0.1f);

          return;
        }
      }
    } else if ((m_isHurt) && collision.gameObject.name == "Ground") {
      // Only a contact with the object named Ground while m_isHurt is still set schedules removal,
      // and clearing the flag keeps it to one.
      m_isHurt = false;
      Destroy(gameObject,
              2);
    }
  }

  void ColeBaoZha() {
    m_baozha.enabled = false;
  }

  private void OnTriggerEnter(Collider other) {
    if (m_HP <= 0f) {
      Debug.Log("已经挂了");

      return;
    }

    // Trigger kills follow the collision death steps and also clear m_isHurt, so a later Ground
    // contact schedules nothing more.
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
        Destroy(gameObject,
                2);
        Console.Instance.SetBuff(m_id,
                                 m_numerical,
                                 m_duration);
        m_isHurt = false;
        UIManager.Instance.PlaySoundEffect("buff_kill");

        if (m_blast) {
          m_blast.SetActive(true);
        }

        if (m_id == 4) {
          UIManager.Instance.PlaySoundEffect("Gunshot/Explosion");

          if (UIManager.m_Shock == 1) {
            Handheld.Vibrate();
          }
        }

        if (UIManager.m_Shock == 1) {
          UIManager.Instance.StartZhenDong();
        }
      } else {
        // A survivor is pushed straight up, at 3 here and at 2 for layer 12.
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
        Console.Instance.SetBuff(m_id,
                                 m_numerical,
                                 m_duration);
        UIManager.Instance.PlaySoundEffect("buff_kill");

        if (m_isHurt) {
          m_isHurt = false;
        }

        if (m_blast) {
          m_blast.SetActive(true);
        }

        if (m_id == 4) {
          UIManager.Instance.PlaySoundEffect("Gunshot/Explosion");

          if (UIManager.m_Shock == 1) {
            Handheld.Vibrate();
          }
        }

        Destroy(gameObject,
                2);

        if (UIManager.m_Shock == 1) {
          UIManager.Instance.StartZhenDong();
        }
      } else {
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0,
              2,
              0);
      }
    }

    // Any trigger not on layer 11, unrelated layers included, spawns the weapon effect at the
    // power-up's own position, not the hitter's, and never destroys the hitter.
    if (other.gameObject.layer != 11) {
      var fx = CommonMethods.ResourcesLoad(string.Format("SFX_Effects/{0}",
                                                         Console.Instance
                                                             .m_weapon
                                                             .m_id *
                                                         1000)) as GameObject;

      fx.name              = "blast";
      fx.transform.position = gameObject.transform.position;
      fx.transform.eulerAngles = new
          Vector3(0,
                  -180,
                  -90);
      fx.transform.localScale = Vector3.one;
      Destroy(fx,
              0.5f);
    }
  }
}
