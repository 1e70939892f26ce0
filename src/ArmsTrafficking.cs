/*
 * Runs the gang-war part of a GTA V script. It draws a status panel, builds a deploy menu for
 * buying allied soldiers, spawns the final bosses and spawns soldiers of each class. Each spawner
 * follows one pattern. It picks a position: enemies get one of the four enemyspawns entries for
 * the current war location, re-rolled until it is at least 7 units from the player, and allies get
 * warzones[casewarloc]. It then creates a ped from model_names at Case*3 plus a class offset, sets
 * its stats and weapon, and files it into the enemy or friendly list under the matching
 * relationship group. Menu buttons and FinalBoss drive these spawners and the shared money,
 * Lastorder and deploy flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using iFruitAddon2;
using NativeUI;

public partial class ArmsTrafficking : Script
{
    Blip warblip;
    Ped boss;
    Ped boss2;
    /// <summary>
    /// Relationship-group hash given to every enemy ped through SET_PED_RELATIONSHIP_GROUP_HASH,
    /// both in the spawners and in FinalBoss.
    /// </summary>
    int Enemygroup;
    int wartime;
    UIContainer gContainer;
    GTA.Menu soldiermenu;
    /// <summary>
    /// Holds one point per war location, indexed by casewarloc. It is the single spawn point shared
    /// by all allied soldiers.
    /// </summary>
    Vector3[] warzones;
    /// <summary>
    /// Holds four spawn points per war location: location n uses indices n*4 to n*4+3, which is the
    /// range every enemy spawn draws from.
    /// </summary>
    Vector3[] enemyspawns;
    float dealDist;
    Vector3 playerLoc;
    Vector3 dealLoc;
    Vector3 SpawnLoc2;
    Blip dealblip;
    int dealtime;
    bool IsBust;
    UIContainer bsCtner;
    int acttime;
    bool hasarmor;
    // Player clothing data
    int upperdrawable;
    int uppertexture;
    int lowerdrawable;
    int lowertexture;
    int hands;
    int accessory;
    int accessory2;
    int shoes;
    int helmet;
    int headdrawable;
    int headtexture;
    int hairdrawable;
    int hairtexture;
    int bearddrawable;
    int beardtexture;
    Model pedtemp;
    Ped Goon1;
    Ped Goon2;
    Ped Goon3;
    Ped Goon4;
    Ped Goon5;
    Ped Goon6;
    Vehicle Bike1;
    Vehicle Bike2;
    Vehicle Van2;
    int waves;
    Vehicle GdRide0;
    bool isbltprf;
    Vehicle car;
    Ped driver;
    int ignoregrp;
    Keys navup;
    Keys navdown;
    Keys navright;
    Keys navleft;
    Keys select;
    Keys navback;
    // === Main Menu ===
    UIMenu mainmenu;
    UIMenuItem buttonWeapons;
    UIMenuItem vehbutton;
    UIMenuListItem InvestListItem;
    UIMenuListItem GangListItem;
    UIMenuListItem WarzoneListItem;
    UIMenuListItem SellChoice;
    UIMenuListItem AmmoAmountChoice;
    WeaponHash currentWpHash;
    Weapon currentWp;

    ScriptSettings config;
    bool keypressmethod;
    Keys arrange_key;
    Keys cancel_key;
    Keys enable_BS;
    Keys gangwar_start;
    Keys gangwar_menu;
    iFruitContactCollection contactList;
    int bstime;
    bool enable_bullshark_sceenfx;
    int bsposx;
    int bhealth;
    int baccuracy;
    /// <summary>
    /// Scale factor for sniper accuracy. A sniper gets Math.Round(47 * eaccuracy), so 0.5 gives
    /// 23.5, which rounds to even as 24.
    /// </summary>
    float eaccuracy;
    Player player;
    Ped playerPed;
    Ped Dealer;
    Vehicle Veh0;
    int CaseDealer;
    int CaseLocation;
    int Tgroup;
    /// <summary>
    /// Relationship-group hash for allied peds, set in the friendly branch of each spawner.
    /// </summary>
    int playerRgroup;
    /// <summary>
    /// Name shown on the left of the panel header, opposite enemytitle.
    /// </summary>
    string dtitle;
    /// <summary>
    /// Builds the panel only while isContainercomplete is false, then sets the flag. The counts,
    /// money and profit are turned into text at build time, so the panel keeps showing those values
    /// until something clears the flag and the panel is built again.
    /// </summary>
    void preparecontainer()
    {
        if (isContainercomplete == false)
        {
            // Potential profit is own money plus enemy money minus the investment; for example
            // 1000 + 500 - 300 gives 1200.
            int netincome = money + enemymoney - investment;
            Color CtnColor = Color.FromArgb(175, 105, 105, 105);
            gContainer = new UIContainer(new Point(400, 5), new System.Drawing.Size(new Point(400, 190)), CtnColor);
            gContainer.Items.Add(new UIText(dtitle, new Point(100, 24), 0.4f, Color.DeepSkyBlue, GTA.Font.Pricedown, true));
            gContainer.Items.Add(new UIText("v.s.", new Point(200, 24), 0.4f, Color.LightGray, GTA.Font.Pricedown, true));
            gContainer.Items.Add(new UIText(enemytitle, new Point(300, 24), 0.4f, Color.Firebrick, GTA.Font.Pricedown, true));
            // Labels sit at x=20 and their values at x=200, with rows 24 pixels apart, so each
            // value lines up with its label's row.
            gContainer.Items.Add(new UIText("Allies in action:", new Point(20, 48), 0.4f, Color.LightGray, GTA.Font.Pricedown, false));
            gContainer.Items.Add(new UIText("Enemies in action:", new Point(20, 72), 0.4f, Color.LightGray, GTA.Font.Pricedown, false));
            gContainer.Items.Add(new UIText("Total Enemies killed:", new Point(20, 96), 0.4f, Color.LightGray, GTA.Font.Pricedown, false));
            gContainer.Items.Add(new UIText("Money:", new Point(20, 120), 0.4f, Color.LightGray, GTA.Font.Pricedown, false));
            gContainer.Items.Add(new UIText("Potential Profit:", new Point(20, 144), 0.4f, Color.LightGray, GTA.Font.Pricedown, false));

            gContainer.Items.Add(new UIText(netincome.ToString(), new Point(200, 144), 0.4f, Color.LightGray, GTA.Font.Pricedown, false));
            gContainer.Items.Add(new UIText("Gang War", new Point(200, 2), 0.4f, Color.LightGray, GTA.Font.Pricedown, true));
            gContainer.Items.Add(new UIText(friendly.Count.ToString(), new Point(200, 48), 0.4f, Color.White, GTA.Font.Pricedown, true));
            gContainer.Items.Add(new UIText(enemy.Count.ToString(), new Point(200, 72), 0.4f, Color.White, GTA.Font.Pricedown, true));
            gContainer.Items.Add(new UIText(money.ToString(), new Point(200, 120), 0.4f, Color.White, GTA.Font.Pricedown, true));
            gContainer.Items.Add(new UIText(totalenemykilled.ToString(), new Point(200, 96), 0.4f, Color.White, GTA.Font.Pricedown, true));
            gContainer.Items.Add(new UIText("Press " + gangwar_menu.ToString() + " to open menu", new Point(200, 168), 0.4f, Color.LightGray, GTA.Font.Pricedown, true));
            isContainercomplete = true;
        }
    }

    /// <summary>
    /// Builds the DEPLOY menu, adds it to View and marks it open with isdeployopen. Every purchase
    /// button deploys one ally at the allied spawn point and records Game.GameTime in Lastorder.
    /// </summary>
    void SoldierMenu()
    {
        isdeployopen = true;
        List<IMenuItem> items = new List<IMenuItem>();
        MenuToggle toggle = new MenuToggle("Auto Deploy", "deploys a random soldier \nevery 6 seconds", autodeploy);
        // Keeps autodeploy in step with the toggle, so anything reading the flag sees the player's
        // choice at once.
        toggle.Changed += (sender, args) => { autodeploy = toggle.Checked; };
        items.Add(toggle);
        MenuButton button = new MenuButton("Drunken Punk 50", "health 100 accuracy 5 \ndamage 15 firerate semi");
        button.Activated += (sender, args) =>
        {
            // Only canfriendlydeploy is checked here. The price is subtracted without looking at
            // the balance, so money can drop below zero.
            if (canfriendlydeploy == true)
            {
                SpawnDrkPunk(1, Friend);
                money = money - 50;
                Lastorder = Game.GameTime;
                UI.Notify("~b~punk ~w~deployed");
            }
            else UI.Notify("not available");
        };
        items.Add(button);
        button = new MenuButton("Assault 700", "health 490 accuracy 31 \ndamage 35 firerate burst");
        button.Activated += (sender, args) =>
        {
            if (canfriendlydeploy == true)
            {
                SpawnAssault(1, Friend);
                money = money - 700;
                Lastorder = Game.GameTime;
                UI.Notify("~b~assault ~w~deployed");
            }
            else UI.Notify("not available");
        };
        items.Add(button);
        button = new MenuButton("Tactical 420", "health 370 accuracy 15  \ndamage 15 firerate 90");
        button.Activated += (sender, args) =>
        {
            if (canfriendlydeploy == true)
            {
                SpawnTactical(1, Friend);
                money = money - 420;
                Lastorder = Game.GameTime;
                UI.Notify("~b~tactical ~w~deployed");
            }
            else UI.Notify("not available");
        };
        items.Add(button);
        button = new MenuButton("Gunner 650", "health 600 accuracy 10  \ndamage 60 firerate 65");
        button.Activated += (sender, args) =>
        {
            if (canfriendlydeploy == true)
            {
                SpawnSupport(1, Friend);
                money = money - 650;
                Lastorder = Game.GameTime;
                UI.Notify("~b~noob ~w~deployed");
            }
            else UI.Notify("not available");
        };
        items.Add(button);
        button = new MenuButton("Sniper 800", "health 300 accuracy 45 \ndamage 80 firerate single");
        button.Activated += (sender, args) =>
        {
            if (canfriendlydeploy == true)
            {
                SpawnSniper(1, Friend);
                money = money - 800;
                Lastorder = Game.GameTime;
                UI.Notify("~b~sniper ~w~deployed");
            }
            else UI.Notify("not available");
        };
        items.Add(button);
        button = new MenuButton("Heavy 1500", "health 600 accuracy 15 \ndamage 100 firerate 100/sing.");
        button.Activated += (sender, args) =>
        {
            if (canfriendlydeploy == true)
            {
                SpawnHeavy(1, Friend);
                money = money - 1500;
                Lastorder = Game.GameTime;
                UI.Notify("~b~heavy ~w~deployed");
            }
            else UI.Notify("not available");
        };
        items.Add(button);
        button = new MenuButton("Super Soldier 8000", "health 999 accuracy 95 \ndamage 65~100 firerate 60~90");
        button.Activated += (sender, args) =>
        {
            // This is the only button that also requires money of at least 8000 before it spawns
            // and charges.
            if (canfriendlydeploy == true && money >= 8000)
            {
                SpawnGod(1, Friend);
                money -= 8000;
                Lastorder = Game.GameTime;
                UI.Notify("~b~super ~w~deployed");
            }
            else UI.Notify("not available");
        };
        items.Add(button);
        // Rolls a class at random from the 151 values 0 to 150. Assault gets 0 to 30 (31 values),
        // and tactical, gunner, sniper and heavy get 30 values each. The amounts charged here
        // differ from some of the fixed buttons: assault costs 540 here against 700, gunner 490
        // against 650 and sniper 700 against 800.
        button = new MenuButton("Random -", "health - accuracy - \ndamage - firerate -");
        button.Activated += (sender, args) =>
        {
            if (canfriendlydeploy == true)
            {
                Random rand = new Random();
                int f = rand.Next(0, 151);
                if (f < 31)
                {
                    SpawnAssault(1, Friend);
                    money = money - 540;
                    UI.Notify("~b~assault ~w~deployed");
                }
                else if (f > 30 && f < 61)
                {
                    SpawnTactical(1, Friend);
                    money = money - 420;
                    UI.Notify("~b~tactical ~w~deployed");
                }
                else if (f > 60 && f < 91)
                {
                    SpawnSupport(1, Friend);
                    money = money - 490;
                    UI.Notify("~b~gunner ~w~deployed");
                }
                else if (f > 90 && f < 121)
                {
                    SpawnSniper(1, Friend);
                    money = money - 700;
                    UI.Notify("~b~sniper ~w~deployed");
                }
                else
                {
                    SpawnHeavy(1, Friend);
                    money = money - 1500;
                    UI.Notify("heavy deployed");
                }
                // Set once after whichever branch ran, so any roll stamps the order time.
                Lastorder = Game.GameTime;
            }
            else UI.Notify("not available");
        };
        items.Add(button);
        button = new MenuButton("Close Menu");
        // Clears isdeployopen only from this button, after closing both kinds of menu.
        button.Activated += (sender, args) => { CloseMenus(); isdeployopen = false; };
        items.Add(button);
        button = new MenuButton("Quit the gangwar");
        // Ends the war as a loss. If a war is running, it releases every existing ally and enemy
        // before resetting the war flags and calling end().
        button.Activated += (sender, args) =>
        {
            View.CloseAllMenus();
            UI.ShowSubtitle("You LOST!", 5000);
            if (warstart == true)
            {
                for (int index = 0; index < friendly.Count; index++)
                {
                    if (friendly[index].Exists())
                    {
                        // A removed ped's task is cleared and the ped is marked no longer needed.
                        // This hands it back to the game, and its blip is dropped.
                        friendly[index].Task.ClearAll();
                        friendly[index].MarkAsNoLongerNeeded();
                        friendly[index].CurrentBlip.Remove();
                        friendly.RemoveAt(index);
                        // Steps back after RemoveAt so that the element which slid into this slot
                        // is examined next. Peds that no longer exist are skipped and stay in the
                        // list.
                        index--;
                    }
                }
                for (int index = 0; index < enemy.Count; index++)
                {
                    if (enemy[index].Exists())
                    {
                        enemy[index].Task.ClearAll();
                        enemy[index].MarkAsNoLongerNeeded();
                        enemy[index].CurrentBlip.Remove();
                        enemy.RemoveAt(index);
                        index--;
                    }
                }
            }
            warstart = false;
            warstop = false;
            end();
        };
        items.Add(button);
        // Places the menu near the left edge, 205 pixels wide, with a translucent black header,
        // footer and unselected rows, and a light gray highlight for the selected row.
        soldiermenu = new GTA.Menu("DEPLOY", items.ToArray());
        soldiermenu.Position = new Point(2, 200);
        Color blackTr = Color.FromArgb(150, 0, 0, 0);
        soldiermenu.HeaderColor = blackTr;
        soldiermenu.HeaderTextColor = Color.White;
        soldiermenu.HeaderHeight = 30;
        soldiermenu.HeaderTextScale = 0.45f;
        soldiermenu.SelectedItemColor = Color.LightGray;
        soldiermenu.SelectedTextColor = Color.Black;
        soldiermenu.UnselectedItemColor = blackTr;
        soldiermenu.UnselectedTextColor = Color.White;
        soldiermenu.Width = 205;
        soldiermenu.ItemFont = GTA.Font.ChaletComprimeCologne;
        soldiermenu.FooterColor = blackTr;
        soldiermenu.FooterTextColor = Color.White;
        View.AddMenu(soldiermenu);
    }
    /// <summary>
    /// Starts the final stage. It stops both sides from deploying, closes menus and spawns two
    /// heavily armed bosses. Because they go into the enemy list, they count toward enemies in
    /// action. It then sets warstop.
    /// </summary>
    void FinalBoss()
    {
        canenemydeploy = false;
        canfriendlydeploy = false;
        View.CloseAllMenus();
        Random rando7 = new Random();
        // Uses the same spawn rule as enemy soldiers: one of the four points of this war location,
        // re-rolled while it is closer than 7 units to the player.
        Vector3 finalLoc = enemyspawns[rando7.Next(casewarloc * 4, casewarloc * 4 + 4)];
        while (World.GetDistance(playerPed.Position, finalLoc) < 7.0f) finalLoc = enemyspawns[rando7.Next(casewarloc * 4, casewarloc * 4 + 4)];

        // Foe selects the enemy faction's block of three models. The two bosses use its second and
        // third models and spawn at the same point.
        boss = World.CreatePed(model_names[Foe * 3 + 1], finalLoc);
        boss2 = World.CreatePed(model_names[Foe * 3 + 2], finalLoc);
        // Health 9999 and no ragdoll make the bosses far tougher than regular soldiers, whose
        // health runs from 20 to 500.
        boss.Health = 9999;
        boss.CanRagdoll = false;
        boss.Weapons.Give(WeaponHash.SpecialCarbine, 2000, true, true);
        boss.Weapons.Give(WeaponHash.APPistol, 2000, false, true);
        boss2.Health = 9999;
        boss2.CanRagdoll = false;
        boss2.Weapons.Give(WeaponHash.AdvancedRifle, 2000, true, true);
        boss2.Weapons.Give(WeaponHash.APPistol, 2000, false, true);
        boss.FiringPattern = FiringPattern.FullAuto;
        boss.Accuracy = 85;
        boss2.FiringPattern = FiringPattern.FullAuto;
        boss2.Accuracy = 85;
        boss.AddBlip();
        boss2.AddBlip();

        enemy.Add(boss);
        enemy.Add(boss2);
        // The group is assigned after the bosses are added to the list, and it is what makes them
        // hostile to the player's side.
        Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, boss, Enemygroup);
        Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, boss2, Enemygroup);
        UI.ShowSubtitle("final point reached, finish the war!", 10000);
        warstop = true;
    }
    /// <summary>
    /// Spawns one assault soldier. A relationship of 0 makes it an enemy, and any other value makes
    /// it an ally. Case picks the faction's three-model block, and this class uses the block's
    /// second model.
    /// </summary>
    void SpawnAssault(int relationship, int Case)
    {
        Random rando1 = new Random();
        WeaponHash[] westor = new WeaponHash[] { WeaponHash.AdvancedRifle, WeaponHash.AssaultRifle, WeaponHash.BullpupRifle, WeaponHash.CarbineRifle, WeaponHash.SpecialCarbine, WeaponHash.Gusenberg, WeaponHash.AssaultShotgun };
        Vector3 finalLoc;
        if (relationship == 0)
        {
            // Draws from casewarloc*4 to casewarloc*4+3, because Random.Next's upper bound is
            // exclusive. The while loop repeats the draw until the point is 7 or more units from
            // the player.
            finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
            while (World.GetDistance(playerPed.Position, finalLoc) < 7.0f) finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
        }
        else finalLoc = warzones[casewarloc];
        Ped ph = World.CreatePed(model_names[Case * 3 + 1], finalLoc);
        ph.Health = 390;
        ph.Armor = 60;
        ph.Accuracy = 31;
        ph.FiringPattern = FiringPattern.BurstFireRifle;
        ph.AddBlip();
        // Next(0, 7) covers all seven weapons in westor. The ped gets 2000 rounds and the weapon
        // is equipped.
        ph.Weapons.Give(westor[rando1.Next(0, 7)], 2000, true, true);
        if (relationship == 0)
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, Enemygroup);
            // Fights any hated target within a radius of 2000. AlwaysKeepTask keeps the ped from
            // dropping the task on its own.
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            enemy.Add(ph);
        }
        else
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, playerRgroup);
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            friendly.Add(ph);
            // Enemies keep the default blip color, and allies are recolored blue so the two sides
            // can be told apart on the map.
            ph.CurrentBlip.Color = BlipColor.Blue;
        }
    }
    /// <summary>
    /// Spawns a tactical soldier with an SMG or pistol. It uses the first model of the faction
    /// block (Case*3) and fires full-auto at low accuracy.
    /// </summary>
    void SpawnTactical(int relationship, int Case)
    {
        Random rando1 = new Random();
        WeaponHash[] westor = new WeaponHash[] { WeaponHash.APPistol, WeaponHash.MicroSMG, WeaponHash.SMG, WeaponHash.AssaultSMG, WeaponHash.CombatPistol, WeaponHash.VintagePistol };
        Vector3 finalLoc;
        if (relationship == 0)
        {
            finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
            while (World.GetDistance(playerPed.Position, finalLoc) < 7.0f) finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
        }
        else finalLoc = warzones[casewarloc];
        Ped ph = World.CreatePed(model_names[Case * 3], finalLoc);
        ph.Health = 270;
        ph.Armor = 80;
        ph.Accuracy = 15;
        ph.FiringPattern = FiringPattern.FullAuto;
        // Next(0, 6) matches the six entries of westor.
        ph.Weapons.Give(westor[rando1.Next(0, 6)], 2000, true, true);
        ph.AddBlip();

        if (relationship == 0)
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, Enemygroup);
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            enemy.Add(ph);
        }
        else
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, playerRgroup);
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            friendly.Add(ph);
            ph.CurrentBlip.Color = BlipColor.Blue;
        }
    }
    /// <summary>
    /// Spawns a gunner with a shotgun or machine gun and 5000 rounds. It shares the second model of
    /// the faction block with the assault class.
    /// </summary>
    void SpawnSupport(int relationship, int Case)
    {
        Random rando1 = new Random();
        WeaponHash[] westor = new WeaponHash[] { WeaponHash.PumpShotgun, WeaponHash.MG, WeaponHash.CombatMG, WeaponHash.Gusenberg, WeaponHash.SawnOffShotgun };
        Vector3 finalLoc;
        if (relationship == 0)
        {
            finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
            while (World.GetDistance(playerPed.Position, finalLoc) < 7.0f) finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
        }
        else finalLoc = warzones[casewarloc];
        Ped ph = World.CreatePed(model_names[Case * 3 + 1], finalLoc);
        ph.Health = 500;
        ph.Armor = 100;
        ph.Accuracy = 10;
        ph.FiringPattern = FiringPattern.FullAuto;
        // Next(0, 5) matches the five entries of westor.
        ph.Weapons.Give(westor[rando1.Next(0, 5)], 5000, true, true);
        ph.AddBlip();

        if (relationship == 0)
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, Enemygroup);
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            enemy.Add(ph);
        }
        else
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, playerRgroup);
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            friendly.Add(ph);
            ph.CurrentBlip.Color = BlipColor.Blue;
        }
    }
    /// <summary>
    /// Spawns a sniper using the third model of the faction block. Its accuracy is the only stat
    /// scaled by eaccuracy, so it changes with that setting while every other class uses fixed
    /// values.
    /// </summary>
    void SpawnSniper(int relationship, int Case)
    {
        Random rando1 = new Random();
        WeaponHash[] westor = new WeaponHash[] { WeaponHash.HeavySniper, WeaponHash.SniperRifle, WeaponHash.MarksmanRifle, WeaponHash.Musket, WeaponHash.Pistol50 };
        Vector3 finalLoc;
        if (relationship == 0)
        {
            finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
            while (World.GetDistance(playerPed.Position, finalLoc) < 7.0f) finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
        }
        else finalLoc = warzones[casewarloc];
        Ped ph = World.CreatePed(model_names[Case * 3 + 2], finalLoc);
        // Health is only 20, but armor is 200, so most of its durability comes from armor.
        ph.Health = 20;
        ph.Armor = 200;
        ph.Accuracy = (int)Math.Round(47 * eaccuracy);
        ph.FiringPattern = FiringPattern.SingleShot;
        ph.Weapons.Give(westor[rando1.Next(0, 5)], 1000, true, true);
        ph.AddBlip();

        if (relationship == 0)
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, Enemygroup);
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            enemy.Add(ph);
        }
        else
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, playerRgroup);
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            friendly.Add(ph);
            ph.CurrentBlip.Color = BlipColor.Blue;
        }
    }
    /// <summary>
    /// Spawns a heavy soldier using the third model of the faction block. Its accuracy and firing
    /// pattern depend on which of the three weapons it draws.
    /// </summary>
    void SpawnHeavy(int relationship, int Case)
    {
        Random rando1 = new Random();
        WeaponHash[] westor = new WeaponHash[] { WeaponHash.Minigun, WeaponHash.RPG, WeaponHash.GrenadeLauncher };
        Vector3 finalLoc;
        if (relationship == 0)
        {
            finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
            while (World.GetDistance(playerPed.Position, finalLoc) < 7.0f) finalLoc = enemyspawns[rando1.Next(casewarloc * 4, casewarloc * 4 + 4)];
        }
        else finalLoc = warzones[casewarloc];
        
        Ped ph = World.CreatePed(model_names[Case * 3 + 2], finalLoc);
        ph.Health = 500;
        ph.Armor = 100;
        // This value is a placeholder: each branch below always overwrites it. The minigun gets 7
        // with micro bursts, the RPG gets 22 with single shots, and the grenade launcher gets 5
        // with single shots.
        ph.Accuracy = 15;
        // The index is kept rather than used inline so the branches below can match the stats to
        // the weapon chosen.
        int weaponIndex = rando1.Next(0, 3);
        ph.Weapons.Give(westor[weaponIndex], 5000, true, true);
        if (weaponIndex == 0)
        {
            ph.FiringPattern = FiringPattern.BurstFireMicro;
            ph.Accuracy = 7;
        }
        else if (weaponIndex == 1)
        {
            ph.FiringPattern = FiringPattern.SingleShot;
            ph.Accuracy = 22;
        }
        else
        {
            ph.FiringPattern = FiringPattern.SingleShot;
            ph.Accuracy = 5;
        }
        ph.AddBlip();

        if (relationship == 0)
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, Enemygroup);
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            enemy.Add(ph);
        }
        else
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, ph, playerRgroup);
            ph.Task.FightAgainstHatedTargets(2000);
            ph.AlwaysKeepTask = true;
            friendly.Add(ph);
            ph.CurrentBlip.Color = BlipColor.Blue;
        }
    }
    /// <summary>
    /// Closes the NativeUI menus in _pool as well as the GTA.Menu menus in View, since the script
    /// uses both menu systems.
    /// </summary>
    void CloseMenus()
    {
        _pool.CloseAllMenus();
        View.CloseAllMenus();
    }
}
