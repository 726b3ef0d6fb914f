using System;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scene of the player from a clean state: no saved progress, a fresh static
/// game state, a fixed random seed and the time server's clock at the present.
/// </summary>
public abstract class GameTest
{
    protected static readonly TimeServer Server = new TimeServer();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Server.Shift = TimeSpan.Zero;
        AudioSource.Played.Clear();
        Restart();
    }

    /// <summary>Quits and starts the game again, keeping the saved progress.</summary>
    protected static void Restart()
    {
        WeaponUI.m_weaponList.Clear();
        Console.m_numLsit.Clear();
        Console.m_timeLsit.Clear();
        Console.m_timeLsitMax.Clear();
        Console.m_bossDied = false;
        Console.m_isEndlessMode = false;
        StartUI.m_passTheEheckpoint = 0;
        UIManager.m_isGame = false;
        UnityEngine.Random.InitState(7);
        Scene.Build(Server.Url);
        Engine.Step();
    }

    protected static UIManager UI => UIManager.Instance;
    protected static void Click(string type, string name, int n = 1) => Program.Click(type, name, n);
    protected static void Wait(float seconds) => Engine.Run(seconds);
    protected static T Get<T>(object owner, string field) => Scene.Get<T>(owner, field);
    protected static string Text(object owner, string field) => Get<Text>(owner, field).text;
    protected static string Text(object owner, string field, int i) => Get<Text[]>(owner, field)[i].text;
    protected static bool Shown(object owner, string field) => Get<GameObject>(owner, field).activeInHierarchy;

    protected static long Gold => PlayerPrefs.GetString("m_Gold") == "" ? 0 : long.Parse(PlayerPrefs.GetString("m_Gold"));
    protected static int Diamonds => PlayerPrefs.GetInt("m_Diamonds");
    protected static string Stamina => Text(UI.m_CurrencyUI, "m_SpiritdText");

    protected static void SetStamina(int value)
    {
        PlayerPrefs.SetInt("m_IsSpiritd", 1);
        PlayerPrefs.SetInt("m_Spiritd", value);
    }

    /// <summary>Holds the touch on the screen point of a world point.</summary>
    protected static void Touch(Vector3 world)
    {
        var p = Scene.Camera.WorldToScreenPoint(world);
        Input.SetTouch(p.x, p.y);
    }

    protected static void Release() => Input.LiftTouch();

    /// <summary>
    /// Plays as a player would: each frame the touch is held where the lowest fruit or power-up
    /// in reach will be when a bullet gets there; with none in reach the touch is lifted, or held
    /// straight up.
    /// </summary>
    protected static void Play(float seconds, Func<bool> until = null, bool hold = false)
    {
        for (int i = 0, n = (int)(seconds / Engine.FrameTime); i < n && (until == null || !until()); i++)
        {
            var weapon = Console.Instance.m_weapon.transform.position;
            var aims = UnityEngine.Object.FindObjectsOfType<MeshRenderer>()
                .Select(m => m.GetComponent<Rigidbody>())
                .Where(r => r != null && r.transform.position.y > weapon.y + 1 && Math.Abs(r.transform.position.x) < 5.5f)
                .OrderBy(r => r.transform.position.y).FirstOrDefault();
            if (aims == null && hold) Touch(new Vector3(0, 8, 0));
            else if (aims == null) Release();
            else
            {
                var travel = (aims.transform.position - weapon).magnitude / Console.Instance.m_weapon.m_bulletSpeed;
                Touch(aims.transform.position + aims.velocity * travel + (aims.useGravity ? Physics.gravity * (travel * travel / 2) : Vector3.zero));
            }
            Engine.Step();
        }
        Release();
        Engine.Step();
    }

    protected static void StartLevel()
    {
        Click("StartUI", "StartGameBut");
    }

    protected static int Kills => Get<int>(Console.Instance, "m_annihilationNumber");
    protected static float HP(Target target) => Get<float>(target, "m_HP");
    protected static int PlayedCount(string clip) => AudioSource.Played.Count(c => c == "Sound/" + clip);

    /// <summary>A fruit held still at a point, made as Console.AddFruits makes one.</summary>
    protected static Target Fruit(Vector3 position)
    {
        var obj = (GameObject)CommonMethods.ResourcesLoad("Fruits/1001");
        obj.transform.position = position;
        obj.GetComponent<Rigidbody>().useGravity = false;
        var target = obj.GetComponent<Target>();
        MainUI.Instance.AddBloodvolumeUI(target);
        target.Initial();
        return target;
    }
}
