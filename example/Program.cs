// The Player: a console host that does the engine's part for the game (loads scenes, runs frames,
// passes touches and keys) and reads its commands from standard input, one a line.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        /// <summary>
        /// Starts the game, then runs one command per line of standard input until input ends or a
        /// quit is requested. An exception from a line is printed as "error: " and its message, and
        /// the loop goes on to the next line. If input ends without a quit, the host is still told
        /// to quit.
        /// </summary>
        public static void Main()
        {
            Start();
            string line;
            // QuitRequested is checked before the next line is read, so after "quit" no further
            // line is consumed.
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                try { Execute(line); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            if (!EngineHost.QuitRequested) EngineHost.Quit();
        }

        /// <summary>Registers the scenes and loads the first one, "Menu".</summary>
        public static void Start()
        {
            // Scenes are registered before the first load, so "Menu" is known when it is loaded;
            // one frame then runs its startup.
            Scenes.Register();
            EngineHost.Load("Menu");
            EngineHost.Frame();
        }

        /// <summary>
        /// The first word picks the command and the rest of the trimmed line is its argument. For
        /// "get Canvas/Grid_99 GridItem.Row", the path is everything before the last space
        /// ("Canvas/Grid_99") and the member is the last word ("GridItem.Row").
        /// </summary>
        public static void Execute(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            var rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                // "load" goes through SceneManager, the same call the game's scripts make, not
                // EngineHost.Load.
                case "load": UnityEngine.SceneManagement.SceneManager.LoadScene(rest); break;
                case "click": EngineHost.Touch(Find(rest) ?? throw new ArgumentException("no active object " + rest)); break;
                case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(rest, true)); break;
                // "drag" takes four numbers: start x, start y, end x, end y.
                case "drag": Drag(words.Skip(1).Select(float.Parse).ToArray()); break;
                case "wait": EngineHost.Frames(float.Parse(rest)); break;
                // "show", "get" and "quit" return here, so they skip the two frames below and
                // don't advance the game.
                case "show": Show(rest); return;
                case "get": Console.WriteLine(Get(rest.Substring(0, rest.LastIndexOf(' ')), words[^1])); return;
                case "quit": EngineHost.Quit(); return;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
            // Each command that acts on the game is followed by two frames before the next line is
            // read.
            EngineHost.Frame();
            EngineHost.Frame();
        }

        /// <summary>An object by its path of names from the scene's root, active or not.</summary>
        public static GameObject Find(string path, bool activeOnly = true)
        {
            // Slashes at either end are trimmed. The first name must match a scene root; the rest
            // goes to Transform.Find. For example, "/Canvas/Grid_99/Box0/" gives root "Canvas" and
            // then Find("Grid_99/Box0").
            var names = path.Trim('/').Split('/');
            var root = EngineHost.SceneRoots().FirstOrDefault(r => r.name == names[0]);
            var t = names.Length == 1 ? root?.transform : root?.transform.Find(string.Join("/", names.Skip(1)));
            // With activeOnly false, an object hidden in the hierarchy is still returned; Get
            // relies on this.
            return t != null && (!activeOnly || t.gameObject.activeInHierarchy) ? t.gameObject : null;
        }

        /// <summary>
        /// Holds the pointer down at 11 evenly spaced points (i = 0..10), running a frame at each,
        /// then releases at the end point. For example, "drag 0 0 100 0" presses at x = 0, 10, …,
        /// 100.
        /// </summary>
        static void Drag(float[] p)
        {
            const int steps = 10;
            for (int i = 0; i <= steps; i++)
            {
                EngineHost.Pointer(new Vector3(p[0] + (p[2] - p[0]) * i / steps, p[1] + (p[3] - p[1]) * i / steps), true);
                EngineHost.Frame();
            }
            EngineHost.Pointer(new Vector3(p[2], p[3]), false);
        }

        static void Show(string path)
        {
            // An empty path lists every scene root; otherwise the object must be active.
            var tops = path == "" ? EngineHost.SceneRoots() : new[] { Find(path) ?? throw new ArgumentException("no active object " + path) };
            void walk(Transform t, string at)
            {
                // An object that is itself inactive is skipped together with its whole subtree.
                if (!t.gameObject.activeSelf) return;
                // TextMeshPro text is preferred; legacy UI Text is only read when there is none.
                var text = t.GetComponent<TMPro.TextMeshProUGUI>()?.text ?? t.GetComponent<UnityEngine.UI.Text>()?.text;
                var colour = t.GetComponent<UnityEngine.UI.Graphic>()?.color;
                Console.WriteLine(at + (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : "") + (colour != null ? " " + colour : ""));
                foreach (Transform c in t) walk(c, at + "/" + c.name);
            }
            foreach (var top in tops)
            {
                // The parents' names are prepended so that each printed path starts at the scene
                // root and can be passed back to Find.
                var p = top.transform.parent;
                var prefix = "";
                for (; p != null; p = p.parent) prefix = p.name + "/" + prefix;
                walk(top.transform, prefix + top.name);
            }
        }

        /// <summary>One member of a component, "Component.member" (GameObject for the object itself).</summary>
        public static string Get(string path, string member)
        {
            // Hidden objects can be read. A type name of "GameObject" means the object itself;
            // otherwise it is the first component whose short type name matches. A field is tried
            // before a property, public or not, static or instance.
            var go = Find(path, false) ?? throw new ArgumentException("no object " + path);
            var dot = member.LastIndexOf('.');
            var typeName = member.Substring(0, dot);
            object target = typeName == "GameObject" ? go : go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName)
                ?? throw new ArgumentException("no component " + typeName);
            var name = member.Substring(dot + 1);
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            var t = target.GetType();
            var f = t.GetField(name, any);
            var value = f != null ? f.GetValue(target) : (t.GetProperty(name, any) ?? throw new ArgumentException("no member " + member)).GetValue(target);
            return Format(value);
        }

        /// <summary>
        /// Strings are matched before IEnumerable so they aren't split into characters. Unity
        /// objects print their name. A 2D array prints one row per line, with cells separated by
        /// commas.
        /// </summary>
        static string Format(object v) => v switch
        {
            null => "null",
            string s => s,
            UnityEngine.Object o => o.name,
            Array a when a.Rank == 2 => string.Join("\n", Enumerable.Range(0, a.GetLength(0)).Select(r => string.Join(",", Enumerable.Range(0, a.GetLength(1)).Select(c => Format(a.GetValue(r, c)))))),
            IEnumerable e => string.Join(",", e.Cast<object>().Select(Format)),
            _ => v.ToString(),
        };
    }
}
