// Stand-in for the script host's loop: loads the scripts, ticks the world (game time, vehicles on a drive
// task, the scripts' Tick, their open View menus) and passes key presses on. Reset starts a new game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTA.Math;
using GTA.Native;
using iFruitAddon2;

namespace GTA
{
    public static class ScriptDomain
    {
        static readonly List<Script> scripts = new List<Script>();

        /// <summary>Every line printed so far.</summary>
        public static List<string> Output { get; } = new List<string>();

        /// <summary>A new game: an empty world, game time 0, the player on foot as player_zero with $100,000.</summary>
        public static void Reset()
        {
            scripts.Clear();
            Output.Clear();
            Function.Calls.Clear();
            iFruitContactCollection.Reset();
            UI.Reset();
            World.Reset();
            Game.GameTime = 0;
            Ped ped = World.CreatePed(new Model("player_zero"), new Vector3(-100f, -1000f, 30f));
            ped.RelationshipGroup = World.AddRelationshipGroup("PLAYER");
            Game.Player = new Player(ped);
        }

        /// <summary>Creates each script class of the assembly, as the host does.</summary>
        public static void Load(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes().Where(t => typeof(Script).IsAssignableFrom(t) && !t.IsAbstract))
                Activator.CreateInstance(type);
        }

        internal static void Register(Script script) { scripts.Add(script); }

        public static void Tick(int ms)
        {
            Game.GameTime += ms;
            foreach (Vehicle vehicle in World.Vehicles.ToList()) vehicle.Drive(ms);
            foreach (Script script in scripts.ToList()) script.RaiseTick();
            foreach (Script script in scripts.ToList()) script.View.Draw();
        }

        public static void Press(Keys key)
        {
            foreach (Script script in scripts.ToList()) script.RaiseKeyDown(key);
            foreach (Script script in scripts.ToList()) script.View.HandleKey(key);
            foreach (Script script in scripts.ToList()) script.RaiseKeyUp(key);
        }

        internal static void Print(string line)
        {
            Output.Add(line);
            Console.WriteLine(line);
        }
    }
}
