/*
 * Creates the game's scene objects in code and wires the script fields that a saved scene would
 * otherwise hold. It starts with Engine.Reset, then adds a camera with a shake script, a ground
 * collider, the tips UI, the UI manager and the turret console. The manager and the console are
 * created inactive, and components and references are added to their children before
 * SetActive(true), so their scripts first wake with the setup complete. Get and Set reach instance
 * fields of any visibility by reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the game's scene, as Unity would load it: the camera, the ground, the tips, the UI
    /// manager whose screens come from the engine's scene references, and the turret. The player and
    /// the tests use it alike.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// The camera that Program.Show uses to turn world positions into screen points.
        /// </summary>
        public static Camera Camera { get; private set; }

        public static void Build(string timeUrl)
        {
            Engine.Reset();
            var camera = new GameObject("Main Camera");
            camera.transform.position = new Vector3(0, 2, -17);
            Camera = camera.AddComponent<Camera>();
            var shake = camera.AddComponent<ShakeCamera>();

            // Target treats a collision with an object named Ground as a landed fruit and takes a
            // heart, so this name must stay.
            var ground = new GameObject("Ground");
            ground.transform.position = new Vector3(0, -6, 0);
            // With its centre at -6 and a height of 2, the top of the ground lies at y = -5.
            ground.AddComponent<BoxCollider>().size = new Vector3(40, 2, 10);

            new GameObject("TipsUI").AddComponent<TipsUI>();

            var ui = Inactive("UIManager");
            var manager = ui.AddComponent<UIManager>();
            Get<GameObject>(manager.m_MaiUI, "m_bloodvolumeUI").AddComponent<BloodVolumeUI>();
            // Each buff image is moved under its own inactive holder, so it is hidden until that
            // holder is switched on.
            for (var i = 0; i < manager.m_MaiUI.m_buffImage.Length; i++)
            {
                var holder = new GameObject($"m_buffImage[{i}]");
                holder.SetActive(false);
                holder.transform.parent = manager.m_MaiUI.transform;
                manager.m_MaiUI.m_buffImage[i].transform.parent = holder.transform;
            }
            var start = manager.m_StartUI;
            Get<GameObject>(start, "m_signInIcon").AddComponent<SignIn>();
            Get<GameObject>(start, "m_fruitatlas").AddComponent<Fruitatlas>();
            var goid = Get<GameObject>(start, "m_goid");
            goid.AddComponent<Image>();
            goid.AddComponent<UIGoid>();
            // StartUI asks the local TimeServer for the date instead of a public server.
            start.m_timeUrl = timeUrl;
            Get<GameObject>(manager.m_WeaponUI, "m_weaponIconObj").AddComponent<WeaponIcon>();
            ui.SetActive(true);

            var root = Inactive("Console");
            root.transform.position = new Vector3(0, -3.6f, 0);
            var console = root.AddComponent<Console>();
            // The console shakes the main camera through this private reference.
            Set(console, "m_shakeCamera", shake);
            console.m_maiHPMax = 5;
            var bullet = Get<GameObject>(console, "m_bullet");
            // Target.OnCollisionEnter treats layer 8 as a bullet hit.
            bullet.layer = 8;
            bullet.AddComponent<SphereCollider>().radius = 0.2f;
            bullet.AddComponent<Bullet>();
            // Bullets are parented to the turret model so that they follow its aim.
            bullet.transform.parent = Get<GameObject>(console, "m_ConsoleObj").transform;
            bullet.transform.localEulerAngles = new Vector3(90, 90, 0);
            // Fruit is thrown from the sides of the play area, above the turret.
            Get<GameObject>(console, "m_Fruits").transform.parent = null;
            root.SetActive(true);
        }

        static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// An unknown field name makes GetField return null, so Get and Set throw
        /// NullReferenceException, and Get throws InvalidCastException when the field's value is
        /// not a T.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>A field of a script, as the Inspector shows it.</summary>
        public static T Get<T>(object owner, string field) => (T)owner.GetType().GetField(field, Fields).GetValue(owner);

        public static void Set(object owner, string field, object value) => owner.GetType().GetField(field, Fields).SetValue(owner, value);
    }
}
