// Stand-in for the game's .NET script host API (ScriptHookVDotNet 2, namespace GTA). There is no game here:
// the world, the player, peds, vehicles, blips, menus and texts are plain state, and ScriptDomain (Host.cs)
// plays the host's loop. Only the members that the script, the start example and the tests call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        protected Script() { ScriptDomain.Register(this); }

        public Viewport View { get; } = new Viewport();

        /// <summary>Advances game time by ms and returns.</summary>
        public static void Wait(int ms) { Game.GameTime += ms; }

        internal void RaiseTick() { Tick?.Invoke(this, EventArgs.Empty); }
        internal void RaiseKeyDown(Keys key) { KeyDown?.Invoke(this, new KeyEventArgs(key)); }
        internal void RaiseKeyUp(Keys key) { KeyUp?.Invoke(this, new KeyEventArgs(key)); }
    }

    public static class Game
    {
        public static Player Player { get; internal set; }
        public static int GameTime { get; internal set; }
    }

    public sealed class Player
    {
        internal int MaxArmour = 100;

        internal Player(Ped character) { Character = character; }

        public Ped Character { get; internal set; }
        /// <summary>
        /// The handle is always 1 in this stub, while in the game it is the player index that the
        /// game reports.
        /// </summary>
        public int Handle => 1;
        public int Money { get; set; } = 100000;
        public int WantedLevel { get; set; }
        public bool IsDead => Character.IsDead;
    }

    public struct Model
    {
        public Model(int hash) { Hash = hash; }
        public Model(string name) : this((int)Function.HashKey(name)) { }

        public int Hash { get; }
        /// <summary>
        /// IsValid and IsInCdImage are true here for any nonzero hash, while the game asks whether
        /// the model really exists.
        /// </summary>
        public bool IsValid => Hash != 0;
        public bool IsInCdImage => Hash != 0;
        public bool IsLoaded => World.LoadedModels.Contains(Hash);

        /// <summary>
        /// The timeout is ignored. A valid model loads at once and Request returns true, while the
        /// game loads it asynchronously and can give up after the timeout.
        /// </summary>
        public bool Request(int timeout)
        {
            if (IsValid) World.LoadedModels.Add(Hash);
            return IsLoaded;
        }

        public void MarkAsNoLongerNeeded() { World.LoadedModels.Remove(Hash); }

        public static implicit operator Model(string name) => new Model(name);
    }

    public abstract class Entity
    {
        internal readonly List<int> DamagedBy = new List<int>();
        Vector3 position;
        Blip blip;

        protected Entity(Model model, Vector3 position, float heading)
        {
            Handle = World.NextHandle();
            Model = model;
            this.position = position;
            Heading = heading;
        }

        public int Handle { get; }
        public Model Model { get; }
        public virtual Vector3 Position { get => position; set => position = value; }
        internal float Heading { get; }
        public int Health { get; set; } = 200;
        public int MaxHealth { get; set; } = 200;
        public bool IsDead => Health <= 0;
        public bool IsAlive => !IsDead;
        public bool IsInvincible { get; set; }
        /// <summary>False once the script has handed the entity back to the game.</summary>
        public bool IsPersistent { get; private set; } = true;
        /// <summary>The blip added to this entity; one off the map when there is none.</summary>
        public Blip CurrentBlip => blip ?? new Blip(this);

        public Vector3 ForwardVector
        {
            get
            {
                double r = Heading * System.Math.PI / 180;
                return new Vector3((float)-System.Math.Sin(r), (float)System.Math.Cos(r), 0f);
            }
        }

        public bool Exists() => World.Peds.Contains(this) || World.Vehicles.Contains(this);
        public void MarkAsNoLongerNeeded() { IsPersistent = false; }

        public Blip AddBlip()
        {
            blip = new Blip(this);
            World.Blips.Add(blip);
            return blip;
        }

        public Vector3 GetOffsetInWorldCoords(Vector3 offset)
        {
            Vector3 forward = ForwardVector;
            Vector3 right = new Vector3(forward.Y, -forward.X, 0f);
            return Position + right * offset.X + forward * offset.Y + new Vector3(0f, 0f, offset.Z);
        }

        /// <summary>
        /// This does nothing here, while the game moves the entity down onto the ground.
        /// </summary>
        public void PlaceOnGround() { }
    }

    public sealed class Ped : Entity
    {
        internal readonly Dictionary<int, int[]> Components = new Dictionary<int, int[]>();
        internal readonly Dictionary<int, int[]> Props = new Dictionary<int, int[]>();

        internal Ped(Model model, Vector3 position, float heading) : base(model, position, heading)
        {
            Weapons = new WeaponCollection();
            Task = new Tasks(this);
        }

        public int Armor { get; set; }
        public int Money { get; set; }
        public int Accuracy { get; set; }
        public FiringPattern FiringPattern { get; set; }
        public DrivingStyle DrivingStyle { get; set; }
        public bool CanRagdoll { get; set; } = true;
        public bool AlwaysDiesOnLowHealth { get; set; } = true;
        public bool AlwaysKeepTask { get; set; }
        public bool CanBeDraggedOutOfVehicle { get; set; } = true;
        public bool CanBeKnockedOffBike { get; set; } = true;
        public bool IsInCombat { get; set; }
        public int RelationshipGroup { get; set; }
        public WeaponCollection Weapons { get; }
        public Tasks Task { get; }
        public Vehicle CurrentVehicle { get; private set; }

        /// <summary>A ped in a vehicle is where the vehicle is; placing it elsewhere takes it out.</summary>
        public override Vector3 Position
        {
            get => CurrentVehicle != null ? CurrentVehicle.Position : base.Position;
            set { CurrentVehicle = null; base.Position = value; }
        }

        public bool IsInVehicle() => CurrentVehicle != null;

        /// <summary>
        /// The seat is ignored and nobody already in the vehicle is moved; the ped is only linked
        /// to the vehicle and so takes its position. The game warps the ped into the given seat.
        /// </summary>
        public void SetIntoVehicle(Vehicle vehicle, VehicleSeat seat) { CurrentVehicle = vehicle; }

        /// <summary>Takes damage, armour first; the attacker is remembered as having damaged this ped.</summary>
        public void ApplyDamage(int amount, Entity attacker)
        {
            int absorbed = System.Math.Min(Armor, amount);
            Armor -= absorbed;
            Health -= amount - absorbed;
            if (attacker != null) DamagedBy.Add(attacker.Handle);
        }
    }

    public sealed class Vehicle : Entity
    {
        readonly HashSet<VehicleDoor> openDoors = new HashSet<VehicleDoor>();
        internal readonly Dictionary<VehicleMod, int> Mods = new Dictionary<VehicleMod, int>();

        internal Vehicle(Model model, Vector3 position, float heading) : base(model, position, heading) { Health = 1000; MaxHealth = 1000; }

        public VehicleColor PrimaryColor { get; set; }
        public VehicleColor SecondaryColor { get; set; }
        public float DirtLevel { get; set; }
        public string NumberPlate { get; set; }
        /// <summary>Where the vehicle's drive task takes it; null when it has none.</summary>
        public Vector3? DriveTarget { get; internal set; }
        internal float DriveSpeed;
        internal Ped DriveDriver;

        public void SetMod(VehicleMod mod, int index, bool variations) { Mods[mod] = index; }
        public void OpenDoor(VehicleDoor door, bool loose, bool instantly) { openDoors.Add(door); }
        public void CloseDoor(VehicleDoor door, bool instantly) { openDoors.Remove(door); }
        public bool IsDoorOpen(VehicleDoor door) => openDoors.Contains(door);
        /// <summary>
        /// Repair only resets health here, while the game also restores the vehicle's body.
        /// </summary>
        public void Repair() { Health = MaxHealth; }

        /// <summary>Moves toward the drive target at the task's speed (units a second); arrival ends the task.</summary>
        internal void Drive(int ms)
        {
            if (DriveTarget == null) return;
            Vector3 way = DriveTarget.Value - Position;
            float step = DriveSpeed * ms / 1000f, left = way.Length();
            if (left <= step)
            {
                Position = DriveTarget.Value;
                DriveTarget = null;
            }
            else Position = Position + way * (step / left);
        }
    }

    public sealed class Tasks
    {
        readonly Ped ped;

        internal Tasks(Ped ped) { this.ped = ped; }

        /// <summary>
        /// These four tasks are accepted and ignored, while the game gives the ped the task;
        /// ClearAll only ends a drive task that this ped gave.
        /// </summary>
        public void LookAt(Entity target) { }
        public void ClearAnimation(string dictionary, string name) { }
        public void FightAgainstHatedTargets(float radius) { }
        public void WanderAround() { }
        public void ClearAll() { StopDriving(); }
        public void ClearAllImmediately() { ClearAll(); }

        /// <summary>Puts the vehicle on a drive task; a ped not in it takes the wheel first.</summary>
        public void DriveTo(Vehicle vehicle, Vector3 target, float radius, float speed)
        {
            if (ped.CurrentVehicle != vehicle) ped.SetIntoVehicle(vehicle, VehicleSeat.Driver);
            vehicle.DriveTarget = target;
            vehicle.DriveSpeed = speed;
            vehicle.DriveDriver = ped;
        }

        public void LeaveVehicle()
        {
            StopDriving();
            ped.Position = ped.Position;
        }

        void StopDriving()
        {
            Vehicle vehicle = ped.CurrentVehicle;
            if (vehicle != null && vehicle.DriveDriver == ped) vehicle.DriveTarget = null;
        }
    }

    public sealed class Blip
    {
        readonly Entity entity;
        readonly Vector3 position;

        internal Blip(Entity entity) { this.entity = entity; }
        internal Blip(Vector3 position) { this.position = position; }

        public Vector3 Position => entity != null ? entity.Position : position;
        public BlipSprite Sprite { get; set; }
        public BlipColor Color { get; set; }
        public bool IsOnMap => World.Blips.Contains(this);
        public bool MadeByWorld => entity == null;

        public void Remove() { World.Blips.Remove(this); }
    }

    /// <summary>A pickup made by CREATE_AMBIENT_PICKUP: its kind (hash and the text it came from), place and amount.</summary>
    public sealed class Pickup
    {
        internal Pickup(uint hash, Vector3 position, int amount)
        {
            Name = Function.TextOfHash(hash);
            Position = position;
            Amount = amount;
        }

        public string Name { get; }
        public Vector3 Position { get; }
        public int Amount { get; }
    }

    public static class World
    {
        internal static readonly HashSet<int> LoadedModels = new HashSet<int>();
        static readonly Dictionary<int, string> groups = new Dictionary<int, string>();
        static readonly Dictionary<(int, int), Relationship> relationships = new Dictionary<(int, int), Relationship>();
        static int lastHandle;

        public static List<Ped> Peds { get; } = new List<Ped>();
        public static List<Vehicle> Vehicles { get; } = new List<Vehicle>();
        public static List<Blip> Blips { get; } = new List<Blip>();
        public static List<Pickup> Pickups { get; } = new List<Pickup>();
        /// <summary>The relationship groups made so far, by hash, with their names.</summary>
        public static IReadOnlyDictionary<int, string> RelationshipGroups => groups;

        public static Ped CreatePed(Model model, Vector3 position) => CreatePed(model, position, 0f);

        public static Ped CreatePed(Model model, Vector3 position, float heading)
        {
            var ped = new Ped(model, position, heading);
            Peds.Add(ped);
            return ped;
        }

        public static Vehicle CreateVehicle(Model model, Vector3 position, float heading)
        {
            var vehicle = new Vehicle(model, position, heading);
            Vehicles.Add(vehicle);
            return vehicle;
        }

        public static Blip CreateBlip(Vector3 position)
        {
            var blip = new Blip(position);
            Blips.Add(blip);
            return blip;
        }

        public static float GetDistance(Vector3 a, Vector3 b) => Vector3.Distance(a, b);

        public static int AddRelationshipGroup(string name)
        {
            int hash = (int)Function.HashKey(name);
            groups[hash] = name;
            return hash;
        }

        public static void SetRelationshipBetweenGroups(Relationship relationship, int group1, int group2)
        {
            relationships[(group1, group2)] = relationship;
        }

        public static Relationship GetRelationshipBetweenGroups(int group1, int group2) =>
            relationships.TryGetValue((group1, group2), out Relationship relationship) ? relationship : Relationship.Neutral;

        internal static int NextHandle() => ++lastHandle;

        internal static Entity Find(int handle) =>
            (Entity)Peds.FirstOrDefault(p => p.Handle == handle) ?? Vehicles.FirstOrDefault(v => v.Handle == handle);

        internal static void Reset()
        {
            Peds.Clear();
            Vehicles.Clear();
            Blips.Clear();
            Pickups.Clear();
            LoadedModels.Clear();
            groups.Clear();
            relationships.Clear();
            lastHandle = 1;
        }
    }

    public sealed class Weapon
    {
        readonly WeaponCollection owner;

        internal Weapon(WeaponCollection owner, uint hash) { this.owner = owner; Hash = (WeaponHash)hash; }

        public WeaponHash Hash { get; }

        public int Ammo
        {
            get => owner.GetAmmo((uint)Hash);
            set => owner.SetAmmo((uint)Hash, value);
        }
    }

    /// <summary>The ped's weapons, the one in hand and the ammo, which is held per ammo type.</summary>
    public sealed class WeaponCollection
    {
        static readonly Dictionary<uint, uint> ammoTypes = new Dictionary<uint, uint>();
        readonly HashSet<uint> owned = new HashSet<uint> { (uint)WeaponHash.Unarmed };
        readonly Dictionary<uint, int> ammo = new Dictionary<uint, int>();
        uint selected = (uint)WeaponHash.Unarmed;

        static WeaponCollection()
        {
            string[][] kinds =
            {
                new[] { "AMMO_PISTOL", "PISTOL", "COMBATPISTOL", "APPISTOL", "PISTOL50", "SNSPISTOL", "HEAVYPISTOL", "VINTAGEPISTOL", "MARKSMANPISTOL" },
                new[] { "AMMO_SMG", "MICROSMG", "SMG", "ASSAULTSMG", "COMBATPDW" },
                new[] { "AMMO_RIFLE", "ASSAULTRIFLE", "CARBINERIFLE", "ADVANCEDRIFLE", "SPECIALCARBINE", "BULLPUPRIFLE" },
                new[] { "AMMO_MG", "MG", "COMBATMG", "GUSENBERG" },
                new[] { "AMMO_SHOTGUN", "PUMPSHOTGUN", "SAWNOFFSHOTGUN", "ASSAULTSHOTGUN", "BULLPUPSHOTGUN", "HEAVYSHOTGUN" },
                new[] { "AMMO_SNIPER", "SNIPERRIFLE", "HEAVYSNIPER", "MARKSMANRIFLE" },
            };
            foreach (string[] kind in kinds)
                foreach (string weapon in kind.Skip(1))
                    ammoTypes[Function.HashKey("WEAPON_" + weapon)] = Function.HashKey(kind[0]);
        }

        /// <summary>A weapon kind's ammo type; any other weapon (a launcher, a thrown or melee one) is its own.</summary>
        internal static uint AmmoType(uint weapon) => ammoTypes.TryGetValue(weapon, out uint type) ? type : weapon;

        public Weapon Current => new Weapon(this, selected);

        public Weapon Give(WeaponHash hash, int ammoCount, bool equipNow, bool isAmmoLoaded)
        {
            Give((uint)hash, ammoCount, equipNow);
            return new Weapon(this, (uint)hash);
        }

        public void Remove(Weapon weapon)
        {
            owned.Remove((uint)weapon.Hash);
            if (selected == (uint)weapon.Hash) selected = (uint)WeaponHash.Unarmed;
        }

        internal bool Has(uint hash) => owned.Contains(hash);

        internal void Give(uint hash, int ammoCount, bool equip)
        {
            owned.Add(hash);
            AddAmmo(hash, ammoCount);
            if (equip) selected = hash;
        }

        internal void Select(uint hash) { if (Has(hash)) selected = hash; }
        internal uint Selected => selected;

        internal int GetAmmo(uint hash) =>
            hash != (uint)WeaponHash.Unarmed && Has(hash) && ammo.TryGetValue(AmmoType(hash), out int n) ? n : 0;

        internal void SetAmmo(uint hash, int count) { if (hash != (uint)WeaponHash.Unarmed) ammo[AmmoType(hash)] = System.Math.Max(0, count); }

        internal void AddAmmo(uint hash, int count)
        {
            ammo.TryGetValue(AmmoType(hash), out int n);
            SetAmmo(hash, n + count);
        }
    }

    public static class UI
    {
        static string lastSubtitle;

        public static void Notify(string message) { Notify(message, false); }
        /// <summary>
        /// The blinking flag is ignored, and the message is printed rather than shown on screen.
        /// </summary>
        public static void Notify(string message, bool blinking) { ScriptDomain.Print("[notify] " + message); }

        public static void ShowSubtitle(string message) { ShowSubtitle(message, 2500); }

        public static void ShowSubtitle(string message, int duration)
        {
            // The duration is ignored, and a subtitle equal to the last one prints nothing, so a
            // subtitle set on every tick prints once. The game shows every call for its duration.
            if (message != lastSubtitle) ScriptDomain.Print("[subtitle] " + message);
            lastSubtitle = message;
        }

        internal static void Reset() { lastSubtitle = null; }
    }

    public abstract class UIElement
    {
        public Point Position { get; set; }
    }

    public sealed class UIText : UIElement
    {
        /// <summary>
        /// Scale, colour, font and centring are dropped; only the caption and the position are
        /// kept.
        /// </summary>
        public UIText(string caption, Point position, float scale, Color color, Font font, bool centered)
        {
            Caption = caption;
            Position = position;
        }

        internal string Caption { get; }
    }

    public sealed class UIContainer : UIElement
    {
        string lastDrawing;

        public UIContainer(Point position, Size size, Color color)
        {
            Position = position;
            Size = size;
        }

        public Size Size { get; set; }
        public List<UIElement> Items { get; } = new List<UIElement>();

        /// <summary>Prints the texts on one line when they differ from the last drawing.</summary>
        public void Draw()
        {
            string drawing = string.Join(" | ", Items.OfType<UIText>().Select(t => t.Caption));
            if (drawing != lastDrawing) ScriptDomain.Print("[draw] " + drawing);
            lastDrawing = drawing;
        }
    }

    /// <summary>Reads an INI file: [section] headers and key=value lines.</summary>
    public sealed class ScriptSettings
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static ScriptSettings Load(string path)
        {
            var settings = new ScriptSettings();
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path)) return settings;
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2).Trim();
                else if (line.Contains("=") && !line.StartsWith(";"))
                {
                    int eq = line.IndexOf('=');
                    settings.values[section + "]" + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return settings;
        }

        public T GetValue<T>(string section, string key, T defaultValue)
        {
            if (!values.TryGetValue(section + "]" + key, out string text)) return defaultValue;
            try
            {
                if (typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), text, true);
                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                return defaultValue;
            }
        }
    }

    public interface IMenuItem
    {
        string Caption { get; }
        void Activate();
    }

    public class MenuButton : IMenuItem
    {
        public MenuButton(string caption) : this(caption, "") { }
        public MenuButton(string caption, string description) { Caption = caption; }

        public event EventHandler Activated;
        public string Caption { get; }
        public void Activate() { Activated?.Invoke(this, EventArgs.Empty); }
    }

    public class MenuToggle : IMenuItem
    {
        public MenuToggle(string caption, string description, bool value) { Caption = caption; Checked = value; }

        public event EventHandler Changed;
        public string Caption { get; }
        public bool Checked { get; set; }
        public bool Value { get => Checked; set => Checked = value; }

        public void Activate()
        {
            Checked = !Checked;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Menu
    {
        public Menu(string caption, IMenuItem[] items) { Caption = caption; Items = items; }

        internal string Caption { get; }
        internal IMenuItem[] Items { get; }
        internal int SelectedIndex { get; set; }
        public Point Position { get; set; }
        public int Width { get; set; }
        public int HeaderHeight { get; set; }
        public float HeaderTextScale { get; set; }
        public Font ItemFont { get; set; }
        public Color HeaderColor { get; set; }
        public Color HeaderTextColor { get; set; }
        public Color SelectedItemColor { get; set; }
        public Color SelectedTextColor { get; set; }
        public Color UnselectedItemColor { get; set; }
        public Color UnselectedTextColor { get; set; }
        public Color FooterColor { get; set; }
        public Color FooterTextColor { get; set; }

        internal string Render() =>
            "[menu] " + Caption + string.Concat(Items.Select((item, i) =>
                "\n  " + (i == SelectedIndex ? "> " : "  ") + item.Caption + (item is MenuToggle t ? (t.Checked ? " [on]" : " [off]") : "")));
    }

    /// <summary>The script's open GTA.Menu menus; the newest one takes the keys.</summary>
    public class Viewport
    {
        readonly List<Menu> menus = new List<Menu>();
        string lastDrawing;

        public int ActiveMenus => menus.Count;

        public void AddMenu(Menu menu)
        {
            menus.Add(menu);
            lastDrawing = menu.Render();
            ScriptDomain.Print(lastDrawing);
        }

        public void RemoveMenu(Menu menu) { menus.Remove(menu); }
        public void CloseAllMenus() { menus.Clear(); }

        internal void Draw()
        {
            string drawing = menus.Count > 0 ? menus[menus.Count - 1].Render() : null;
            if (drawing != lastDrawing && drawing != null) ScriptDomain.Print(drawing);
            lastDrawing = drawing;
        }

        internal void HandleKey(Keys key)
        {
            if (menus.Count == 0) return;
            Menu menu = menus[menus.Count - 1];
            int count = menu.Items.Length;
            if (key == Keys.NumPad8 && count > 0) menu.SelectedIndex = (menu.SelectedIndex + count - 1) % count;
            else if (key == Keys.NumPad2 && count > 0) menu.SelectedIndex = (menu.SelectedIndex + 1) % count;
            else if (key == Keys.NumPad5 && count > 0) menu.Items[menu.SelectedIndex].Activate();
            else if (key == Keys.NumPad0) menus.Remove(menu);
        }
    }

    public enum Font { ChaletComprimeCologne, Pricedown }
    public enum Relationship { Respect, Neutral, Hate }
    public enum VehicleSeat { Driver, Passenger, LeftRear, RightRear }
    public enum VehicleDoor { BackLeftDoor, BackRightDoor, Trunk }
    public enum VehicleMod { Engine, Brakes, Suspension, Armor }
    public enum BlipSprite { Armor, PersonalVehicleCar, Rampage }
    public enum BlipColor { White, Red, Blue }
    public enum FiringPattern { FullAuto, BurstFireRifle, BurstFireMicro, DelayFireByOneSec, SingleShot }
    public enum DrivingStyle { Rushed, AvoidTrafficExtremely }
    public enum VehicleColor
    {
        MetallicBlack, MetallicSteelGray, MetallicBlueSilver, MetallicRaceYellow, MetallicPurple,
        MatteBlack, MatteDesertTan, EpsilonBlue, Green
    }
}
