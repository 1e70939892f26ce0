// Stand-in for the script host's native calls (namespace GTA.Native). Arguments travel as raw 64-bit values
// (ints, bools, float bits, handles) and results come back the same way, a Vector3 whole. Every call is
// recorded; the natives whose results the script reads back answer from the world, any other returns the default.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GTA.Math;

namespace GTA.Native
{
    public enum Hash : ulong
    {
        CLEAR_AREA = 0xA56F01F3765B93A0,
        SET_PED_RELATIONSHIP_GROUP_HASH = 0xC80A74AC829DDD92,
        SET_VEHICLE_MOD_KIT = 0x1F2AA07F00B3217A,
        ADD_AMMO_TO_PED = 1, ADD_ARMOUR_TO_PED, CREATE_AMBIENT_PICKUP, GET_AMMO_IN_PED_WEAPON, GET_ENTITY_COORDS,
        GET_ENTITY_MODEL, GET_HASH_KEY, GET_PED_AMMO_TYPE_FROM_WEAPON, GET_PED_ARMOUR, GET_PED_DRAWABLE_VARIATION,
        GET_PED_GROUP_INDEX, GET_PED_PROP_INDEX, GET_PED_TEXTURE_VARIATION, GET_PLAYER_MAX_ARMOUR,
        GET_SELECTED_PED_WEAPON, GIVE_DELAYED_WEAPON_TO_PED, GIVE_WEAPON_TO_PED, HAS_ENTITY_BEEN_DAMAGED_BY_ENTITY,
        HAS_PED_GOT_WEAPON, IS_PLAYER_BEING_ARRESTED, PLAY_SOUND_FRONTEND, REMOVE_PED_FROM_GROUP,
        SET_CURRENT_PED_WEAPON, SET_ENTITY_PROOFS, SET_GROUP_SEPARATION_RANGE, SET_PED_AMMO, SET_PED_AS_GROUP_MEMBER,
        SET_PED_COMPONENT_VARIATION, SET_PED_DEFAULT_COMPONENT_VARIATION, SET_PED_KEEP_TASK, SET_PED_PROP_INDEX,
        SET_PLAYER_MAX_ARMOUR, SET_PLAYER_MELEE_WEAPON_DAMAGE_MODIFIER, SET_PLAYER_MELEE_WEAPON_DEFENSE_MODIFIER,
        SET_PLAYER_MODEL, SET_PLAYER_WEAPON_DAMAGE_MODIFIER, SET_PLAYER_WEAPON_DEFENSE_MODIFIER,
        SET_RUN_SPRINT_MULTIPLIER_FOR_PLAYER, SET_SWIM_MULTIPLIER_FOR_PLAYER, SET_VEHICLE_DOORS_LOCKED,
        _START_SCREEN_EFFECT,
    }

    /// <summary>One argument as the host passes it: a raw 64-bit value, or a text.</summary>
    public sealed class InputArgument
    {
        readonly ulong raw;
        readonly string text;

        InputArgument(ulong raw, string text = null) { this.raw = raw; this.text = text; }

        public static implicit operator InputArgument(int value) => new InputArgument((uint)value);
        public static implicit operator InputArgument(uint value) => new InputArgument(value);
        public static implicit operator InputArgument(float value) => new InputArgument(Function.FloatBits(value));
        public static implicit operator InputArgument(bool value) => new InputArgument(value ? 1UL : 0UL);
        public static implicit operator InputArgument(string value) => new InputArgument(0, value);
        public static implicit operator InputArgument(Entity value) => new InputArgument((uint)value.Handle);
        public static implicit operator InputArgument(Player value) => new InputArgument((uint)value.Handle);

        internal int AsInt() => (int)(uint)raw;
        internal uint AsUInt() => (uint)raw;
        public float AsFloat() => Function.FloatOf(raw);
        internal bool AsBool() => raw != 0;
        internal string AsString() => text;
    }

    public sealed class NativeCall
    {
        internal NativeCall(Hash hash, InputArgument[] arguments) { Hash = hash; Arguments = arguments; }

        public Hash Hash { get; }
        public InputArgument[] Arguments { get; }
    }

    public static class Function
    {
        static readonly Dictionary<uint, string> texts = new Dictionary<uint, string>();

        /// <summary>Every native call so far, in order.</summary>
        public static List<NativeCall> Calls { get; } = new List<NativeCall>();

        public static void Call(Hash hash, params InputArgument[] arguments) { Invoke(hash, arguments); }

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            object result = Invoke(hash, arguments);
            if (result is Vector3) return (T)result;
            ulong raw = result is ulong r ? r : 0;
            object value;
            // Only float, bool, uint, int and Vector3 results are converted. Any other result
            // type, such as string, gives default here, while the real host converts those as
            // well.
            if (typeof(T) == typeof(float)) value = FloatOf(raw);
            else if (typeof(T) == typeof(bool)) value = raw != 0;
            else if (typeof(T) == typeof(uint)) value = (uint)raw;
            else if (typeof(T) == typeof(int)) value = (int)(uint)raw;
            else return default(T);
            return (T)value;
        }

        /// <summary>The game's one-at-a-time hash of the lower-cased text.</summary>
        internal static uint HashKey(string text)
        {
            uint h = 0;
            foreach (byte b in Encoding.UTF8.GetBytes(text.ToLowerInvariant()))
            {
                h += b;
                h += h << 10;
                h ^= h >> 6;
            }
            h += h << 3;
            h ^= h >> 11;
            h += h << 15;
            texts[h] = text;
            return h;
        }

        internal static string TextOfHash(uint hash) => texts.TryGetValue(hash, out string text) ? text : "0x" + hash.ToString("X8");

        internal static ulong FloatBits(float value) => BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
        internal static float FloatOf(ulong raw) => BitConverter.ToSingle(BitConverter.GetBytes((uint)raw), 0);

        static object Invoke(Hash hash, InputArgument[] a)
        {
            Calls.Add(new NativeCall(hash, a));
            Ped ped = a.Length > 0 ? World.Find(a[0].AsInt()) as Ped : null;
            Player player = Game.Player;
            try
            {
                return Answer(hash, a, ped, player);
            }
            catch (NullReferenceException) when (ped == null)
            {
                return null; // a ped native on an entity that is gone answers the default
            }
        }

        static object Answer(Hash hash, InputArgument[] a, Ped ped, Player player)
        {
            switch (hash)
            {
                case Hash.GET_HASH_KEY: return (ulong)HashKey(a[0].AsString());
                case Hash.GET_ENTITY_COORDS: return World.Find(a[0].AsInt())?.Position ?? default(Vector3);
                case Hash.GET_ENTITY_MODEL: return (ulong)(uint)(World.Find(a[0].AsInt())?.Model.Hash ?? 0);
                case Hash.SET_PLAYER_MODEL:
                    Ped old = player.Character;
                    Ped now = World.CreatePed(new Model(a[1].AsInt()), old.Position, old.Heading);
                    now.RelationshipGroup = old.RelationshipGroup;
                    World.Peds.Remove(old);
                    player.Character = now;
                    break;
                case Hash.SET_PED_DEFAULT_COMPONENT_VARIATION: ped.Components.Clear(); ped.Props.Clear(); break;
                case Hash.SET_PED_COMPONENT_VARIATION: ped.Components[a[1].AsInt()] = new[] { a[2].AsInt(), a[3].AsInt() }; break;
                case Hash.GET_PED_DRAWABLE_VARIATION: return (ulong)(uint)Variation(ped.Components, a[1].AsInt(), 0, 0);
                case Hash.GET_PED_TEXTURE_VARIATION: return (ulong)(uint)Variation(ped.Components, a[1].AsInt(), 1, 0);
                case Hash.SET_PED_PROP_INDEX: ped.Props[a[1].AsInt()] = new[] { a[2].AsInt(), a[3].AsInt() }; break;
                case Hash.GET_PED_PROP_INDEX: return (ulong)(uint)Variation(ped.Props, a[1].AsInt(), 0, -1);
                case Hash.SET_PLAYER_MAX_ARMOUR: player.MaxArmour = a[1].AsInt(); break;
                case Hash.GET_PLAYER_MAX_ARMOUR: return (ulong)(uint)player.MaxArmour;
                case Hash.ADD_ARMOUR_TO_PED:
                    int max = ped == player.Character ? player.MaxArmour : 100;
                    ped.Armor = System.Math.Max(ped.Armor, System.Math.Min(max, ped.Armor + a[1].AsInt()));
                    break;
                case Hash.GET_PED_ARMOUR: return (ulong)(uint)ped.Armor;
                case Hash.HAS_PED_GOT_WEAPON: return ped.Weapons.Has(a[1].AsUInt()) ? 1UL : 0UL;
                case Hash.GET_AMMO_IN_PED_WEAPON: return (ulong)(uint)ped.Weapons.GetAmmo(a[1].AsUInt());
                case Hash.GIVE_WEAPON_TO_PED: ped.Weapons.Give(a[1].AsUInt(), a[2].AsInt(), a.Length > 4 && a[4].AsBool()); break;
                case Hash.GIVE_DELAYED_WEAPON_TO_PED: ped.Weapons.Give(a[1].AsUInt(), a[2].AsInt(), a[3].AsBool()); break;
                case Hash.SET_PED_AMMO: ped.Weapons.SetAmmo(a[1].AsUInt(), a[2].AsInt()); break;
                case Hash.ADD_AMMO_TO_PED: ped.Weapons.AddAmmo(a[1].AsUInt(), a[2].AsInt()); break;
                case Hash.SET_CURRENT_PED_WEAPON: ped.Weapons.Select(a[1].AsUInt()); break;
                case Hash.GET_SELECTED_PED_WEAPON: return (ulong)ped.Weapons.Selected;
                case Hash.GET_PED_AMMO_TYPE_FROM_WEAPON: return (ulong)WeaponCollection.AmmoType(a[1].AsUInt());
                case Hash.SET_PED_RELATIONSHIP_GROUP_HASH: ped.RelationshipGroup = a[1].AsInt(); break;
                case Hash.HAS_ENTITY_BEEN_DAMAGED_BY_ENTITY:
                    return World.Find(a[0].AsInt())?.DamagedBy.Contains(a[1].AsInt()) == true ? 1UL : 0UL;
                case Hash.CREATE_AMBIENT_PICKUP:
                    World.Pickups.Add(new Pickup(a[0].AsUInt(), new Vector3(a[1].AsFloat(), a[2].AsFloat(), a[3].AsFloat()), a[5].AsInt()));
                    break;
            }
            return null;
        }

        static int Variation(Dictionary<int, int[]> slots, int slot, int part, int none) =>
            slots.TryGetValue(slot, out int[] v) ? v[part] : none;
    }
}
