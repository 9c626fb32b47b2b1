using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace LearningApps.Tests
{
    /// <summary>Runs the player's own boot, scenes and commands, as a start of the app: each run loads the
    /// game into a fresh load context (fresh static state, as a new process), in a data folder of its
    /// own, with a fixed seed, and hands back what it printed.</summary>
    public sealed class PlayerRun : IDisposable
    {
        readonly string app;
        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "learningapps-" + Guid.NewGuid().ToString("N"));

        public PlayerRun(string app) { this.app = app; Directory.CreateDirectory(DataDir); }

        sealed class GameContext : AssemblyLoadContext
        {
            public GameContext() : base(true) { }
            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return name.Name == "LearningApps" || name.Name == "Stubs" || name.Name == "Player" || name.Name == "Newtonsoft.Json" ? LoadFromAssemblyPath(path) : null;
            }
        }

        /// <summary>Reflection access to the running game, for a test's own calls behind the lite gate.</summary>
        public sealed class Game
        {
            readonly AssemblyLoadContext context;
            internal Game(AssemblyLoadContext context) { this.context = context; }

            public Type Type(string name)
            {
                return context.Assemblies.Select(a => a.GetType(name)).First(t => t != null);
            }

            public object Call(object target, string method, params object[] args)
            {
                Type type = target as Type ?? target.GetType();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                    if (m != null) return m.Invoke(target is Type ? null : target, args);
                }
                throw new MissingMethodException(type.Name, method);
            }

            /// <summary>A component of the active object of that name.</summary>
            public object Component(string objectName, string typeName)
            {
                object go = Call(Type("Player.Host"), "Find", objectName);
                return Call(go, "GetComponent", Type(typeName));
            }

            /// <summary>Loads a scene as the game does, through the scene transition.</summary>
            public void LoadScene(string name)
            {
                object game = Type("UnityGameBase.Game").GetProperty("Instance").GetValue(null);
                Call(game.GetType().GetField("sceneTransition").GetValue(game), "LoadScene", name);
            }
        }

        /// <summary>Members in turn: methods without arguments, then fields or properties, private ones of base
        /// classes too.</summary>
        public static object Member(object value, params string[] members)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (string member in members)
            {
                MethodInfo method = value.GetType().GetMethod(member, Type.EmptyTypes);
                if (method != null) { value = method.Invoke(value, null); continue; }
                object found = null;
                bool known = false;
                for (Type t = value.GetType(); !known && t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(member, all);
                    PropertyInfo p = f == null ? t.GetProperty(member, all) : null;
                    known = f != null || p != null;
                    if (known) found = f != null ? f.GetValue(value) : p.GetValue(value);
                }
                if (!known) throw new MissingMemberException(value.GetType().Name, member);
                value = found;
            }
            return value;
        }

        /// <summary>A test's own step that loads a scene behind the lite gate.</summary>
        public static Action<Game> Load(string scene) { return game => game.LoadScene(scene); }

        /// <summary>A test's own step: commands worked out from the running game's state, carried out by the
        /// player there and then.</summary>
        public static Action<Game> Then(Func<Game, IEnumerable<string>> commands)
        {
            return game =>
            {
                object host = Activator.CreateInstance(game.Type("Player.Host"), game.Type("UnityEngine.Debug").GetField("output").GetValue(null));
                foreach (string command in commands(game).ToList()) game.Call(host, "Execute", command);
            };
        }

        /// <summary>Starts the game, carries out the steps (a command line, or a test's own call), then
        /// quit; returns the output lines.</summary>
        public string[] Run(params object[] steps)
        {
            var context = new GameContext();
            try
            {
                var game = new Game(context);
                foreach (string assembly in new[] { "Stubs", "LearningApps", "Player" })
                    context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, assembly + ".dll"));
                var output = new StringWriter();
                game.Type("UnityEngine.Debug").GetField("output").SetValue(null, output);
                game.Type("UnityEngine.Application").GetProperty("persistentDataPath").SetValue(null, DataDir);
                game.Call(game.Type("UnityEngine.Random"), "InitState", 1);
                object host = Activator.CreateInstance(game.Type("Player.Host"), output);
                game.Call(host, "Boot", Enum.Parse(game.Type("Lorvatia.GameManager+App"), app));
                foreach (object step in steps.Append("quit"))
                {
                    if (step is Action<Game> call) call(game);
                    else game.Call(host, "Execute", (string)step);
                }
                return output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
            }
            finally
            {
                context.Unload();
            }
        }

        public string SaveFile(string name) { return Path.Combine(DataDir, name); }

        /// <summary>What each look printed, in order: from its "scene" line to its "end look".</summary>
        public static string[][] Looks(string[] lines)
        {
            return Enumerable.Range(0, lines.Length).Where(i => lines[i].StartsWith("scene ") && i + 1 < lines.Length && lines[i + 1].StartsWith("screens"))
                .Select(i => lines.Skip(i).TakeWhile(l => l != "end look").ToArray()).ToArray();
        }

        public void Dispose() { try { Directory.Delete(DataDir, true); } catch (IOException) { } }
    }
}
