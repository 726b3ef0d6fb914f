/*
 * Runs one round of a fruit-shooting game. It aims and fires the current weapon from mouse or
 * touch input, spawns fruit in timed waves and bosses, and tracks weapon heat, timed buffs, player
 * health and level progress. Awake loads the tables and the first weapon. GameStart then sets the
 * spawn parameters for classic or endless mode and schedules SteTimeNumwave, after which Update
 * runs the wave cycle through m_timeNumwave, m_start, m_quantityNum and m_waveNumberNews. SetMinHP
 * and PassOrNot turn hits and kills into health, streak and progress updates on MainUI and the
 * settlement screen. Buff state lives in three public static dictionaries keyed by buff id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Instance is set in Awake, so the most recently woken Console is the one reached through
/// Console.Instance.
/// </summary>
public class Console : MonoBehaviour
{
    [SerializeField] private ShakeCamera m_shakeCamera;
    [SerializeField] GameObject m_ConsoleObj;        //炮台    
    [SerializeField] GameObject m_bullet;//子弹
    [SerializeField] GameObject m_Fruits;//水果
    [SerializeField] GameObject m_weaponAttachment;//武器独特的附件                                     

    /// <summary>
    /// 生命值
    /// </summary>
    public int m_maiHPMax = 1000;
    /// <summary>
    /// 生命值
    /// </summary>
    public int m_maiHP = 3;

    /// <summary>
    /// 水果刷新间隔最小时间（第一章）
    /// </summary>
    public float m_targetBirthIntervalSmall = 0.5f;
    /// <summary>
    /// 水果刷新间隔最大时间（第一章）
    /// </summary>
    public float m_targetBirthIntervalMax = 1f;
    /// <summary>
    /// 波次（第一章）
    /// </summary>
    public int m_waveNumber = 3;
    /// <summary>
    /// 波次间隔（第一章）
    /// </summary>
    public float m_waveInterval = 2f;
    /// <summary>
    /// 数量（第一章）
    /// </summary>
    public int m_quantity = 15;
    /// <summary>
    /// 水果刷新间隔最小时间（第一章Boss）
    /// </summary>
    public float m_targetBirthIntervalSmallBoss = 0.5f;
    /// <summary>
    /// 水果刷新间隔最大时间（第一章Boss）
    /// </summary>
    public float m_targetBirthIntervalMaxBoss = 1f;
    /// <summary>
    /// 波次（第一章Boss）
    /// </summary>
    public int m_waveNumberBoss = 3;
    /// <summary>
    /// 波次间隔（第一章Boss）
    /// </summary>
    public float m_waveIntervalBoss = 2f;
    /// <summary>
    /// 数量（第一章Boss）
    /// </summary>
    public int m_quantityBoss = 15;
    /// <summary>
    /// 水果刷新间隔最小时间（第一章Boss）
    /// </summary>
    public float m_targetBirthIntervalSmallBossNew = 0.5f;
    /// <summary>
    /// 水果刷新间隔最大时间（第一章Boss）
    /// </summary>
    public float m_targetBirthIntervalMaxBossNew = 1f;
    /// <summary>
    /// 波次间隔（第一章Boss）
    /// </summary>
    public float m_waveIntervalBossNew = 2f;
    /// <summary>
    /// 数量（第一章Boss）
    /// </summary>
    public int m_quantityBossNew = 15;

    /// <summary>
    /// 水果刷新间隔最小时间（无尽）
    /// </summary>
    public float m_targetBirthIntervalSmallEndless = 0.5f;
    /// <summary>
    /// 水果刷新间隔最大时间（无尽）
    /// </summary>
    public float m_targetBirthIntervalMaxEndless = 1f;
    /// <summary>
    /// 波次（无尽）
    /// </summary>
    public int m_waveNumberEndless = 999;
    /// <summary>
    /// 波次间隔（无尽）
    /// </summary>
    public float m_waveIntervalEndless = 2f;
    /// <summary>
    /// 数量（无尽）
    /// </summary>
    public int m_quantityEndless = 15;
    /// <summary>
    /// 水果刷新间隔最小时间（无尽临时变量）
    /// </summary>
    private float m_targetBirthIntervalSmallNew = 0.5f;
    /// <summary>
    /// 水果刷新间隔最大时间（无尽临时变量）
    /// </summary>
    private float m_targetBirthIntervalMaxNew = 1f;
    /// <summary>
    /// 波次（无尽临时变量）
    /// </summary>
    private int m_waveNumberNew = 3;
    /// <summary>
    /// 波次间隔（无尽临时变量）
    /// </summary>
    private float m_waveIntervalNew = 2f;
    /// <summary>
    /// 数量（无尽临时变量）
    /// </summary>
    private float m_quantityfloat;
    /// <summary>
    /// 数量（无尽临时变量）
    /// </summary>
    private int m_quantityNew = 15;
    /// <summary>
    /// 最后一波的倒计时
    /// </summary>
    public int m_lastTime = 10;
    
    /// <summary>
    /// 过热时间
    /// </summary>
    public float m_calorific = 0.1f;

    public Weapon m_weapon;

    [SerializeField] EventSystem myEventSystem;

    [SerializeField] private GameObject[] m_buffTX = new GameObject[3];
    /// <summary>
    /// Current delay between two fruit spawns. Update draws it again after every spawn from the
    /// range m_targetBirthIntervalSmallNew to m_targetBirthIntervalMaxNew.
    /// </summary>
    private float m_targetBirthInterval = 2f;
    /// <summary>
    /// 水果信息
    /// </summary>
    public List<FruitData> m_fruitList = new List<FruitData>();
    /// <summary>
    /// Filled from the Checkpoint table, one row per level. It is indexed by m_Level or m_LevelNew,
    /// so the table needs a row for every level that can be reached.
    /// </summary>
    private List<float> m_checkpointMarkUp = new List<float>();
    private List<float> m_checkpointGoldUp = new List<float>();
    public float m_offsetCoefficientMinX = 0.8f;
    public float m_offsetCoefficientMaxX = 1.2f;
    public float m_offsetCoefficientMinY = 0.8f;
    public float m_offsetCoefficientMaxY = 1.2f;
    /// <summary>
    /// 关卡递增
    /// </summary>
    public float m_quantityBarrier = 1.002f;
    /// <summary>
    /// 间隔系数关卡递减
    /// </summary>
    public float m_intervalCoefficient = 0.996f;
    /// <summary>
    /// 血量加成
    /// </summary>
    public float m_bossHpPlus = 1.002f;
    /// <summary>
    /// Buff chances in percent from the BuffProbability table, read cumulatively by SetBuff().
    /// </summary>
    private List<float> m_buffProbability = new List<float>();
    /// <summary>
    /// 连斩间隔时间
    /// </summary>
    public float m_serialKillingInterval = 2f;
    private GameObject m_sparkEffect;
    private GameObject m_bulletEffect;
    private float m_ressivity;
    /// <summary>
    /// Base value from the weapon, multiplied by buff 0's strength while buff 0's timer is
    /// positive. With a base of 10 and buff 0 holding strength 1.5 and time 3, this returns 15.
    /// </summary>
    public float m_Ressivity
    {
        get
        {
            if (m_timeLsit.ContainsKey(0) && m_timeLsit[0]>0)
            {
                return m_ressivity* m_numLsit[0];
            }
            else
            {
                return m_ressivity;
            }
        }
    }
    /// <summary>
    /// Counts kills (PassOrNot's m_number) toward m_gateProgressMax; in classic non-boss levels it
    /// decides victory.
    /// </summary>
    private int m_annihilationNumber;
    /// <summary>
    /// Heat gauge, kept between 0 and 100. At 100 AddBullet refuses to fire.
    /// </summary>
    public float m_calorificValue;
    /// <summary>
    /// True while the current wave is spawning fruit.
    /// </summary>
    private bool m_start;
    /// <summary>
    /// Time the last wave finished. 10000 pushes this far into the future, so Update starts no wave
    /// until SteTimeNumwave sets it to 0.
    /// </summary>
    private float m_timeNumwave = 10000f;
    /// <summary>
    /// Fruits spawned so far in the current wave, including spawn attempts that returned null.
    /// </summary>
    private int m_quantityNum;
    [SerializeField]
    private List<GameObject> m_fruitsObj = new List<GameObject>();
    /// <summary>
    /// Waves finished in the current phase, compared against m_waveNumberNew.
    /// </summary>
    private int m_waveNumberNews;

    /// <summary>
    /// Sum of the weights of unlocked fruit, rebuilt in GameStart and used as the exclusive upper
    /// bound of the weighted draws.
    /// </summary>
    private int m_weightMax;

    /// <summary>
    /// While true, Update widens the field of view toward 65; while false, it narrows it toward 59.
    /// GameStart clears it and Eliminate sets it.
    /// </summary>
    public bool m_islajing = true;
    /// <summary>
    /// 是否是Boss关卡
    /// </summary>
    public bool m_isBossLevel;

    /// <summary>
    /// 当前关卡（无尽）
    /// </summary>
    public static int m_LevelNew;
    /// <summary>
    /// 当前关卡
    /// </summary>
    public static int m_Level
    {
        get
        {
            // Kept in PlayerPrefs under "m_Level", so the level survives restarts. It reads 0 when
            // the key was never written.
            return PlayerPrefs.GetInt("m_Level");
        }
        set
        {
            PlayerPrefs.SetInt("m_Level", value);
        }
    }
    /// <summary>
    /// Per-level multiplier from the Checkpoint table, chosen by the endless level in endless mode
    /// and by the saved level otherwise.
    /// </summary>
    public float m_CheckpointMarkUp
    {
        get
        {
            if (m_isEndlessMode)
            {
                return m_checkpointMarkUp[m_LevelNew];
            }else
                return m_checkpointMarkUp[m_Level];
        }
    }
    public float m_CheckpointGoldUp
    {
        get
        {
            if (m_isEndlessMode)
            {
                return m_checkpointGoldUp[m_LevelNew];
            }
            else
                return m_checkpointGoldUp[m_Level];
        }
    }
    /// <summary>
    /// Keyed by buff id. Update only ticks ids 0 to 2. m_numLsit holds the strength, m_timeLsit the
    /// seconds left, and m_timeLsitMax the starting duration used for the UI fill.
    /// </summary>
    public static Dictionary<int, float> m_numLsit = new Dictionary<int, float>();
    public static Dictionary<int, float> m_timeLsit = new Dictionary<int, float>();
    public static Dictionary<int, float> m_timeLsitMax = new Dictionary<int, float>();
    public GameObject m_specialBullet;
    /// <summary>
    /// 发射时候的系数
    /// </summary>
    public float m_fashe = 0;

    [SerializeField]
    Animator m_Animator;
    /// <summary>
    /// True from a press that began off the UI until the button is released.
    /// </summary>
    private bool m_shoot;
    private bool m_isBoss;
    /// <summary>
    /// Time of the last shot (0 before the first), gating fire rate by m_weapon.m_interval.
    /// </summary>
    private float m_timeNum;
    /// <summary>
    /// Time of the last fruit spawn; 0 lets the first spawn of a wave happen at once.
    /// </summary>
    private float m_timeNumNew;
    /// <summary>
    /// Time of the last cooling step, read by the heat logic in Update.
    /// </summary>
    private float m_timeNumCalorific;
    public static Console Instance;
    public static bool m_bossDied = false;
    [SerializeField]
    GameObject m_TV;
    [SerializeField]
    GameObject m_Gold;
    /// <summary>
    /// Time of the last buff tick; buffs tick every 0.1 seconds.
    /// </summary>
    private float m_buffTime;
    public static bool m_isEndlessMode = false;
    private void Awake()
    {
        Instance = this;
        m_timeNumCalorific = Time.time;
        // Tables load before SwitchWeapons and before any GameStart, since the fruit weights and
        // checkpoint lists come from them.
        LoadTable();
        // m_weapon is still empty here, so SwitchWeapons skips the destroy branch and builds the
        // first weapon.
        SwitchWeapons(UIManager.m_CurrentWeapons);
        // Offset from the screen ratio. For a 1080x1920 screen, 1920/1080 ≈ 1.778, so (1.778 -
        // 2.222) * -4.5 ≈ 2.0. m_Gold then sits at x = 2 and m_TV at x = -2. At a ratio of exactly
        // 2.222 both sit at 0.
        float m_v3 = (Screen.height / (float)Screen.width - 2.222f) * -4.5f;

        m_Gold.transform.localPosition = new Vector3(m_v3, 0);
        m_TV.transform.localPosition = new Vector3(-m_v3, 0);
        Application.targetFrameRate = 60;
    }
    /// <summary>
    /// Scratch vector reused by PointToAngle.
    /// </summary>
    Vector2 p;
    /// <summary>
    /// Counts countdown sounds played by PlaySound since GameStart.
    /// </summary>
    private int m_playSoundNum;

    void Update()
    {
        // The field of view steps 0.25 per frame, not per second. Going from 59 to 65 takes 24
        // frames.
        if (m_islajing && Camera.main.fieldOfView<65)
        {
            Camera.main.fieldOfView += 0.25f;
        }
        if (!m_islajing && Camera.main.fieldOfView > 59)
        {
            Camera.main.fieldOfView -= 0.25f;
        }

        if (Input.GetMouseButtonDown(0))        //判断鼠标左键是否按下   
        {
            // A mouse click without a touch asks about the mouse pointer (-1).
            if (!myEventSystem.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
            {
                Debug.Log("没有UI");
                // The press started off the UI, so firing begins.
                m_shoot = true;
            }
            else if (myEventSystem.currentSelectedGameObject == null)
                m_shoot = true;
        }
        // On release, beam weapons (types 1 and 2) hide their effect and play their gunshot sound
        // once.
        if (Input.GetMouseButtonUp(0))        //判断鼠标左键是否抬起               
        {
            if (m_weapon.m_type == 1 || m_weapon.m_type == 2)
            {
                m_specialBullet.SetActive(false);
                UIManager.Instance.PlaySoundEffect("Gunshot/" + m_weapon.m_soundEffect);
            }
            m_shoot = false;
        }
        if (m_shoot)
        {
            // ty stays 0 when the pointer's y is not above 0, so the aim never uses a negative
            // screen height.
            float ty = 0;
            float tx = Input.mousePosition.x;
            if (Input.mousePosition.y > 0)
            {
                ty = Input.mousePosition.y;
            }

            // Converts the pointer to world space at the screen depth of m_ConsoleObj, so the aim
            // point lies on the turret's plane.
            var vec3 = Camera.main.ScreenToWorldPoint(new Vector3(tx, ty, Camera.main.WorldToScreenPoint(m_ConsoleObj.transform.position).z));
            // The aim point is forced at least 0.5 above the weapon. The direction then always
            // points upward, and PointToAngle returns a value between 0 and 180.
            if (vec3.y < m_weapon.gameObject.transform.position.y + 0.5f)
            {
                vec3.y = m_weapon.gameObject.transform.position.y + 0.5f;
            }
            if (m_weapon.m_type == 2)
            {
                // The laser (type 2) is redrawn every frame from the weapon toward the aim point.
                m_specialBullet.GetComponentInChildren<Laser>().ShootBeamInDir(m_weapon.gameObject.transform.position, vec3, m_weapon.m_bullet.position);
            }
            var target = PointToAngle(new Vector2(m_weapon.transform.position.x, m_weapon.transform.position.y), new Vector2(vec3.x, vec3.y));

            // PointToAngle measures from the +x axis, so subtracting 90 makes straight up equal to
            // a rotation of 0.
            m_ConsoleObj.transform.localEulerAngles = new Vector3(0, 0, target - 90);
            // The weapon model turns by the pointer's horizontal offset from screen centre per
            // unit of height. With tx 100 pixels right of centre and ty 500, angle = 0.2 and num =
            // 60. The result is clamped to -60 through 140.
            var angle = (tx - Screen.width / 2) / ty;
            var num = 40 + angle * 100;
            num = num > 140 ? 140 : num;
            num = num < -60 ? -60 : num;

            m_weapon.transform.localEulerAngles = new Vector3(-90, 0, num);
            // Fires on the first press, then again each time m_weapon.m_interval has passed while
            // the button is held.
            if (m_timeNum == 0 || Time.time - m_timeNum >= m_weapon.m_interval)
            {
                m_timeNum = Time.time;
                AddBullet();
            }
        }
        // Starts the next wave once m_waveIntervalNew seconds have passed since the last one
        // ended. With m_timeNumwave at 0, that happens as soon as Time.time reaches the interval.
        if (Time.time - m_timeNumwave >= m_waveIntervalNew)
        {
            m_start = true;
        }
        
        if (m_start)
        {
            if (m_timeNumNew == 0 || Time.time - m_timeNumNew >= m_targetBirthInterval)
            {
                // Spawns only while the phase has waves left. The completion check below still
                // runs either way.
                if (m_waveNumberNews < m_waveNumberNew)
                {
                    m_timeNumNew = Time.time;
                    m_targetBirthInterval = UnityEngine.Random.Range(m_targetBirthIntervalSmallNew, m_targetBirthIntervalMaxNew);
                    // The list is replaced at the first fruit of each wave, so Eliminate only
                    // reaches fruit from the current wave.
                    if (m_quantityNum == 0)
                    {
                        m_fruitsObj = new List<GameObject>();
                    }
                    // AddFruits may return null, and the count below still rises, so a failed draw
                    // uses up one slot of the wave.
                    AddFruits();
                    m_quantityNum++;
                }

                // A finished wave resets the count, stamps the end time for the pause, and stops
                // spawning.
                if (m_quantityNum >= m_quantityNew)   //当前波次刷新完成
                {
                    m_quantityNum = 0;
                    m_timeNumwave = Time.time;
                    m_start = false;
                    m_waveNumberNews++;
                    
                        
                    // Each endless wave raises the level, grows the quantity by 2% and shortens
                    // both intervals by 2%. From 15, the float runs 15.3, 15.606, 15.918, 16.236,
                    // so the whole count first becomes 16 after the fourth wave.
                    if (m_isEndlessMode)
                    {
                        m_LevelNew++;
                        m_quantityfloat *= 1.02f;
                        m_quantityNew = (int)m_quantityfloat;
                        m_targetBirthIntervalSmallNew *= 0.98f;
                        m_targetBirthIntervalMaxNew *= 0.98f;
                        Debug.Log("当前关卡" + m_LevelNew + "数量" + m_quantityfloat+ "刷新最大时间"+m_targetBirthIntervalMaxNew);
                        MainUI.Instance.SetLevel(m_LevelNew);
                        // A destroyed Unity object compares equal to null, so a new boss is
                        // scheduled once the previous one is gone. The warning shows after 0.1
                        // seconds and the boss appears at 2 seconds.
                        if (m_bossObj == null)
                        {
                            Invoke("AddBoss", 2);
                            Invoke("SetBossYuGao", 0.1f);
                        }
                    }
                    
                    Debug.Log(m_waveNumberNews + "_波_" + m_waveNumberNew);
                    // In a boss level, once the first phase's waves are done, the boss arrives 5
                    // seconds later and fruit keep coming in effectively unlimited waves.
                    // m_waveNumberNew becomes 999, the pause between waves becomes 10, and the
                    // BossNew values apply, scaled by level.
                    if (m_waveNumberNews >= m_waveNumberNew && !m_isBoss && m_isBossLevel)       //Boss关卡倒数第二个波次临时变量
                    {
                        Invoke("AddBoss", 3+2);
                        Invoke("SetBossYuGao", 3);
                        m_waveNumberNew = 999;
                        m_targetBirthIntervalSmallNew = m_targetBirthIntervalSmallBossNew * Mathf.Pow(m_intervalCoefficient, m_Level);
                        m_targetBirthIntervalMaxNew = m_targetBirthIntervalMaxBossNew * Mathf.Pow(m_intervalCoefficient, m_Level);
                        m_waveIntervalNew = 10;
                        m_quantityNew = (int)Mathf.Round(m_quantityBossNew * Mathf.Pow(m_quantityBarrier, m_Level));
                    }
                    // In a non-boss level, the first time all waves finish, the code switches to a
                    // second phase using the Boss values and resets the wave count. The second
                    // time, m_timeNumwave is parked, so no further wave begins.
                    if (m_waveNumberNews >= m_waveNumberNew)
                    {
                        Debug.Log(m_isBoss);
                        if (m_isBoss)
                        {
                            m_timeNumwave = 10000f;
                        }
                        else
                        {
                            m_isBoss = true;
                            m_targetBirthIntervalSmallNew = m_targetBirthIntervalSmallBoss * Mathf.Pow(m_intervalCoefficient, m_Level);
                            m_targetBirthIntervalMaxNew = m_targetBirthIntervalMaxBoss * Mathf.Pow(m_intervalCoefficient, m_Level);
                            m_waveNumberNew = m_waveNumberBoss;
                            m_waveIntervalNew = m_waveIntervalBoss;
                            m_quantityNew = (int)Mathf.Round(m_quantityBoss * Mathf.Pow(m_quantityBarrier, m_Level));
                            m_waveNumberNews = 0;
                        }
                    }
                    // Before the last wave of the second phase, the pause becomes m_lastTime and
                    // MainUI.JinBao runs. With m_waveNumberBoss at 3, this fires after the second
                    // wave.
                    if (m_waveNumberNews == m_waveNumberNew-1 && m_isBoss)
                    {
                        MainUI.Instance.JinBao();
                        m_waveIntervalNew = m_lastTime;
                    }
                }
            }
        }
        //过热
        if (Time.time - m_timeNumCalorific >= m_calorific)
        {
            // At 100 the gauge stays locked until 2.5 seconds after the last cooling step, then
            // drops straight to 0.
            if (m_calorificValue >= 100)
            {
                if (Time.time - m_timeNumCalorific >= 2.5f)
                {
                    m_timeNumCalorific = Time.time;
                    m_calorificValue = 0;
                }
            }
            else
            {
                // Below 100, heat falls by 1 per m_calorific seconds. At 0.1 that is at most 10
                // points a second, limited by frame timing.
                if (m_calorificValue > 0)
                {
                    m_timeNumCalorific = Time.time;
                    m_calorificValue -= 1;
                }
            }
        }

        //增益计时
        if (Time.time - m_buffTime >= 0.1f)
        {
            m_buffTime = Time.time;

            for (int n = 0; n < 3; n++)
            {
                if (m_timeLsit.ContainsKey(n))
                {
                    if (m_timeLsit[n]>0)
                    {
                        if (MainUI.Instance.m_buffImage[n].transform.parent.gameObject.activeSelf == false)
                        {
                            m_buffTX[n].SetActive(true);
                            MainUI.Instance.m_buffImage[n].transform.parent.gameObject.SetActive(true);
                        }


                        m_timeLsit[n] -= 0.1f;
                        MainUI.Instance.m_buffImage[n].fillAmount = 1 - m_timeLsit[n] / m_timeLsitMax[n];
                    }
                    else
                    {
                        if (MainUI.Instance.m_buffImage[n].transform.parent.gameObject.activeSelf == true)
                        {
                            m_buffTX[n].SetActive(false);
                            MainUI.Instance.m_buffImage[n].transform.parent.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

    }


    private void SetBossYuGao()
    {
        MainUI.Instance.SetBossYuGao();
    }
    /// <summary>
    /// Returns degrees from Atan2, from -180 to 180. A p2 straight above p1 gives 90, and one to
    /// the right gives 0.
    /// </summary>
    public float PointToAngle(Vector2 p1, Vector2 p2)
    {
        p.x = p2.x - p1.x;
        p.y = p2.y - p1.y;
        return Mathf.Atan2(p.y,p.x) * 180 / 3.14159265f;
    }
    /// <summary>
    /// Choosing the current weapon again only plays the click sound. Otherwise the old weapon and
    /// its two effects are destroyed before the new ones are loaded by id.
    /// </summary>
    public void SwitchWeapons(int id)
    {
         UIManager.Instance.PlaySoundEffect(UIManager.Audio.ui_click.ToString());
        if (m_weapon)
        {
            if (id== m_weapon.m_id)
            {
                return;
            }
            Destroy(m_weapon.gameObject);
            Destroy(m_sparkEffect);
            Destroy(m_bulletEffect);
        }


        var obj = CommonMethods.ResourcesLoad(string.Format("WeaponModel/{0}", id)) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localEulerAngles = new Vector3(-90,0,0);
        obj.transform.localScale = Vector3.one;
        m_weapon = obj.GetComponent<Weapon>();
        m_ressivity = m_weapon.m_WeaponRessivity;

        //将炮管位置设置为0
        var tr = obj.transform.GetChild(0).transform.GetChild(0);
        m_ConsoleObj.transform.position = new Vector3(0, -3.617f + tr.localPosition.z * 0.07f, 0);
        

        
        obj = null;
        // The spark effect is loaded by id times 10 and the bullet effect by id times 100, so
        // weapon 3 uses SFX_Effects/30 and SFX_Effects/300.
        obj = CommonMethods.ResourcesLoad(string.Format("SFX_Effects/{0}", id * 10)) as GameObject;
        obj.transform.parent = m_weapon.m_Spark.parent;
        obj.transform.localPosition = m_weapon.m_Spark.transform.localPosition - new Vector3(0, 0, tr.localPosition.z * 0.07f);
        m_weapon.m_Spark.transform.localPosition -= new Vector3(0, 0, tr.localPosition.z * 0.07f);
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        m_sparkEffect = obj;

        // Type 0 fires projectiles. The effect is parented to the m_bullet template, which
        // AddBullet clones for each pellet.
        if (m_weapon.m_type == 0)
        {
            obj = null;
            obj = CommonMethods.ResourcesLoad(string.Format("SFX_Effects/{0}", id * 100)) as GameObject;
            m_weapon.m_bullet.transform.localPosition -= new Vector3(0, 0, tr.localPosition.z * 0.07f);
            m_bullet.transform.position = m_weapon.m_bullet.position;
            obj.transform.parent = m_bullet.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = new Vector3(0, -180, -90);
            obj.transform.localScale = Vector3.one;
            m_bulletEffect = obj;
        }
        else if (m_weapon.m_type == 1 || m_weapon.m_type == 2)
        {
            m_specialBullet = (CommonMethods.ResourcesLoad(string.Format("SFX_Effects/{0}", id * 100)) as GameObject);
            m_specialBullet.transform.parent = m_weapon.transform;
            m_weapon.m_bullet.transform.localPosition -= new Vector3(0, 0, tr.localPosition.z * 0.07f);
            m_specialBullet.transform.position = m_weapon.m_bullet.position;
            m_specialBullet.transform.localEulerAngles = new Vector3(180, 0, 0);
            m_specialBullet.transform.localScale = Vector3.one;
            m_specialBullet.SetActive(false);
        }
        tr.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart(bool isEndlessMode)
    {
        m_isEndlessMode = isEndlessMode;
        // A level is a boss level when its number plus 1 is a multiple of 5, as with 4, 9 and 14.
        if ((m_Level + 1) % 5 == 0)
        {
            m_isBossLevel = true;
        }
        else
        {
            m_isBossLevel = false;
        }
        SetObj(false);
        m_islajing = false;
        m_isBoss = false;
        m_deathNum = 0;
        // Resets any change WeaponUp or earlier play left in m_ressivity.
        m_ressivity = m_weapon.m_WeaponRessivity;
        if (m_isEndlessMode)         //开启无尽
        {
            // The starting endless level is s minus twice the whole part of the square root of s,
            // where s is the class plus the stage. For s = 20, that is 20 - 2*4 = 12; for s = 3,
            // it is 3 - 2 = 1. The result is clamped at 0.
            m_LevelNew = m_weapon.m_RessivityClass + m_weapon.m_stage - (int)Math.Sqrt(m_weapon.m_RessivityClass + m_weapon.m_stage)*2;
            if (m_LevelNew<0)
            {
                m_LevelNew = 0;
            }
            Debug.Log("当前关卡" + m_LevelNew);
            MainUI.Instance.SetLevel(m_LevelNew, false);
            m_waveNumberNew = 999; //波次
            m_waveIntervalNew = m_waveIntervalEndless;    //波次间隔
            m_quantityNew = m_quantityEndless;    //数量
            m_quantityfloat = m_quantityEndless;    //数量
            m_targetBirthIntervalSmallNew = m_targetBirthIntervalSmallEndless; //最小刷新水果时间
            m_targetBirthIntervalMaxNew = m_targetBirthIntervalMaxEndless; //最大刷新水果时间
        }
        else//经典模式
        {
            // Total fruit over both phases, each rounded per wave. At level 0, 15*3 + 15*3 = 90.
            // At level 100, 15*1.002^100 ≈ 18.3 rounds to 18, giving 108.
            m_gateProgressMax = (int)Mathf.Round(m_quantity * Mathf.Pow(m_quantityBarrier, m_Level)) * m_waveNumber
                + (int)Mathf.Round(m_quantityBoss * Mathf.Pow(m_quantityBarrier, m_Level)) * m_waveNumberBoss;
            Debug.Log(string.Format("m_quantity  {0}\nm_quantityBoss  {1}\nm_quantityBossNew  {2}", (int)Mathf.Round(m_quantity * Mathf.Pow(m_quantityBarrier, m_Level)), (int)Mathf.Round(m_quantityBoss * Mathf.Pow(m_quantityBarrier, m_Level)), (int)Mathf.Round(m_quantityBossNew * Mathf.Pow(m_quantityBarrier, m_Level))));
            Debug.Log(string.Format("m_targetBirthIntervalSmall  {0}\nm_targetBirthIntervalSmallBoss  {1}\nm_targetBirthIntervalSmallBossNew  {2}",
                (m_targetBirthIntervalSmall * Mathf.Pow(m_intervalCoefficient, m_Level)), (m_targetBirthIntervalSmallBoss * Mathf.Pow(m_intervalCoefficient, m_Level)), (m_targetBirthIntervalSmallBossNew * Mathf.Pow(m_intervalCoefficient, m_Level))));
            Debug.Log(string.Format("m_targetBirthIntervalMax  {0}\nm_targetBirthIntervalMaxBoss  {1}\nm_targetBirthIntervalMaxBossNew  {2}", (m_targetBirthIntervalMax * Mathf.Pow(m_intervalCoefficient, m_Level)),
                (m_targetBirthIntervalMaxBoss * Mathf.Pow(m_intervalCoefficient, m_Level)), (m_targetBirthIntervalMaxBossNew * Mathf.Pow(m_intervalCoefficient, m_Level))));
            m_waveNumberNew = m_waveNumber; //波次
            m_waveIntervalNew = m_waveInterval;    //波次间隔
            // The quantity grows and the intervals shrink with the level. At level 100, 0.996^100
            // ≈ 0.67, so the 0.5 to 1 second range becomes about 0.335 to 0.67.
            m_quantityNew = (int)Mathf.Round(m_quantity * Mathf.Pow(m_quantityBarrier, m_Level));    //数量
            m_targetBirthIntervalSmallNew = m_targetBirthIntervalSmall * Mathf.Pow(m_intervalCoefficient, m_Level); //最小刷新水果时间
            m_targetBirthIntervalMaxNew = m_targetBirthIntervalMax * Mathf.Pow(m_intervalCoefficient, m_Level); //最大刷新水果时间
        }

        m_bossDied = false;
        MainUI.Instance.SetGateProgress(0);
        m_maiHP = m_maiHPMax;
        m_annihilationNumber = 0;
        m_gateProgress = 0;
        m_waveNumberNews = 0;
        m_calorificValue = 0;
        m_quantityNum = 0;
        MainUI.Instance.SetMinHP(false);
        m_start = false;
        // The wave timer is parked and pending Invokes from the last round are cancelled. The
        // first wave is then released 3.5 seconds later, after the countdown.
        m_timeNumwave = 10000f;
        CancelInvoke();
        Invoke("SteTimeNumwave", 3.5f);
        m_playSoundNum = 0;
        PlaySound();

        //计算总比例
        m_weightMax = 0;
        for (int n = 0; n < m_fruitList.Count; n++)
        {
            if (m_fruitList[n].m_openGate <= m_Level)
            {
                m_fruitList[n].m_weightNew = m_weightMax;
                m_weightMax += m_fruitList[n].m_weight;
            }
        }
        
    }
        
    /// <summary>
    /// 消除
    /// </summary>
    public void Eliminate()
    {
        m_ConsoleObj.transform.localEulerAngles = Vector3.zero;
        m_islajing = true;
        for (int n = 0; n < m_fruitsObj.Count; n++)
        {
            if (m_fruitsObj[n] != null)
            {
                Destroy(m_fruitsObj[n]);
            }
        }
    }

    /// <summary>
    /// Calls at 0, 1 and 2 seconds play "321", and the call at 3 seconds plays "start". Each Invoke
    /// schedules the next.
    /// </summary>
    public void PlaySound()
    {
        m_playSoundNum++;
        if (m_playSoundNum<=3)
        {
            UIManager.Instance.PlaySoundEffect("321", 0, true);
            Invoke("PlaySound", 1);
        }
        else
            UIManager.Instance.PlaySoundEffect("start", 0, true);

    }

    /// <summary>
    /// Releases the wave timer parked at 10000, letting Update start the first wave.
    /// </summary>
    public void SteTimeNumwave()
    {
        m_timeNumwave = 0;
        Debug.Log("SteTimeNumwave==0");
    }
    /// <summary>
    /// 死亡次数
    /// </summary>
    private int m_deathNum;
    /// <summary>
    /// 关卡进度
    /// </summary>
    private int m_gateProgress;
    /// <summary>
    /// 关卡进度最大
    /// </summary>
    private int m_gateProgressMax;
    private int m_serialKilling;
    private float m_serialKillingTime;
    /// <summary>
    /// 子弹生成
    /// </summary>
    private void AddBullet()
    {
        
        if (m_calorificValue >= 100)
        {
            if (m_weapon.m_type == 1 || m_weapon.m_type == 2)
            {
                m_specialBullet.SetActive(false);
                UIManager.Instance.PlaySoundEffect("Gunshot/" + m_weapon.m_soundEffect);
            }
            UIManager.Instance.PlaySoundEffect("dry_fire", 0, true);
            return;
        }
        if (m_weapon.m_type == 1 || m_weapon.m_type == 2)
        {
            m_specialBullet.SetActive(true);
            UIManager.Instance.PlaySoundEffect("Gunshot/" + m_weapon.m_soundEffect, 1, true);
        }
        if (m_weapon.m_type == 0)
        {
            UIManager.Instance.PlaySoundEffect("Gunshot/" + m_weapon.m_soundEffect, 0, true);
        }
        m_shakeCamera.shake(m_weapon.m_recoilForce);
        if (m_timeLsit.ContainsKey(2))   //冰冻炮
        {
            if (m_timeLsit[2] > 0)
            {
                
            }
            else
            {
                if (UIManager.Instance.m_MaiUI.gameObject.activeSelf)
                {
                    m_calorificValue += m_weapon.m_Heat;
                }
            }
        }
        else
        {
            if (UIManager.Instance.m_MaiUI.gameObject.activeSelf)
            {
                m_calorificValue += m_weapon.m_Heat;
            }
        }
        // Heat is capped at 100 and MainUI is told to show the reload state.
        if (m_calorificValue >= 100)
        {
            m_calorificValue = 100;
            MainUI.Instance.SetAmmunitionLoading();
        }

        //子弹打击特效
        m_sparkEffect.SetActive(false);
        m_sparkEffect.SetActive(true);
        //子弹精度
        var accuracy = UnityEngine.Random.Range(-m_weapon.m_accuracy, m_weapon.m_accuracy);
        if (m_weapon.m_type == 0)
        {
            // Pellets fan out around the template angle. With 3 pellets 10 degrees apart and no
            // spread, the offsets are 10, 0 and -10; with 2, they are 5 and -5. The formula
            // centres the fan for odd and even counts alike.
            for (int i = 0; i < m_weapon.m_scattering; i++)
            {
                GameObject go = Instantiate(m_bullet);
                go.transform.position = m_weapon.m_bullet.position;
                if (m_weapon.m_scattering % 2 != 0)
                {
                    go.transform.eulerAngles = m_bullet.transform.eulerAngles + new Vector3(accuracy + (m_weapon.m_scattering - 1) * m_weapon.m_scatteringAngle / 2 - i * m_weapon.m_scatteringAngle, 0, 0);
                }
                else
                {
                    go.transform.eulerAngles = m_bullet.transform.eulerAngles + new Vector3(accuracy + (m_weapon.m_scattering - 1) * m_weapon.m_scatteringAngle / 2 - i * m_weapon.m_scatteringAngle, 0, 0);
                }
                go.transform.localScale = m_bullet.transform.localScale;
                go.SetActive(true);

            }
        }
        else
        {
            if (m_weapon.m_type == 1 || m_weapon.m_type == 2)
            {
                // The beam's collider is switched off and on so its contacts with targets already
                // inside begin again at each shot.
                BoxCollider boxCollider = m_specialBullet.GetComponent<BoxCollider>();
                boxCollider.enabled = false;
                boxCollider.enabled = true;
            }
        }
        
    }
    int m_num;
    /// <summary>
    /// 水果生成
    /// </summary>
    private Target AddFruits()
    {
        // Spawns alternate sides. Even calls place x between 3 and 4.8, odd calls between -4.8 and
        // -3; y is drawn from -3 to 3.
        float x1 = 0, x2 = 0;
        if (m_num % 2 == 0)
        {
            x1 = 3;
            x2 = 4.8f;
        }
        else
        {
            x1 = -4.8f;
            x2 = -3;
        }
        m_num++;

        Vector2 vector=new Vector2(UnityEngine.Random.Range(x1, x2), UnityEngine.Random.Range(-3f, 3f));
        m_Fruits.transform.localPosition = vector;


        GameObject obj = null;
        //随机偏移系数
        var offsetCoefficientX = UnityEngine.Random.Range(m_offsetCoefficientMinX, m_offsetCoefficientMaxX);
        var offsetCoefficientY = UnityEngine.Random.Range(m_offsetCoefficientMinY, m_offsetCoefficientMaxY);

        // tempNum is drawn from 0 to m_weightMax minus one, and each fruit takes the draws from
        // its start up to, not including, its start plus its weight. With weights 10 and 5, draws
        // 0 to 9 pick the first fruit and 10 to 14 the second.
        int tempNum = UnityEngine.Random.Range(0, m_weightMax);
        for (int n = 0; n < m_fruitList.Count; n++)
        {
            if (tempNum >= m_fruitList[n].m_weightNew && tempNum < m_fruitList[n].m_weightNew + m_fruitList[n].m_weight)
            {
                obj = CommonMethods.ResourcesLoad(string.Format("Fruits/{0}", m_fruitList[n].m_id)) as GameObject;
                break;
            }
        }

        // With no match, nothing spawns and null is returned.
        if (obj == null)
        {
            Debug.Log("随机水果bug");
            return null;
        }
        else
        {
            m_fruitsObj.Add(obj);
        }
        obj.transform.position = m_Fruits.transform.position;

        obj.transform.eulerAngles = m_Fruits.transform.eulerAngles;
        obj.transform.localScale = m_Fruits.transform.localScale;
        obj.SetActive(true);

        //给物体施加力
        obj.GetComponent<Rigidbody>().AddForce(new Vector3(vector.x * -0.25f  * offsetCoefficientX, (7 - vector.y * 0.4f + m_fashe) * offsetCoefficientY, 0), ForceMode.Impulse);
        //给物体添加角加速度
        obj.GetComponent<Rigidbody>().angularVelocity = new Vector3(UnityEngine.Random.Range(-2, 2), 0, UnityEngine.Random.Range(-7, 7));


        Target target = obj.GetComponent<Target>();
        // The health bar is registered before Initial runs on the target.
        MainUI.Instance.AddBloodvolumeUI(target);
        target.Initial();
        return target;
    }
    public GameObject m_bossObj;
    /// <summary>
    /// Picks the boss fruit with the same weighted draw, but includes the upper end of each range.
    /// It loads that fruit's _BOSS object at (0, 7.3) and registers its health bar.
    /// </summary>
    public void AddBoss()
    {       
        int tempNum = UnityEngine.Random.Range(0, m_weightMax);
        int id = 0;
        for (int n = 0; n < m_fruitList.Count; n++)
        {
            if (tempNum >= m_fruitList[n].m_weightNew && tempNum <= m_fruitList[n].m_weightNew + m_fruitList[n].m_weight)
            {
                id = m_fruitList[n].m_id;
                m_bossObj = CommonMethods.ResourcesLoad(string.Format("Fruits/{0}_BOSS", id)) as GameObject;
                break;
            }
        }
        m_bossObj.transform.position = new Vector3(0, 7.30f);
        m_bossObj.transform.eulerAngles = Vector3.zero;
        m_bossObj.transform.localScale = Vector3.one;
        m_bossObj.GetComponent<Boss>().m_id = id;
        MainUI.Instance.AddBossBloodvolumeUI(m_bossObj.GetComponent<Boss>());

    }

    /// <summary>
    /// Replays the attachment effect and reloads m_ressivity from the weapon's current value.
    /// </summary>
    public void WeaponUp()
    {
        m_weaponAttachment.SetActive(false);
        m_weaponAttachment.SetActive(true);
        m_ressivity = m_weapon.m_WeaponRessivity;
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver()
    {
        CancelInvoke();
        m_timeNumwave = 10000f;
        m_start = false;     
    }

    /// <summary>
    /// 设置生命值
    /// </summary>
    /// <param name="num"></param>
    public void SetMinHP(int num, bool isbuf=false)
    {
        if (num<=0 && m_maiHP<=0)
        {
            return;
        }
        m_maiHP += num;
           
        if (m_maiHP <= 0)
        {
            m_maiHP = 0;
            m_timeNumwave = 10000f;
            if (m_deathNum == 0)
            {

                if (UIManager.Instance.m_MaiUI.gameObject.activeSelf && !UIManager.Instance.m_SettlementUI.gameObject.activeSelf)
                   MainUI.Instance.OpenCountDown();
            }
            else
            {
                GameOver();//结束
                if (!UIManager.Instance.m_SettlementUI.gameObject.activeSelf)
                {
                    UIManager.Instance.m_SettlementUI.gameObject.SetActive(true);
                    if (m_isEndlessMode)
                    {
                        UIManager.Instance.m_SettlementUI.Open(2, MainUI.Instance.m_fruitJifen);
                    }
                    else
                        UIManager.Instance.m_SettlementUI.Open(1, 0);//失败
                }

            }
            m_deathNum++;
        }

        // A non-positive change still reports to PassOrNot without a streak. Ordinary damage
        // counts as one kill toward progress, while buff 4 damage (isbuf) only refreshes the bar.
        if (num <= 0)
        {
            PassOrNot(!isbuf,false,1);
            
        }
          

        if (num < 0)
        {
            MainUI.Instance.SetMinHP(true);
        }
        else
        {
            MainUI.Instance.SetMinHP(false);
        }
    }

    /// <summary>
    /// 判断是否到达过关
    /// </summary>
    /// <param name="isadd"></param>
    public void PassOrNot(bool isadd = true, bool issheji = true, int m_number = 1)
    {

        if (isadd)
        {
            m_annihilationNumber += m_number;
            m_gateProgress++;
            
            //判断连杀

            if (issheji)
            {
                if (m_serialKillingTime == 0 || Time.time - m_serialKillingTime < m_serialKillingInterval)
                {
                    m_serialKilling++;
                    
                }
                else
                {
                    m_serialKilling = 1;
                }
                m_serialKillingTime = Time.time;

                MainUI.Instance.SetSerialKilling(m_serialKilling);

            }
                
            


        }
        if (m_isEndlessMode)
        {
            MainUI.Instance.SetGateProgress((float)m_gateProgress / (float)m_gateProgressMax);
            // In endless mode the progress bar wraps back to 0 each time it fills.
            if (m_gateProgress >= m_gateProgressMax)
            {
                m_gateProgress = 0;
            }
        }
        else
        {
            MainUI.Instance.SetGateProgress((float)m_gateProgress / (float)m_gateProgressMax);
            // A classic non-boss level is won when kills reach m_gateProgressMax while health is
            // above 0 and UIManager.m_isGame is set.
            if (!m_isBossLevel && m_annihilationNumber >= m_gateProgressMax && m_maiHP > 0 && UIManager.m_isGame)
            {
                UIManager.Instance.ManagementInterface(UI.SettlementUI, true);
                if (m_maiHP <= 0)
                {
                    if (m_isEndlessMode)
                    {
                        UIManager.Instance.m_SettlementUI.Open(2, MainUI.Instance.m_fruitJifen);
                    }
                    else
                        UIManager.Instance.m_SettlementUI.Open(1, 0);//失败
                }
                else
                {
                    // Triggers only when the level is at least 10 and the next level is a boss
                    // level, as at levels 13 and 18.
                    if (m_Level + 1 > 10 && (m_Level + 2) % 5 == 0)
                    {
                        UIManager.Instance.AdFunctionScripNet(12);
                    }

                    UIManager.Instance.m_SettlementUI.Open(0, 0);//胜利
                }
                GameOver();//结束
            }
        }
        
    }

    public void AdvertisingClosed12()
    {
        UIManager.m_AdvertisementNum++;
    }

    /// <summary>
    /// 增益设置
    /// </summary>
    /// <param name="num"></param>
    /// <param name="tiem"></param>
    public void SetBuff(int id, float num, float tiem)
    {
        MainUI.Instance.SetAttributePromotion(id);
        if (id == 3)
        {
            SetMinHP(1);
            return;
        }
        else if(id == 4)
        {
            SetMinHP(-1,true);
            return;
        }

        if (m_timeLsit.ContainsKey(id))
        {
            m_timeLsit[id] = tiem;
            m_timeLsitMax[id] = tiem;
            m_numLsit[id] = num;
        }
        else
        {
            m_timeLsit.Add(id, tiem);
            m_timeLsitMax.Add(id, tiem);
            m_numLsit.Add(id, num);
        }
    }

    /// <summary>
    /// Draws from 0 to 100 against cumulative chances. With chances 30, 20 and 50, a draw of 42
    /// returns 1. If the draw reaches the sum of the chances, -100 is returned.
    /// </summary>
    public int SetBuff()
    {
        float tempValue = UnityEngine.Random.Range(0f, 100f);
        float valueMax = 0;
        for (int n = 0; n < m_buffProbability.Count; n++)
        {
            valueMax += m_buffProbability[n];
            if ( tempValue< valueMax)
            {
                return n;
            }
        }
        return -100;

    }

    public void SetObj(bool isOpen)
    {
        m_Animator.SetBool("isOpen", isOpen);
    }

    public void SetTV(bool isxianshi)
    {
        m_TV.SetActive(isxianshi);
    }

    /// <summary>
    /// 加载水果配置
    /// </summary>
    private void LoadTable()
    {
        var array = CommonMethods.Read("/FruitRefresh");
        for (int i = 0; i < array.GetLength(0); i++)
        {
            int num = 0;
            FruitData fruitData = new FruitData();
            fruitData.m_id = int.Parse(array[i, num++]);
            fruitData.m_weight = int.Parse(array[i, num++]);
            fruitData.m_openGate = int.Parse(array[i, num++]);
            fruitData.m_name = array[i, num++];
            fruitData.m_describe = array[i, num++];
            fruitData.m_reward = int.Parse(array[i, num++]);
            m_fruitList.Add(fruitData);
        }

        UIManager.Instance.m_StartUI.SetHongDian();

        array = CommonMethods.Read("/Checkpoint");
        for (int i = 0; i < array.GetLength(0); i++)
        {
            m_checkpointMarkUp.Add(float.Parse(array[i, 1]));
            m_checkpointGoldUp.Add(float.Parse(array[i, 2]));
        }

        array = CommonMethods.Read("/BuffProbability");
        for (int i = 0; i < array.GetLength(0); i++)
        {
            m_buffProbability.Add(float.Parse(array[i, 1]));
        }
    }
}
