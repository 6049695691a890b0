// Stand-in of the host: the Unity scene "Start" (root canvas, event system), the frame loop, and the user's touches read from standard input.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Selbenex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds what the Unity scene holds (a Canvas with CanvasScaler, children Content and ContentX, an EventSystem),
    /// adds the app's start class, runs frames and takes one command a line (see <see cref="Run"/>).
    /// Unity's state is static: one PlayerHost per process.
    /// </summary>
    public class PlayerHost
    {
        public const float MaxGameSeconds = 30f, MaxRealSeconds = 15f, QuietSeconds = 1.5f;

        public readonly NativeShell Shell = new NativeShell();
        public GameObject CanvasObject { get; private set; }
        public bool Quit { get { return quitCommand || UnityHost.QuitRequested; } }

        private bool quitCommand;
        private EventSystem eventSystem;

        public void Start(string dataDir, string serverUrl, string version = "1.0.0")
        {
            Directory.CreateDirectory(dataDir);
            if (!string.IsNullOrEmpty(serverUrl)) Environment.SetEnvironmentVariable("http_proxy", serverUrl);
            UnityHost.Configure(dataDir, version);
            UnityHost.NativeShell = Shell.Call;

            eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
            CanvasObject = new GameObject("Canvas");
            CanvasObject.AddComponent<Canvas>();
            CanvasObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(750, 1334);
            foreach (string name in new[] { "Content", "ContentX" })
            {
                GameObject content = new GameObject(name);
                content.transform.SetParent(CanvasObject.transform);
                GameObject nav = new GameObject("NavImage");
                nav.transform.SetParent(content.transform);
                nav.AddComponent<Image>();
            }
            CanvasObject.AddComponent<ApplicationManager>();
            Settle();
        }

        /// <summary>
        /// Runs one command: show | tap PATH | type PATH TEXT | drag PATH DX DY | back | wait SECONDS | answer RESULT JSON | quit.
        /// PATH = object names under the canvas joined by '/' (it may also start deeper; the first active match wins).
        /// Returns the output text ("" when there is nothing to say).
        /// </summary>
        public string Run(string commandLine)
        {
            string line = (commandLine ?? "").Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (cmd)
                {
                    case "show":
                        return Show();
                    case "tap":
                    case "type":
                    {
                        string path = rest, text = "";
                        if (cmd == "type")
                        {
                            int s = rest.IndexOf(' ');
                            path = s < 0 ? rest : rest.Substring(0, s);
                            text = s < 0 ? "" : rest.Substring(s + 1);
                        }
                        GameObject go = Find(path);
                        if (go == null) return "not found: " + path;
                        if (!eventSystem.enabled) return "input blocked (EventSystem disabled)";
                        if (cmd == "tap") UnityHost.Click(go); else UnityHost.Type(go, text);
                        break;
                    }
                    case "drag":
                    {
                        string[] a = rest.Split(' ');
                        GameObject go = a.Length == 3 ? Find(a[0]) : null;
                        if (go == null) return "usage: drag PATH DX DY (object at PATH)";
                        UnityHost.Drag(go, new Vector2(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture)));
                        break;
                    }
                    case "back":
                        ApplicationManager.inst.OnBackKey();
                        break;
                    case "wait":
                        RunFor(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "answer":
                    {
                        int s = rest.IndexOf(' ');
                        string answered = Shell.Answer(s < 0 ? rest : rest.Substring(0, s), s < 0 ? "" : rest.Substring(s + 1));
                        Settle();
                        return answered;
                    }
                    case "quit":
                        quitCommand = true;
                        return "";
                    default:
                        return "unknown command: " + cmd;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[player] " + e);
                return "error: " + e.Message;
            }
            Settle();
            return UnityHost.QuitRequested ? "(the app quit)" : "";
        }

        /// <summary>Runs frames until nothing has been pending for QuietSeconds of game time (caps: MaxGameSeconds, MaxRealSeconds).</summary>
        public void Settle()
        {
            Stopwatch watch = Stopwatch.StartNew();
            float game = 0, quiet = 0;
            while (!UnityHost.QuitRequested && game < MaxGameSeconds && watch.Elapsed.TotalSeconds < MaxRealSeconds)
            {
                Step();
                // Game time moves by a fixed TimeStep per frame, whatever real time passes, unlike
                // Unity.
                game += UnityHost.TimeStep;
                if (Busy) quiet = 0;
                else if ((quiet += UnityHost.TimeStep) >= QuietSeconds) break;
            }
        }

        /// <summary>Runs frames for this much game time.</summary>
        public void RunFor(float seconds)
        {
            for (float game = 0; game < seconds && !UnityHost.QuitRequested; game += UnityHost.TimeStep) Step(false);
        }

        // Web requests are real: while anything is pending, let the worker threads get on between frames.
        private bool Busy { get { return UnityHost.PendingWork > 0 || Shell.HasAnswersDue; } }

        // PAUSE: give the worker threads a moment while anything is pending (not while `wait` runs game time on).
        private void Step(bool pause = true)
        {
            Shell.Deliver();
            try { UnityHost.Frame(); }
            catch (Exception e) { Console.Error.WriteLine("[player] " + e); }
            if (pause && Busy) Thread.Sleep(1);
        }

        /// <summary>The active UI tree under the canvas, two spaces per depth: names, texts, input texts, toggles, disabled buttons.</summary>
        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Transform child in Children(CanvasObject.transform)) Print(sb, child, 0, Vector3.zero);
            return sb.ToString().TrimEnd('\n');
        }

        private static void Print(StringBuilder sb, Transform t, int depth, Vector3 offset)
        {
            if (!t.gameObject.activeSelf) return;
            // The position is a sum of local positions that ignores anchors and scale, unlike
            // Unity's layout. It is checked against fixed 750×1334 bounds.
            Vector3 pos = offset + Slot(t);
            sb.Append(' ', depth * 2).Append(t.name);
            if (OffScreen(pos) && !ShowsChild(t, pos))
            {
                sb.Append(" (off-screen)\n");
                return;
            }
            Text text = t.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(Plain(text.text)).Append('"');
            InputField input = t.GetComponent<InputField>();
            if (input != null) sb.Append(" [input \"").Append(Plain(input.text)).Append("\"]");
            Toggle toggle = t.GetComponent<Toggle>();
            if (toggle != null) sb.Append(toggle.isOn ? " [on]" : " [off]");
            WMG_Axis_Graph graph = t.GetComponent<WMG_Axis_Graph>();
            if (graph != null)
                foreach (WMG_Series s in graph.lineSeries)
                    sb.Append(" [").Append(s.seriesName).Append(':').Append(string.Concat(s.pointValues.ConvertAll(p => " (" + p.x.ToString(CultureInfo.InvariantCulture) + "," + p.y.ToString(CultureInfo.InvariantCulture) + ")"))).Append(']');
            Selectable selectable = t.GetComponent<Selectable>();
            if (selectable != null && !selectable.interactable) sb.Append(" (disabled)");
            sb.Append('\n');
            foreach (Transform child in Children(t)) Print(sb, child, depth + 1, pos);
        }

        // Whether a child of T (at POS) or one below it is on screen by its own position (a scrolled content's panel).
        private static bool ShowsChild(Transform t, Vector3 pos)
        {
            foreach (Transform child in Children(t))
                if (child.gameObject.activeSelf && (!OffScreen(pos + Slot(child)) || ShowsChild(child, pos + Slot(child)))) return true;
            return false;
        }

        // Where T sits in its parent: its own position, or in a horizontal scroll's content with a layout group, the slot that
        // Unity's layout gives it in one row (the stand-in does no layout): a grid cell, or its own width in a row.
        private static Vector3 Slot(Transform t)
        {
            Transform parent = t.parent;
            ScrollRect scroll = parent == null ? null : parent.GetComponentInParent<ScrollRect>();
            GridLayoutGroup grid = parent == null ? null : parent.GetComponent<GridLayoutGroup>();
            HorizontalLayoutGroup row = parent == null ? null : parent.GetComponent<HorizontalLayoutGroup>();
            if (scroll == null || scroll.content != parent || scroll.vertical || (grid == null && row == null)) return t.localPosition;
            float x = 0;
            foreach (Transform child in Children(parent))
            {
                if (!child.gameObject.activeSelf) continue;
                RectTransform rect = child as RectTransform;
                float width = grid != null ? grid.cellSize.x + grid.spacing.x : (rect == null ? 0 : rect.sizeDelta.x) + row.spacing;
                if (child == t) return new Vector3(x + width / 2, t.localPosition.y, t.localPosition.z);
                x += width;
            }
            return t.localPosition;
        }

        private static string Plain(string s)
        {
            return Regex.Replace(s ?? "", "<[^>]*>", "").Replace("\n", "\\n");
        }

        private static bool OffScreen(Vector3 pos)
        {
            return Math.Abs(pos.x) >= 750 || Math.Abs(pos.y) >= 1334;
        }

        private static Transform[] Children(Transform t)
        {
            Transform[] children = new Transform[t.childCount];
            for (int i = 0; i < children.Length; i++) children[i] = t.GetChild(i);
            return children;
        }

        /// <summary>The first active object at PATH (on screen first); a name may omit Unity's "(Clone)".</summary>
        public GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            Transform found = Search(CanvasObject.transform, parts, Vector3.zero, false) ?? Search(CanvasObject.transform, parts, Vector3.zero, true);
            return found == null ? null : found.gameObject;
        }

        private static Transform Search(Transform parent, string[] parts, Vector3 offset, bool offScreen)
        {
            Transform found = Match(parent, parts, 0, offset, offScreen);
            if (found != null) return found;
            foreach (Transform child in Children(parent))
            {
                Vector3 pos = offset + Slot(child);
                if (!child.gameObject.activeSelf || (!offScreen && OffScreen(pos))) continue;
                found = Search(child, parts, pos, offScreen);
                if (found != null) return found;
            }
            return null;
        }

        private static Transform Match(Transform parent, string[] parts, int i, Vector3 offset, bool offScreen)
        {
            foreach (Transform child in Children(parent))
            {
                Vector3 pos = offset + Slot(child);
                if (!child.gameObject.activeSelf || (!offScreen && OffScreen(pos))) continue;
                if (child.name != parts[i] && child.name != parts[i] + "(Clone)") continue;
                if (i == parts.Length - 1) return child;
                Transform found = Match(child, parts, i + 1, pos, offScreen);
                if (found != null) return found;
            }
            return null;
        }
    }

    public static class Program
    {
        /// <summary>Options: --data DIR (default: a folder under the temp dir, kept between runs), --server URL, --version V.</summary>
        public static int Main(string[] args)
        {
            string data = Path.Combine(Path.GetTempPath(), "selbenex-player"), server = null, version = "1.0.0";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--server") server = args[i + 1];
                else if (args[i] == "--version") version = args[i + 1];
                else { Console.Error.WriteLine("usage: Player [--data DIR] [--server URL] [--version V]"); return 2; }
            }
            Console.OutputEncoding = Encoding.UTF8;
            PlayerHost host = new PlayerHost();
            host.Start(data, server, version);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                    Console.Error.WriteLine("> " + line.Trim());   // the log of what came before is complete when this line arrives
                }
                string output = host.Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            return 0;
        }
    }
}
