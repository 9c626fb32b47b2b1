// The start: dotnet run --project player -- App1Clock|App2English [--data DIR] [--seed N]
// then one command a line on standard input, until quit or the end of input.
using System;
using System.IO;
using Lorvatia;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameManager.App app;
            if (args.Length == 0 || !Enum.TryParse(args[0], out app))
            {
                Console.Error.WriteLine("usage: Player App1Clock|App2English [--data DIR] [--seed N]");
                return 2;
            }
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
                else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            var host = new Host(Console.Out);
            host.Boot(app);
            string line;
            while ((line = Console.ReadLine()) != null && host.Execute(line)) { }
            return 0;
        }
    }
}
