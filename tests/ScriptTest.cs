using System;
using System.IO;
using System.Linq;
using GTA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test, with the shipped settings; commands go through the start example.</summary>
public abstract class ScriptTest
{
    protected ScriptTest()
    {
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        Directory.CreateDirectory("scripts");
        File.Copy(Path.Combine("shipped", "Armstrading.ini"), Path.Combine("scripts", "Armstrading.ini"), true);
    }

    /// <summary>Sets "key=value" lines in the settings file.</summary>
    protected static void Set(params string[] settings)
    {
        string path = Path.Combine("scripts", "Armstrading.ini");
        string[] lines = File.ReadAllLines(path);
        foreach (string setting in settings)
        {
            string key = setting.Split('=')[0] + "=";
            lines = lines.Select(l => l.StartsWith(key) ? setting : l).ToArray();
        }
        File.WriteAllLines(path, lines);
    }

    protected static void Start(params string[] settings)
    {
        Set(settings);
        ScriptDomain.Reset();
        ScriptDomain.Load(typeof(ArmsTrafficking).Assembly);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    /// <summary>How many printed lines contain the text.</summary>
    protected static int Seen(string text) => ScriptDomain.Output.Count(l => l.Contains(text));

    protected static void AssertSeen(string text) => Assert.True(Seen(text) > 0, "not printed: " + text);

    protected static Player Player => Game.Player;
    protected static Ped Me => Game.Player.Character;
}
