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

    /// <summary>Arranges a deal, walks to the dealer and opens his menu.</summary>
    protected static void OpenShop()
    {
        Run("phone Arms Dealer");
        BackToTheDealer();
    }

    /// <summary>Walks back to the dealer and opens his menu.</summary>
    protected static void BackToTheDealer() { Run("goto blip", "wait 200", "key E"); }

    /// <summary>The player steps out of the dealer's range, so that no bust comes while waiting.</summary>
    protected static void StepAside() { Me.Position = Me.Position + new GTA.Math.Vector3(6f, 0f, 0f); }

    /// <summary>In the open menu, moves to the item holding each text in turn and selects it (NumPad5).</summary>
    protected static void Choose(params string[] path)
    {
        foreach (string text in path)
        {
            GoTo(text);
            Run("key NumPad5");
        }
        Run("wait 100");
    }

    /// <summary>In the open menu, moves the selection to the item holding the text.</summary>
    protected static void GoTo(string text)
    {
        Run("wait 100");
        string[] items = ScriptDomain.Output.Last(l => l.StartsWith("[menu]")).Split('\n').Skip(1).ToArray();
        int at = Array.FindIndex(items, l => l.StartsWith("  > "));
        int to = Array.FindIndex(items, l => l.Contains(text));
        Assert.True(to >= 0, text + " is not in the open menu");
        for (int i = 0; i < (to - at + items.Length) % items.Length; i++) Run("key NumPad2");
    }

    /// <summary>How many printed lines contain the text.</summary>
    protected static int Seen(string text) => ScriptDomain.Output.Count(l => l.Contains(text));

    protected static void AssertSeen(string text) => Assert.True(Seen(text) > 0, "not printed: " + text);

    protected static Player Player => Game.Player;
    protected static Ped Me => Game.Player.Character;
}
