// The start example: plays the script host's part, and no more. It creates the script as the host does,
// then reads commands from standard input, one a line (see README), and prints what the stand-ins print.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using iFruitAddon2;

public static class Program
{
    public static void Main()
    {
        // Reset clears the registered scripts and makes the player ped, so it has to come before
        // Load; each script that Load creates registers itself through the Script base constructor
        // and can already read Game.Player.
        ScriptDomain.Reset();
        ScriptDomain.Load(typeof(ArmsTrafficking).Assembly);
        string line;
        // ReadLine gives null at the end of input, which ends the loop; a command that throws is
        // printed and the next line is still read.
        while ((line = Console.ReadLine()) != null)
        {
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("[error] " + e); }
        }
    }

    public static void Run(string line)
    {
        // The line splits into at most two parts, the command word and the rest; an empty line
        // gives the word "" and so prints the help text.
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        Ped me = Game.Player.Character;
        switch (words[0])
        {
            case "wait":
                // Game time moves in 100 ms ticks until it reaches the asked time, so "wait 250"
                // runs three ticks, 300 ms in all; zero or less runs none.
                for (int waited = 0; waited < int.Parse(rest); waited += 100) ScriptDomain.Tick(100);
                break;
            case "key":
                // The key name is matched to Keys case-insensitively; an unknown name throws, and
                // Main prints the error.
                ScriptDomain.Press((Keys)Enum.Parse(typeof(Keys), rest, true));
                break;
            case "phone":
                iFruitContactCollection.Dial(rest);
                ScriptDomain.Tick(100);
                break;
            case "goto":
                // "blip" goes to the newest blip made at a position rather than on an entity, and
                // Last throws when there is none; setting Position also takes the player out of
                // any vehicle.
                if (rest == "blip") me.Position = World.Blips.Last(b => b.MadeByWorld).Position;
                else
                {
                    float[] xyz = rest.Split(' ').Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                    me.Position = new Vector3(xyz[0], xyz[1], xyz[2]);
                }
                break;
            case "shoot":
                // This is the nearest living ped other than the player; First throws when there is
                // none.
                Ped target = World.Peds.Where(p => p != me && p.IsAlive).OrderBy(p => World.GetDistance(p.Position, me.Position)).First();
                // Health plus armour is exactly enough to kill, because armour goes first and then
                // health drops to zero: a ped with 200 health and 50 armour takes 250. The player
                // is recorded as the attacker.
                target.ApplyDamage(target.Health + target.Armor, me);
                break;
            case "kill":
                // Peds whose group hash was never made through AddRelationshipGroup have no name
                // and are skipped.
                foreach (Ped ped in World.Peds.Where(p => World.RelationshipGroups.TryGetValue(p.RelationshipGroup, out string name) && string.Equals(name, rest, StringComparison.OrdinalIgnoreCase)))
                    ped.ApplyDamage(ped.Health + ped.Armor, me);
                break;
            case "hurt":
                me.ApplyDamage(int.Parse(rest), null);
                break;
            case "give":
                string[] weapon = rest.Split(' ');
                me.Weapons.Give((WeaponHash)Function.Call<uint>(Hash.GET_HASH_KEY, weapon[0]), int.Parse(weapon[1]), true, true);
                break;
            case "money":
                Game.Player.Money = int.Parse(rest);
                break;
            case "status":
                Console.WriteLine(Status());
                break;
            default:
                Console.WriteLine("commands: wait MS, key KEY, phone NAME, goto X Y Z, goto blip, shoot, kill GROUP, hurt N, give WEAPON AMMO, money N, status");
                break;
        }
    }

    static string Status()
    {
        Ped me = Game.Player.Character;
        Weapon inHand = me.Weapons.Current;
        // The newest damage-modifier call wins, and its second argument is the float factor; 1 is
        // shown when no such call was made.
        NativeCall modifier = Function.Calls.LastOrDefault(c => c.Hash == Hash.SET_PLAYER_WEAPON_DAMAGE_MODIFIER);
        var pickups = World.Pickups.Where(p => World.GetDistance(p.Position, me.Position) < 10f).Select(p => p.Name + " x" + p.Amount);
        return string.Format(CultureInfo.InvariantCulture,
            "[status] money ${0} | health {1} | armour {2}/{3} | wanted {4} | at {5} | weapon {6} ammo {7} | damage x{8} | pickups: {9}",
            Game.Player.Money, me.Health, me.Armor, Function.Call<int>(Hash.GET_PLAYER_MAX_ARMOUR, Game.Player), Game.Player.WantedLevel,
            me.Position, inHand.Hash, inHand.Ammo, modifier?.Arguments[1].AsFloat() ?? 1f, string.Join(", ", pickups));
    }
}
