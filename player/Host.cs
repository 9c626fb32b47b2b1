// The player: does the engine's part. It registers a builder for each scene name the game loads,
// builds the first scene, runs frames and carries out the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Lorvatia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;

namespace Player
{
    public class Host
    {
        readonly TextWriter output;

        public Host(TextWriter output) { this.output = output; }

        /// <summary>Registers the scenes and loads the first one.</summary>
        public void Boot(GameManager.App app)
        {
            SceneManager.Register("Boot", () => Scenes.Boot.Build(app));
            SceneManager.Register("MainMenu", () => Scenes.MainMenu.Build(app));
            if (app == GameManager.App.App1Clock) Scenes.App1Modules.Register(app);
            else Scenes.App2Modules.Register(app);
            Scenes.ShopAndConstruction.Register(app);
            SceneManager.LoadScene("Boot");
            Engine.Step();
        }

        /// <summary>Carries out one command; returns false after quit.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            try
            {
                switch (words[0])
                {
                    case "click": EventSystem.Click(Find(words[1])); Engine.Step(); Engine.Step(); break;
                    case "drag": Drag(Find(words[1]), words[2]); break;
                    case "type": Type(Find(words[1]), words.Length > 2 ? words[2] : ""); break;
                    case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Engine.Step(); Engine.Step(); break;
                    case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "focus": Engine.Broadcast("OnApplicationFocus", words[1] == "on"); Engine.Step(); break;
                    case "pause": Engine.Broadcast("OnApplicationPause", words[1] == "on"); Engine.Step(); break;
                    case "send": Find(words[1]).SendMessage(words[2]); Engine.Step(); break;
                    case "look": Look(); break;
                    case "quit": Engine.Broadcast("OnApplicationQuit"); return false;
                    default: output.WriteLine("unknown command " + words[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException || e is KeyNotFoundException)
            {
                output.WriteLine("command failed: " + line.Trim() + ": " + e.Message);
            }
            return true;
        }

        /// <summary>An active object by name, or by a path of names ending in it; NAME#N is the N-th of them
        /// in the order look prints them.</summary>
        public static GameObject Find(string name)
        {
            int hash = name.LastIndexOf('#');
            int n = hash < 0 ? 1 : int.Parse(name.Substring(hash + 1));
            string[] path = (hash < 0 ? name : name.Substring(0, hash)).Split('/');
            GameObject found = InLookOrder().Where(t => Matches(t, path)).Select(t => t.gameObject).ElementAtOrDefault(n - 1);
            if (found == null) throw new KeyNotFoundException("no active object " + name);
            return found;
        }

        /// <summary>The active objects, each root followed by its children in turn.</summary>
        static IEnumerable<Transform> InLookOrder()
        {
            return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(InLookOrder);
        }

        static IEnumerable<Transform> InLookOrder(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) yield break;
            yield return t;
            foreach (Transform child in t)
                foreach (Transform shown in InLookOrder(child)) yield return shown;
        }

        static bool Matches(Transform t, string[] path)
        {
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.gameObject.name != path[i]) return false;
            return true;
        }

        void Drag(GameObject target, string to)
        {
            string[] xy = to.Split(' ');
            var end = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            PointerEventData data = EventSystem.BeginDrag(target);
            if (data == null) { output.WriteLine("nothing to drag at " + target.name); return; }
            Engine.Step();
            Vector2 start = data.position;
            const int steps = 5;
            for (int i = 1; i <= steps; i++)
            {
                EventSystem.DragTo(data, start + (end - start) * ((float)i / steps));
                Engine.Step();
            }
            EventSystem.EndDrag(data);
            Engine.Step();
        }

        void Type(GameObject target, string text)
        {
            var field = target.GetComponentInChildren<UnityEngine.UI.InputField>();
            if (field == null) { output.WriteLine("no input field at " + target.name); return; }
            field.text = text;
            field.onEndEdit.Invoke(text);
            Engine.Step();
        }

        /// <summary>Prints the active scene, the shown screens and the active objects with their texts and sprites.</summary>
        void Look()
        {
            output.WriteLine("scene " + SceneManager.GetActiveScene().name);
            output.WriteLine("screens " + string.Join(" ", ScreenManager.Instance.GetScreens().Where(s => s.Value.gameObject.activeInHierarchy).Select(s => s.Key)));
            foreach (Transform t in InLookOrder())
                Print(t);
            output.WriteLine("end look");
        }

        void Print(Transform t)
        {
            int depth = 0;
            for (Transform parent = t.parent; parent != null; parent = parent.parent) depth++;
            var parts = new List<string> { new string(' ', depth * 2) + t.gameObject.name };
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                if (c is Text text && text.text != "") parts.Add("\"" + text.text + "\"");
                if (c is TextMesh mesh && mesh.text != "") parts.Add("\"" + mesh.text + "\"");
                if (c is SpriteRenderer sr && sr.sprite != null) parts.Add("[" + sr.sprite.name + "]");
                if (c is UnityEngine.UI.Image image && image.sprite != null) parts.Add("[" + image.sprite.name + "]");
                if (c is UnityEngine.UI.InputField input) parts.Add("<" + input.text + ">");
                if (c is Animator animator)
                {
                    string state = string.Join(" ", new[] { animator.currentState }.Concat(animator.TrueBools).Concat(animator.lastTrigger == "" ? new string[0] : new[] { "^" + animator.lastTrigger }).Where(w => w != ""));
                    if (state != "") parts.Add("{" + state + "}");
                }
            }
            output.WriteLine(string.Join(" ", parts));
        }
    }
}
