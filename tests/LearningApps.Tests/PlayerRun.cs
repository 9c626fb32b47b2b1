using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace LearningApps.Tests
{
    /// <summary>Runs the player as the README starts it, in a data folder of its own, with a fixed seed,
    /// and hands back what it printed.</summary>
    public sealed class PlayerRun : IDisposable
    {
        readonly string app;
        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "learningapps-" + Guid.NewGuid().ToString("N"));

        public PlayerRun(string app) { this.app = app; Directory.CreateDirectory(DataDir); }

        /// <summary>Starts the game, types the commands, then quit; returns the output lines.</summary>
        public string[] Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Player.dll")}\" {app} --data \"{DataDir}\" --seed 1")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            using Process process = Process.Start(start);
            foreach (string command in commands) process.StandardInput.WriteLine(command);
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            string errors = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (errors.Length > 0) throw new Exception(errors);
            return output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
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
