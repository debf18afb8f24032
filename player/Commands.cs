// The player's commands (design.md, "The start"): scene, tap, type, click, wait, show, quit, and those the game parts add.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace XiaochuPlayer
{
    public static partial class Commands
    {
        // Commands added by the game parts (drag, mapdrag, reward, ...): name -> handler(args) -> printed text.
        public static Dictionary<string, Func<string[], string>> Handlers = new Dictionary<string, Func<string[], string>>();
        // What `show` prints beyond the active Texts.
        public static List<Func<string>> ShowExtras = new List<Func<string>>();

        /// <summary>
        /// These are the names IsCommand accepts besides Handlers. Run's switch matches them first,
        /// so a handler registered under one of these names is never reached.
        /// </summary>
        static readonly string[] BuiltIn = { "scene", "tap", "type", "click", "wait", "show", "quit" };

        /// <summary>
        /// A partial method with no body here; if no other part implements it, the call in Setup is
        /// removed and no game commands are added.
        /// </summary>
        static partial void RegisterGame();

        /// <summary>
        /// Setup swaps in new Handlers and ShowExtras before PreviewScene.Register and RegisterGame
        /// fill them again. A second Setup therefore drops the earlier registrations instead of
        /// piling up duplicates. Registering anything before this reset would lose it.
        /// </summary>
        public static void Setup(int seed, string prefsFile)
        {
            Host.Reset(seed, prefsFile);
            Handlers = new Dictionary<string, Func<string[], string>>();
            ShowExtras = new List<Func<string>>();
            PreviewScene.Register();
            RegisterGame();
        }

        public static bool IsCommand(string word)
        {
            // The match is exact and case-sensitive, so "Tap" is not a command.
            return Array.IndexOf(BuiltIn, word) >= 0 || Handlers.ContainsKey(word);
        }

        // Runs one command line and returns what it printed.
        public static string Run(string line)
        {
            // Splitting on spaces and tabs and dropping empty entries turns "tap  A B" into tap,
            // A, B. A blank line yields no parts and prints nothing.
            string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            string[] args = new string[parts.Length - 1];
            Array.Copy(parts, 1, args, 0, args.Length);
            switch (parts[0])
            {
                case "scene":
                    if (args.Length != 1) return "usage: scene NAME\n";
                    // A name that LoadScene rejects with ArgumentException prints its message
                    // instead of throwing; on success one frame runs.
                    try { Host.LoadScene(args[0]); }
                    catch (ArgumentException e) { return e.Message + "\n"; }
                    Host.Frame();
                    return "";
                case "tap":
                    if (args.Length < 1) return "usage: tap PATH\n";
                    // The arguments are rejoined with single spaces so paths may hold spaces,
                    // though runs collapse: "tap A  B" taps "A B".
                    return Tap(string.Join(" ", args));
                case "type":
                    if (args.Length < 2) return "usage: type PATH TEXT\n";
                    // The first argument is the path, so it cannot hold spaces; everything after
                    // it is rejoined as the text.
                    return Type(args[0], string.Join(" ", args, 1, args.Length - 1));
                case "click":
                    return Click(args);
                case "wait":
                    float s;
                    // The invariant culture makes "0.5" parse the same under any locale, so "wait
                    // 1,5" is a usage error.
                    if (args.Length != 1 || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out s))
                        return "usage: wait SECONDS\n";
                    Host.Run(s);
                    return "";
                case "show":
                    return Show();
                case "quit":
                    Host.Quit();
                    return "";
            }
            Func<string[], string> handler;
            // A handler returning null prints nothing.
            if (Handlers.TryGetValue(parts[0], out handler)) return handler(args) ?? "";
            return "unknown command: " + parts[0] + "\n";
        }

        static string Tap(string path)
        {
            // Each object at the path is checked in order. The first with a live Button is
            // clicked; otherwise a live Toggle on it is flipped.
            foreach (GameObject go in Host.FindAll(path))
            {
                Button b = go.GetComponent<Button>();
                if (b != null && b.isActiveAndEnabled && b.interactable)
                {
                    Host.Frame(b.onClick.Invoke);
                    return "";
                }
                Toggle t = go.GetComponent<Toggle>();
                if (t != null && t.isActiveAndEnabled && t.interactable)
                {
                    Host.Frame(() => t.isOn = !t.isOn);
                    return "";
                }
            }
            // PressGui is tried only when nothing at all matches the path. If objects are found
            // but none is interactable, this prints "no active button".
            if (Host.FindAll(path).Count == 0 && Host.HasGui())
            {
                Host.PressGui(path);
                Host.Frame();
                return "";
            }
            return "no active button: " + path + "\n";
        }

        // type PATH TEXT: the text typed into the active InputField at PATH, then one frame.
        static string Type(string path, string text)
        {
            GameObject go = Host.Find(path);
            // A missing object, a missing field or a disabled field all give the same message.
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null || !field.isActiveAndEnabled) return "no active input field: " + path + "\n";
            field.text = text;
            Host.Frame();
            return "";
        }

        // click [X Y]: mouse button 0 down and up at screen X,Y (default: the screen's centre).
        static string Click(string[] args)
        {
            // Defaults to the centre: on a 1920x1080 screen this is (960, 540). Any argument count
            // other than two keeps it.
            Vector3 p = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            if (args.Length == 2)
            {
                p = new Vector3(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture), 0);
            }
            // The press and the release each get their own frame.
            Host.MouseDown(p);
            Host.Frame();
            Host.MouseUp(p);
            Host.Frame();
            return "";
        }

        static string Show()
        {
            StringBuilder b = new StringBuilder();
            foreach (GameObject root in Host.Roots())
            {
                // Inactive children are skipped, and isActiveAndEnabled also drops disabled Text
                // components. Each Text prints as "path: text" per root.
                foreach (Text t in root.GetComponentsInChildren<Text>())
                    if (t.isActiveAndEnabled) b.Append(Host.PathOf(t.gameObject)).Append(": ").Append(t.text).Append('\n');
            }
            foreach (Func<string> extra in ShowExtras)
            {
                string s = extra();
                // Extras returning null or empty are skipped; the others get a trailing newline if
                // they lack one.
                if (string.IsNullOrEmpty(s)) continue;
                b.Append(s);
                if (!s.EndsWith("\n")) b.Append('\n');
            }
            return b.ToString();
        }
    }
}
