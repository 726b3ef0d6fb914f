/*
 * Runs the game without a screen, driven by a script on standard input. Main builds the scene with
 * the local time server's URL, steps the engine once, then reads one command per line and hands it
 * to Run. Run sends each command to a helper that presses a button found by reflection, sets or
 * lifts the single touch, advances the engine, sends pause events or prints what is on screen.
 * Click, touch, release, pause and resume each step the engine once afterward, so their effects
 * land before the next line is read. A bad line prints "? " and a message to standard error and
 * the loop goes on, while quit or the end of input saves PlayerPrefs and returns 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The start: builds the scene and plays the commands read from standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            // The using declaration stops the server's listener when Main returns; the server must
            // exist first because Scene.Build needs its URL.
            using var server = new TimeServer();
            Scene.Build(server.Url);
            Engine.Step();
            string line;
            while ((line = System.Console.ReadLine()) != null)
            {
                // Runs of spaces give no empty words, so a blank or all-space line gives zero
                // words and is skipped.
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                try
                {
                    if (!Run(words)) break;
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
                {
                    // Only these four kinds are caught: a missing word gives
                    // IndexOutOfRangeException, a bad number gives FormatException, and an unknown
                    // command or target gives ArgumentException; any other exception ends the
                    // program without the save below.
                    System.Console.Error.WriteLine("? " + e.Message);
                }
            }
            PlayerPrefs.Save();
            return 0;
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same on any machine locale.
        /// </summary>
        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static bool Run(string[] words)
        {
            switch (words[0])
            {
                // The optional fourth word picks the N-th match, so "click StartUI m_play 2"
                // presses the button on the second StartUI found; it is parsed with the current
                // culture, unlike Number.
                case "click": Click(words[1], words[2], words.Length > 3 ? int.Parse(words[3]) : 1); break;
                // A first touch starts the press, and a later touch before release moves it.
                case "touch": Input.SetTouch(Number(words[1]), Number(words[2])); Engine.Step(); break;
                case "release": Input.LiftTouch(); Engine.Step(); break;
                // Unlike the other input commands, wait adds no Step of its own.
                case "wait": Engine.Run(Number(words[1])); break;
                case "pause": Pause(true); break;
                case "resume": Pause(false); break;
                case "show": Show(); break;
                case "quit": return false;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
            return true;
        }

        /// <summary>Presses the button NAME of the N-th active screen or item of type TYPE.</summary>
        public static void Click(string type, string name, int n = 1)
        {
            // Matching is by the runtime type's short name only, so a namespace is never compared;
            // Skip(n - 1) with n = 1 takes the first match.
            var owner = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.GetType().Name == type).Skip(n - 1).FirstOrDefault()
                        ?? throw new ArgumentException($"no active {type} #{n}");
            var button = FindButton(owner, name) ?? throw new ArgumentException($"{type} has no button {name}");
            // A button may exist but sit under an inactive parent, and pressing it then would do
            // what no player could.
            if (!button.gameObject.activeInHierarchy) throw new ArgumentException($"{type}.{name} is not shown");
            button.onClick.Invoke();
            Engine.Step();
        }

        static Button FindButton(MonoBehaviour owner, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var list = owner.GetType().GetNestedType("ButtonList", BindingFlags.NonPublic | BindingFlags.Public);
            // With an enum ButtonList { Play, Shop } and the default values, the name "Shop" reads
            // m_buttonList[1]; a name that is not in the enum falls back to a field of that exact
            // name.
            if (list != null && Enum.GetNames(list).Contains(name))
                return ((Button[])owner.GetType().GetField("m_buttonList", flags).GetValue(owner))[(int)Enum.Parse(list, name)];
            // This gives null when no such field exists or when its value is not a Button, and
            // Click reports both as a missing button.
            return owner.GetType().GetField(name, flags)?.GetValue(owner) as Button;
        }

        public static void Pause(bool paused)
        {
            // Each behaviour that declares OnApplicationPause gets the call, as Unity sends it
            // when the app is paused or resumed; a behaviour without one is passed over.
            foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                b.GetType().GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                 ?.Invoke(b, new object[] { paused });
            Engine.Step();
        }

        /// <summary>What a screen would show: the active texts by path, and the fruit on screen.</summary>
        static void Show()
        {
            // Texts with empty strings are left out, and each text is named by its full hierarchy
            // path, such as "UIManager/StartUI/Title".
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (text.text != "") System.Console.WriteLine($"{Path(text.transform)}: {text.text}");
            foreach (var mesh in UnityEngine.Object.FindObjectsOfType<MeshRenderer>())
            {
                // Fruit positions are printed in the same screen pixels that the touch command
                // takes.
                var p = Scene.Camera.WorldToScreenPoint(mesh.transform.position);
                System.Console.WriteLine($"{mesh.name} at {p.x:F0} {p.y:F0}");
            }
        }

        static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
