/*
 * Sets up an arms-dealing game script. The constructor hooks the tick and key handlers, reads the
 * ini settings, registers two phone contacts and packs the fixed warzone and enemy spawn
 * coordinates into arrays. Calling the dealer contact runs arrange while no deal is open. arrange
 * rolls one of eleven gangs, spawns that gang's armoured vehicle and armed dealer at its meeting
 * point, marks the spot with a blip and sets deal. The Load Settings contact reruns LoadSettings,
 * so every value it reads can change during play.
 */
using GTA;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GTA.Math;
using GTA.Native;
using NativeUI;
using iFruitAddon2;

public partial class ArmsTrafficking: Script {
  private int LastCase = 20;
  /// <summary>
  /// The player, character and relationship group are read once here and kept in fields. arrange
  /// uses playerPed and playerRgroup later, so it gets them from here and does not read them again.
  /// </summary>
  public ArmsTrafficking() {
    player = Game.Player;
    playerPed = Game.Player.Character;
    playerRgroup = playerPed.RelationshipGroup;
    Tick += OnTick;
    KeyDown += OnKeyDown;
    KeyUp += OnKeyUp;
    LoadSettings();
    contactList = new iFruitContactCollection();
    iFruitContact dealerCall = new iFruitContact("Arms Dealer", 25);
    // While deal is false the contact starts a new deal through arrange. Once arrange has finished
    // and set deal, more calls only show a subtitle, so this contact cannot spawn a second dealer
    // while deal stays true.
    dealerCall.Selected += (parent, item) => {
      if (!deal) {
        arrange();
      } else {
        UI.ShowSubtitle("Stop calling me and get your ass over here!");
      }
    };
    contactList.Add(dealerCall);
    iFruitContact settings = new iFruitContact("Load Settings", 24);
    // Rereads the ini file during play, so edited values replace the current fields without
    // restarting the script.
    settings.Selected += (parent, item) => {
      LoadSettings();
      UI.ShowSubtitle("Settings Loaded");
    };
    contactList.Add(settings);
    // Forty-four points, four per warzone in the same order as warzones, so warzone n's spawns sit
    // at indices 4n to 4n+3. For example, warzone 3 uses indices 12 to 15. The AnotherLoc fields
    // are not part of this array.
    enemyspawns = new Vector3[] {
      EnemySpawn0, EnemySpawn0a, EnemySpawn0b, EnemySpawn0c, EnemySpawn1, EnemySpawn1a,
      EnemySpawn1b, EnemySpawn1c, EnemySpawn2, EnemySpawn2a, EnemySpawn2b, EnemySpawn2c,
      EnemySpawn3, EnemySpawn3a, EnemySpawn3b, EnemySpawn3c, EnemySpawn4, EnemySpawn4a,
      EnemySpawn4b, EnemySpawn4c, EnemySpawn5, EnemySpawn5a, EnemySpawn5b, EnemySpawn5c,
      EnemySpawn6, EnemySpawn6a, EnemySpawn6b, EnemySpawn6c, EnemySpawn7, EnemySpawn7a,
      EnemySpawn7b, EnemySpawn7c, EnemySpawn8, EnemySpawn8a, EnemySpawn8b, EnemySpawn8c,
      EnemySpawn9, EnemySpawn9a, EnemySpawn9b, EnemySpawn9c, EnemySpawn10, EnemySpawn10a,
      EnemySpawn10b, EnemySpawn10c
    };
    // Eleven entries, so index n here lines up with the nth group of four in enemyspawns.
    warzones = new Vector3[] {
      Warzone0, Warzone1, Warzone2, Warzone3, Warzone4, Warzone5,
      Warzone6, Warzone7, Warzone8, Warzone9, Warzone10
    };
  }

  private void LoadSettings() {
    // The path is relative to the game folder and uses a Windows separator. Each GetValue below
    // falls back to its third argument when its key is absent.
    config = ScriptSettings.Load("scripts\\Armstrading.ini");
    keypressmethod = config.GetValue<bool>("General", "key_press", false);
    // arrange_key is read only when key_press is true. When it is false the field keeps the value
    // it already holds, and a reload does not change it.
    if (keypressmethod) {
      arrange_key = config.GetValue<Keys>("General", "arrange_key", Keys.F9);
    }
    cancel_key = config.GetValue<Keys>("General", "cancel_key", Keys.N);
    waves = config.GetValue<int>("General", "reinforcement_waves", 3);
    // Bull Shark
    enable_BS = config.GetValue<Keys>("BullShark", "bull_shark_activation", Keys.B);
    bstime = config.GetValue<int>("BullShark", "bull_shark_time", 300000);
    bsposx = config.GetValue<int>("BullShark", "bull_shark_bar_x", 210);
    enable_bullshark_sceenfx = config.GetValue<bool>("BullShark", "enable_bullshark_screenfx", true);
    // Body guard health, accuracy and the bulletproof flag are taken as read, with no range check,
    // unlike the gang war accuracy multiplier below.
    bhealth = config.GetValue<int>("BodyGuards", "health", 5000);
    baccuracy = config.GetValue<int>("BodyGuards", "accuracy", 87);
    isbltprf = config.GetValue<bool>("BodyGuards", "bulletproof", false);
    gangwar_menu = config.GetValue<Keys>("GangWar", "gangwar_menu_key", Keys.F10);
    gangwar_start = config.GetValue<Keys>("GangWar", "gangwar_start_key", Keys.K);
    wartime = config.GetValue<int>("GangWar", "gangwar_min_time", 180000);
    eaccuracy = config.GetValue<float>("GangWar", "ai_accuracy_multiplier", 1f);
    // Holds the multiplier between 0.01 and 2, so 3.5 becomes 2 and 0 or a negative value becomes
    // 0.01. It runs on every load, the first one and a reload through the contact.
    if (eaccuracy > 2f) {
      eaccuracy = 2f;
    } else if (eaccuracy <= 0f) {
      eaccuracy = 0.01f;
    }
    // Six menu navigation keys default to the numeric keypad: 8 and 2 for up and down, 4 and 6 for
    // left and right, 5 to select and 0 to go back.
    navup = config.GetValue<Keys>("General", "navigate_up", Keys.NumPad8);
    navdown = config.GetValue<Keys>("General", "navigate_down", Keys.NumPad2);
    navleft = config.GetValue<Keys>("General", "navigate_left", Keys.NumPad4);
    navright = config.GetValue<Keys>("General", "navigate_right", Keys.NumPad6);
    select = config.GetValue<Keys>("General", "select", Keys.NumPad5);
    navback = config.GetValue<Keys>("General", "navigate_back", Keys.NumPad0);
  }

  private List<Ped> friendly = new List<Ped>(), enemy = new List<Ped>();
  private Vector3 Warzone0 = new Vector3(70.644f, 3599.453f, 39.63f), Warzone1 = new Vector3(89.883f, -1837.845f, 25.48f),
    Warzone2 = new Vector3(830.068f, -2397.642f, 28.323f), Warzone3 = new Vector3(1128.095f, -531.751f, 63.805f),
    Warzone4 = new Vector3(1054.672f, -3039.11f, 5.901045f), Warzone5 = new Vector3(-311.481f, -1857.959f, 24.907f),
    Warzone6 = new Vector3(-1270.6f, -721.644f, 22.509f), Warzone7 = new Vector3(-212.832f, -1109.919f, 22.92f),
    Warzone8 = new Vector3(366.9874f, -1507.77f, 29.32272f), Warzone9 = new Vector3(194.201f, -870.774f, 31.498f),
    Warzone10 = new Vector3(-142.425f, 6308.099f, 31.566f);

    /// <summary>
    /// Coordinates feeding the enemyspawns array built in the constructor. Each labelled group of
    /// four serves the warzone with the same number.
    /// </summary>
    private Vector3 EnemySpawn0 = new Vector3(85.13276f, 3720.98f, 39.74324f), // PROLOGUE
    EnemySpawn0a = new Vector3(91.28198f, 3750.072f, 40.77287f),
    EnemySpawn0b = new Vector3(30.41509f, 3740.751f, 40.70463f),
    EnemySpawn0c = new Vector3(1.065586f, 3731.544f, 39.73398f),

    EnemySpawn1 = new Vector3(99.062f, -1981.449f, 20.621f), // GROVE STREET
    EnemySpawn1a = new Vector3(127.579f, -1940.815f, 20.67f),
    EnemySpawn1b = new Vector3(42.137f, -1939.356f, 21.511f),
    EnemySpawn1c = new Vector3(99.783f, -1914.038f, 21.034f),
    EnemySpawn2 = new Vector3(871.306f, -2252.21f, 29.5368f), // SOUTH CENTRAL MEXICO
    EnemySpawn2a = new Vector3(865.566f, -2251.18f, 29.4992f),
    EnemySpawn2b = new Vector3(839.98f, -2253.73f, 29.204f),
    EnemySpawn2c = new Vector3(833.711f, -2252.95f, 29.1413f),

    EnemySpawn3 = new Vector3(1123.711f, -398.369f, 68.214f), // MEXICAN GANG DEN
    EnemySpawn3a = new Vector3(1126.87f, -377.944f, 67.751f),
    EnemySpawn3b = new Vector3(1160.107f, -371.279f, 67.497f),
    EnemySpawn3c = new Vector3(1144.885f, -430.128f, 67.239f),
    EnemySpawn4 = new Vector3(1210.388f, -2914.255f, 5.866f), // TERMINAL ROAD
    EnemySpawn4a = new Vector3(1251.395f, -2947.828f, 9.319f),
    EnemySpawn4b = new Vector3(1250.069f, -3014.083f, 9.319f),
    EnemySpawn4c = new Vector3(1221.927f, -2946.28f, 5.866f),

    EnemySpawn5 = new Vector3(-178.378f, -2006.605f, 25.892f), // MECHANIC GARAGE
    EnemySpawn5a = new Vector3(-248.215f, -1945.657f, 29.946f),
    EnemySpawn5b = new Vector3(-233.188f, -1993.465f, 29.946f),
    EnemySpawn5c = new Vector3(-187.53f, -1922.765f, 27.62f),
    EnemySpawn6 = new Vector3(-1371.24f, -575.273f, 29.2351f), // FAMILIES DEN
    EnemySpawn6a = new Vector3(-1356.76f, -562.186f, 29.187f),
    EnemySpawn6b = new Vector3(-1373.99f, -571.076f, 29.235f),
    EnemySpawn6c = new Vector3(-1390.84f, -584.854f, 29.2276f),

    EnemySpawn7 = new Vector3(-85.6041f, -959.967f, 27.231f), // ARMY HIDEOUT
    EnemySpawn7a = new Vector3(-92.4269f, -958.543f, 26.8619f),
    EnemySpawn7b = new Vector3(-102.26f, -954.551f, 26.8893f),
    EnemySpawn7c = new Vector3(-118.612f, -959.651f, 26.2752f),
    EnemySpawn8 = new Vector3(429.5054f, -1502.422f, 29.29162f), // SOUTH CENTRAL
    EnemySpawn8a = new Vector3(502.5306f, -1496.426f, 29.28862f),
    EnemySpawn8b = new Vector3(478.3965f, -1555.321f, 32.79231f),
    EnemySpawn8c = new Vector3(484.238f, -1527.951f, 29.30018f),

    EnemySpawn9 = new Vector3(144.181f, -973.69f, 29.485f), // PLAZA ROAD
    EnemySpawn9a = new Vector3(206.383f, -1002.836f, 29.292f),
    EnemySpawn9b = new Vector3(205.696f, -952.926f, 30.442f),
    EnemySpawn9c = new Vector3(223.135f, -940.597f, 29.792f),
    EnemySpawn10 = new Vector3(-233.102f, 6272.074f, 31.489f), // KORLEONE HOUSE
    EnemySpawn10a = new Vector3(-201.596f, 6256.099f, 31.489f),
    EnemySpawn10b = new Vector3(-220.977f, 6286.476f, 31.489f),
    EnemySpawn10c = new Vector3(-216.79f, 6199.976f, 31.49f),

    AnotherLoc0 = new Vector3(-603.822f, 3977.131f, 117.622f), // ALTRnATIVES
    AnotherLoc1 = new Vector3(313.735f, -1712.623f, 29.323f),
    AnotherLoc2 = new Vector3(-786.118f, -814.349f, 20.697f),
    AnotherLoc3 = new Vector3(1106.505f, -768.769f, 57.788f),
    AnotherLoc4 = new Vector3(667.197f, -2933.656f, 6.003f), // WAREHOUSE
    AnotherLoc5 = new Vector3(410.991f, -1946.334f, 23.722f),
    AnotherLoc6 = new Vector3(-324.448f, -1457.317f, 30.596f),
    AnotherLoc7 = new Vector3(-363.085f, -1564.838f, 24.672f),
    AnotherLoc8 = new Vector3(1465.544f, -1804.507f, 71.04f),
    AnotherLoc9 = new Vector3(887.391f, -1214.87f, 25.557f),
    AnotherLoc10 = new Vector3(-1676.67f, 2737.639f, 5.104f);

    /// <summary>
    /// Eleven values, the same count as warzones and as the gangs in arrange.
    /// </summary>
    private float[] Angles = {
      14.747f, 136.754f, 182.426f, 44.286f, 162.959f, 153.062f,
      324.096f, 206.072f, 224.0f, 351.65f, 53.14f
    };
    private bool InRange = false, spooked = false, dealtimed = false;
    /// <summary>
    /// Three models per faction, in the same order as gang_names in arrange, for 33 in all.
    /// The repeated names keep each faction at three entries.
    /// </summary>
    private string[] model_names = {
      "g_m_y_lost_01", "g_m_y_lost_02", "g_m_y_lost_03", "g_m_y_ballaeast_01",
      "g_m_y_ballaorig_01", "g_m_y_ballasout_01", "g_m_m_chigoon_01", "g_m_m_chigoon_02", "csb_agent",
      "g_m_y_azteca_01", "g_m_y_azteca_01", "g_m_y_azteca_01", "s_m_y_blackops_01", "s_m_y_blackops_02",
      "s_m_m_chemsec_01", "g_m_y_mexgoon_01", "g_m_y_mexgoon_03", "g_m_y_mexgoon_02", "g_m_y_famca_01",
      "g_m_y_famdnf_01", "g_m_y_famdnf_01", "g_m_m_armgoon_01", "g_m_y_armgoon_02", "g_m_m_armboss_01",
      "g_m_y_salvagoon_03", "g_m_y_salvagoon_01", "g_m_y_salvagoon_02", "g_m_y_korean_01",
      "g_m_y_korean_02", "g_m_m_korboss_01", "s_m_y_marine_01", "s_m_y_marine_02",
      "s_m_y_marine_03"
    };
    private bool bsActivated = false, HaveBS = false, EnhAmmo = false;

    private List<Ped> Goon_list = new List<Ped>();
    private bool arrived = false;
    /// <summary>
    /// Friend, Foe and casewarloc start at 100, outside the 0 to 10 range of the eleven-entry
    /// tables.
    /// </summary>
    private int Friend = 100, Foe = 100, casewarloc = 100, Lastorder = 0;
    private int lastrein = 0, Lastenemy = 0, gangwarstarttime = 0, reintimes = 0;
    private bool warblipspawned = false;
    private List<Ped> Guards = new List<Ped>();
    private bool available = true, assigned = false, delivered = true;

    private NativeUI.MenuPool _pool = new NativeUI.MenuPool();
    private List<bool> chance = new List<bool>();
    /// <summary>
    /// Fifty-one weapon hash names. weaponnames holds a label for each at the same index, so both
    /// lists must change together. For example, index 30 is WEAPON_SMOKEGRENADE and its label is
    /// Tear Gas.
    /// </summary>
    private List<string> weaponList = new List<string>() {
      "WEAPON_KNIFE", "WEAPON_NIGHTSTICK", "WEAPON_HAMMER", "WEAPON_BAT", "WEAPON_GOLFCLUB", "WEAPON_CROWBAR", "WEAPON_PISTOL", "WEAPON_COMBATPISTOL",
      "WEAPON_APPISTOL", "WEAPON_PISTOL50", "WEAPON_MICROSMG", "WEAPON_SMG", "WEAPON_ASSAULTSMG", "WEAPON_ASSAULTRIFLE", "WEAPON_CARBINERIFLE",
      "WEAPON_ADVANCEDRIFLE", "WEAPON_MG", "WEAPON_COMBATMG", "WEAPON_PUMPSHOTGUN", "WEAPON_SAWNOFFSHOTGUN", "WEAPON_ASSAULTSHOTGUN",
      "WEAPON_BULLPUPSHOTGUN", "WEAPON_STUNGUN", "WEAPON_SNIPERRIFLE", "WEAPON_HEAVYSNIPER", "WEAPON_GRENADELAUNCHER", "WEAPON_RPG", "WEAPON_MINIGUN",
      "WEAPON_GRENADE", "WEAPON_STICKYBOMB", "WEAPON_SMOKEGRENADE", "WEAPON_MOLOTOV", "WEAPON_PETROLCAN", "WEAPON_SNSPISTOL", "WEAPON_SPECIALCARBINE",
      "WEAPON_HEAVYPISTOL", "WEAPON_BULLPUPRIFLE", "WEAPON_HOMINGLAUNCHER", "WEAPON_PROXMINE", "WEAPON_VINTAGEPISTOL", "WEAPON_DAGGER", "WEAPON_FIREWORK",
      "WEAPON_MUSKET", "WEAPON_MARKSMANRIFLE", "WEAPON_HEAVYSHOTGUN", "WEAPON_GUSENBERG", "WEAPON_HATCHET", "WEAPON_RAILGUN", "WEAPON_COMBATPDW",
      "WEAPON_KNUCKLE", "WEAPON_MARKSMANPISTOL"
    };
    /// <summary>
    /// Display labels in weaponList order. Some differ from the hash name, such as Shotgun for
    /// WEAPON_PUMPSHOTGUN at index 18.
    /// </summary>
    private List<object> weaponnames = new List<object>() {
      "Knife", "Nightstick", "Hammer", "Bat", "Golfclub", "Crowbar", "Pistol", "Combat Pistol",
      "AP Pistol", "Pistol 50", "Micro SMG", "SMG", "Assult SMG", "Assault Rifle", "Carbine Rifle",
      "Advanced Rifle", "MG", "Combat MG", "Shotgun", "Sawn-Off Shotgun", "Assault Shotgun", "Bullpup Shotgun",
      "Stun Gun", "Sniper Rifle", "Heavy Sniper", "Grenade Launcher", "RPG", "Minigun", "Grenade",
      "Sticky Bomb", "Tear Gas", "Molotov", "Petrol Can", "SNS Pistol", "Special Carbine", "Heavy Pistol",
      "Bullpup Rifle", "Homing Launcher", "Proxmine", "Vintage Pistol", "Antique Dagger", "Firework",
      "Musket", "Marksman Rifle", "Heavy Shotgun", "Gusenberg", "Hatchet", "Railgun", "Combat PDW",
      "knuckle Duster", "Marksman Pistol"
    };
    private int price = 0;
    private bool IsCreditCard = false;
    private float ammoprice = 0f;
    private List<string> exweapon = new List<string>();
    private List<int> wepammo = new List<int>();
    private bool isContainercomplete = false, isdeployopen = false, autodeploy = false;
    private int money = 20000, enemymoney = 30000, investment = 20000;
    private bool canfriendlydeploy = true, canenemydeploy = true;
    private int totalenemykilled = 0;
    private string enemytitle = "undefined";

    private bool gangwarready = false, warstart = false, warstop = false;

    private bool deal = false;
    private bool warInRange = false;
    /// <summary>
    /// Picks a gang, rolls whether this deal is a bust, and spawns that gang's vehicle and dealer
    /// at its meeting point. It then blocks for 1.5 seconds before announcing the deal and marking
    /// it active. The dealer contact calls it only while deal is false.
    /// </summary>
    private void arrange() {
      var random = new Random();
      // Next(0, 110) gives 0 to 109, and dividing by ten maps that to a case from 0 to 10 with ten
      // rolls each. For example, a roll of 57 gives case 5, LS Vagos.
      int roll = random.Next(0, 110);
      CaseDealer = roll / 10; // cases selection
      // Both bounds are random: the lower one is 0 to 99 and the exclusive upper one is 200 to
      // 254. A bust needs rn between 181 and 199. With bounds 40 and 230 that is 19 of 190 values,
      // or one in ten, and a lower upper bound raises the odds.
      int rn = random.Next(random.Next(0, 100), random.Next(200, 255));
      if (rn > 180 && rn < 200) {
        IsBust = true;
      } else {
        IsBust = false;
      }
      string[] gang_names = {
        "The Lost MC", "Ballas", "LS Triads", "Aztecas", "Merryweather",
        "LS Vagos", "The Families", "Armenian Mob", "Marabunta Grande",
        "Kkangpae", "U.S. Military"
      };
      dtitle = gang_names[CaseDealer];
      // Location and dealer share one index, so gang_names, dealloc, heading, dealer_vehs and color
      // must all keep eleven entries in the same gang order.
      CaseLocation = CaseDealer;
      UI.ShowSubtitle("Calling Dealer...", 2000);
      preparemenus();
      Vector3[] dealloc;
      Vector3 loc1 = new Vector3(-659.994f, 4125.473f, 159.431f), // PARADISE
        loc2 = new Vector3(232.512f, -1768.783f, 28.147f), // Ballas Turf
        loc3 = new Vector3(-710.686f, -874.781f, 23.301f), // Vagos Turf
        loc4 = new Vector3(1003.851f, -748.178f, 57.731f), // Mexican Gang Den
        loc5 = new Vector3(543.805f, -3053.699f, 6.023f), // cut off frwy
        loc6 = new Vector3(409.827f, -2068.577f, 21.361f), // Families Turf
        loc7 = new Vector3(-180.032f, -1288.981f, 31.296f), // Mechalnc Garage
        loc8 = new Vector3(-453.199f, -1722.513f, 18.595f), // Ballas Mercenary place
        loc9 = new Vector3(1627.233f, -1886.495f, 104.941f), // Yellow Jack
        loc10 = new Vector3(997.173f, -1239.398f, 25.336f), // South Centeral
        loc11 = new Vector3(-1789.180f, 2672.254f, 3.291f); // Korleone House

      dealloc = new Vector3[] {
        loc1, loc2, loc3, loc4, loc5, loc6,
        loc7, loc8, loc9, loc10, loc11
      };

      float[] heading = { // dealer vehicles heading
        330.037f, 24.534f, 164.988f, 120.167f, 160.419f, 299.963f,
        302.625f, 232.696f, 310.247f, 192.532f, 184.388f
      };

      // vehicles the dealers are driving
      string[] dealer_vehs = {
        "gburrito", "manana", "cavalcade", "rancherxl", "mesa3", "peyote",
        "tornado", "glendale", "rebel", "serrano", "crusader"
      };

      // dealers model including decoys
      string[] dealers = {
        "ig_terry", "g_m_y_lost_03",  "a_m_m_og_boss_01", "csb_ballasog",
        "csb_chin_goon", "csb_hao", "g_m_y_azteca_01", "g_m_y_azteca_01",
        "s_m_m_chemsec_01", "csb_mweather", "g_m_y_mexgoon_03", "g_m_y_mexgoon_02",
        "g_m_y_famca_01", "g_m_y_famdnf_01", "g_m_m_armlieut_01", "g_m_m_armboss_01",
        "g_m_y_salvaboss_01", "g_m_y_salvagoon_03", "g_m_y_korean_01", "g_m_y_korean_02",
        "s_m_y_marine_01", "s_m_y_marine_03"
      };

      // Colours are raw numbers cast to VehicleColor and picked by CaseDealer, so case 4 and case
      // 10 share the value 154.
      VehicleColor[] color = { (VehicleColor)12, (VehicleColor)145, (VehicleColor)0, (VehicleColor)157, (VehicleColor)154,
        (VehicleColor)89, (VehicleColor)53, (VehicleColor)96, (VehicleColor)131, (VehicleColor)14, (VehicleColor)154
      };

      // Clears a 25-unit radius around the meeting point before anything spawns, so earlier
      // vehicles or peds there don't overlap the new vehicle.
      Function.Call(Hash.CLEAR_AREA, dealloc[CaseLocation].X, dealloc[CaseLocation].Y, dealloc[CaseLocation].Z, 25f, 1, 1, 1, 1);

      // Model and colour use CaseDealer, while position and heading use CaseLocation. The two are
      // equal here, so each gang gets its own spot.
      Veh0 = World.CreateVehicle(dealer_vehs[CaseDealer], dealloc[CaseLocation], heading[CaseLocation]);
      // A vehicle needs a mod kit before SetMod can apply modifications, so this call must stay
      // ahead of the armour mod.
      Function.Call(Hash.SET_VEHICLE_MOD_KIT, Veh0.Handle, 0);

      Veh0.SetMod(VehicleMod.Armor, 5, true);
      Veh0.PlaceOnGround();
      Veh0.PrimaryColor = color[CaseDealer];
      // Offsets are in the vehicle's own frame, with positive Y forward. dealLoc therefore lies
      // 3.2 units behind the vehicle's centre and 0.2 below it.
      Vector3 dlp = new Vector3(0f, -3.2f, -0.2f);
      dealLoc = Veh0.GetOffsetInWorldCoords(dlp);
      // The dealer stands 1.2 units to the vehicle's left and 2 behind it. The blip goes on this
      // point, not on the ped, so it stays put if the dealer moves.
      Vector3 dealer = new Vector3(-1.2f, -2f, 0f);
      Vector3 dl = Veh0.GetOffsetInWorldCoords(dealer);
      // Each case owns two consecutive dealer models and the upper bound is exclusive, so case 3
      // picks index 6 or 7. The dealers array must therefore hold exactly 22 names in gang_names order.
      // The heading is not normalised, so 24.534 becomes -155.466.
      Dealer = World.CreatePed(dealers[random.Next(CaseDealer * 2, CaseDealer * 2 + 2)], dl, heading[CaseLocation] - 180);
      Dealer.Armor = 100;
      Dealer.Money = 50000;
      Dealer.Health = 3000;
      // Looks at playerPed, the character captured in the constructor.
      Dealer.Task.LookAt(playerPed);
      Dealer.AlwaysKeepTask = true;
      Dealer.Weapons.Give(WeaponHash.AssaultShotgun, 200, false, true);
      dealblip = World.CreateBlip(dl);
      dealblip.Sprite = (BlipSprite)313;
      dealblip.Color = (BlipColor)3;
      // Each case puts its dealer into a group added under this same name, whatever the gang. The
      // neutral relation is set in both directions, so neither side starts out hostile.
      Tgroup = World.AddRelationshipGroup("The Lost MC");
      World.SetRelationshipBetweenGroups(Relationship.Neutral, playerRgroup, Tgroup);
      World.SetRelationshipBetweenGroups(Relationship.Neutral, Tgroup, playerRgroup);
      Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Dealer.Handle, Tgroup);

      // Pauses this script for 1500 ms inside the contact callback, so the announcement and the
      // deal flag come only after the wait.
      Script.Wait(1500);
      UI.Notify("Deal Arranged");
      UI.ShowSubtitle("Meet the ~b~Dealer.", 10000);
      // Stops the clipboard scenario animation on the player, if one is playing, once the call is
      // over.
      playerPed.Task.ClearAnimation("WORLD_HUMAN_CLIPBOARD", "WORLD_HUMAN_CLIPBOARD");
      // Set after everything above has spawned, so if a step throws, the dealer contact can still
      // start a new deal. spooked, dealtimed and reintimes start fresh for each deal.
      deal = true;
      spooked = false; dealtimed = false;
      reintimes = 0;
    }
}
