/*
 * Builds the dealer's NativeUI menu tree: a root menu with a credit-card checkbox and entries that
 * open a miscellaneous shop, a vehicle shop, a firearms menu and a gang-war setup menu. Shop
 * actions are lambdas that check funds with CanAfford, charge with Pay, and then either spawn an
 * ambient pickup at dealLoc or set the class's purchase flags. preparemenus must run first: it
 * creates _pool and mainmenu and assigns vehbutton before calling vehmenu, which registers its
 * submenu in that pool and binds it to that button. Once every menu is registered, each menu in
 * the pool gets its navigation keys replaced by the configured keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using NativeUI;

public partial class ArmsTrafficking : Script
{
    /// <summary>
    /// Builds the whole menu tree in a fixed order: the pool and root first, then each submenu,
    /// then the root's items, and finally the key setup for every menu in the pool.
    /// </summary>
    private void preparemenus()
    {
        // A new pool is created on each call, so every menu built below, including the vehicle
        // submenu from vehmenu, is registered with this instance.
        _pool = new MenuPool();
        mainmenu = new UIMenu(dtitle, "~b~Categories");
        // Root-level events go to the class's handler methods; the items below react through their
        // own Activated or CheckboxEvent lambdas.
        mainmenu.OnItemSelect += OnItemSelect;
        mainmenu.OnListChange += OnListChange;
        mainmenu.OnCheckboxChange += OnCheckboxChange;
        mainmenu.OnIndexChange += OnItemChange;
        var items = new List<UIMenuItem>();
        // The checkbox starts at the current IsCreditCard value, so its ticked state and the field
        // begin equal.
        var button = new UIMenuCheckboxItem("Pay With Credit Card", IsCreditCard, "Enables no-pay mode.");
        button.CheckboxEvent += (sender, check) =>
        {
            // Flips the field instead of copying check. Because the box was built from
            // IsCreditCard, each toggle keeps the two in step; the notification uses the new check
            // value.
            IsCreditCard = !IsCreditCard;
            if (check) UI.Notify("credit card enabled");
            else UI.Notify("credit card disabled");
        };
        items.Add(button);
        var miscButton = new UIMenuItem("Miscellaneous", "Numerous gadgets which greatly enhances your life.");
        var subMenu = new UIMenu("Miscellaneous", "~b~miscellaneous");
        var menuItems = new List<UIMenuItem>();
        var item = new UIMenuItem("Health Pack  $30", "Gives you 100% health.");
        item.Activated += (sender, args) =>
        {
            // Spawns a health pickup at the deal location, using the hash of the pickup name as
            // its type, and then charges 30.
            Function.Call(Hash.CREATE_AMBIENT_PICKUP,
                Function.Call<int>(Hash.GET_HASH_KEY, "PICKUP_HEALTH_STANDARD"),
                dealLoc.X, dealLoc.Y, dealLoc.Z,
                0, 3000, 1, 0,1);
            Pay(30);
        };
        menuItems.Add(item);
        item = new UIMenuItem("Body Armor  $100", "External protection.");
        item.Activated += (sender, args) =>
        {
            // Spawns an armour pickup at the deal location in the same way as the health pack and
            // charges 100.
            Function.Call(Hash.CREATE_AMBIENT_PICKUP,
                Function.Call<int>(Hash.GET_HASH_KEY, "PICKUP_ARMOUR_STANDARD"),
                dealLoc.X, dealLoc.Y, dealLoc.Z,
                0, 3000, 1, 0,1);
            Pay(100);
        };
        menuItems.Add(item);
        item = new UIMenuItem("Enhanced Heavy Suit  $7200",
            "Full-body heavy armored suit designed to deal with massive damage with ease.");
        item.Activated += (sender, args) =>
        {
            // Funds are checked before the hasarmor flag, so money is taken only on the path where
            // Armour() runs.
            if (CanAfford(7200))
            {
                if (!hasarmor)
                {
                    Armour();
                    Pay(7200);
                }
                else
                    UI.Notify("You are already wearing!");
            }
            else
                UI.Notify("you can't afford it");
        };
        menuItems.Add(item);
        // The lambda captures this local, so the 5000 charge applies once per menu build. Worked
        // case: the first tick pays and sets ammo to 19999, an untick sets it to 10 with no
        // refund, and a later tick skips payment.
        var paid = false;
        var checkitem = new UIMenuCheckboxItem("Enhanced Ammunition $5000", false,
            "Heavy rounds upgrade dealing 3x damage for all weapons.");
        checkitem.CheckboxEvent += (sender, check) =>
        {
            if (!paid)
            {
                if (CanAfford(5000))
                {
                    Pay(5000);
                    paid = true;
                }
                else
                {
                    UI.Notify("you can't afford it");
                    // Unticks the box when the purchase fails, so it does not stay checked without
                    // payment, and leaves the weapon's ammo as it was.
                    sender.Checked = false;
                    return;
                }
            }
            // EnhAmmo follows the box's state, and only the weapon currently held gets its ammo
            // count changed.
            EnhAmmo = sender.Checked;
            Game.Player.Character.Weapons.Current.Ammo =
                check ? 19999 : 10;
        };
        menuItems.Add(checkitem);
        item = new UIMenuItem("BullShark Testosterone $7500",
            "Super-soldier generator. Enhance durability, speed, stamina and strength for a short period.");
        item.Activated += (sender, args) =>
        {
            // HaveBS allows only one held dose at a time: a second purchase is refused until
            // something else clears the flag.
            if (CanAfford(7500))
            {
                if (!HaveBS)
                {
                    Pay(7500);
                    HaveBS = true;
                    // The indicator is a red 10x110 bar at x = bsposx, y = 585, with a black "BS"
                    // label inside it. It is built here and kept in bsCtner.
                    bsCtner = new UIContainer(
                        new Point(bsposx, 585), new Size(10, 110),
                        Color.Red);
                    bsCtner.Items.Add(new UIText("BS",
                        new Point(5, 50), 0.4f,
                        Color.Black, GTA.Font.ChaletComprimeCologne, true));
                    // The notification names enable_BS as the key that activates the purchased
                    // dose.
                    UI.Notify("~b~bullshark testosterone ~w~purchased. \npress " + enable_BS + " to activate.");
                }
                else UI.Notify("You already have one!");
            }
            else UI.Notify("you can't afford it");
        };
        menuItems.Add(item);
        item = new UIMenuItem("Personal Protection  $5600",
            "Three dedicated bodyguards who will protect and fight with you until death.");
        item.Activated += (sender, args) =>
        {
            // Bodyguards can be bought only when available and delivered are both true. The
            // non-short-circuit | gives the same result as || here.
            if (!available | !delivered)
            {
                UI.Notify("please wait for ~b~your order ~w~to arrive !");
                return;
            }
            if (CanAfford(5600))
            {
                // The limit is checked against the current size of Guards before payment, so when
                // the check fails, no money is taken and protection() is not called.
                if (Guards.Count < 6)
                {
                    Pay(5600);
                    UI.Notify("~b~Guards ~w~on their way.");
                    protection();
                }
                else UI.Notify("maximum 6 guards.");
            }
            else
                UI.Notify("you can't afford it");
        };
        menuItems.Add(item);
        item = new UIMenuItem("Petrol Can  $80", "Popular among gangs.");
        item.Activated += (sender, args) =>
        {
            // Spawns a petrol-can weapon pickup at the deal location and charges 80.
            Function.Call(Hash.CREATE_AMBIENT_PICKUP,
                Function.Call<int>(Hash.GET_HASH_KEY, "PICKUP_WEAPON_PETROLCAN"),
                dealLoc.X, dealLoc.Y, dealLoc.Z,
                0, 3000, 1, 0,1);
            Pay(80);
        };
        menuItems.Add(item);
        // Items go into the submenu in the order built above. RefreshIndex resets its selection,
        // the pool registration lets it be processed and drawn, and the binding opens it from
        // miscButton.
        foreach (var b in menuItems)
        {
            subMenu.AddItem(b);
        }
        subMenu.RefreshIndex();
        _pool.Add(subMenu);
        mainmenu.BindMenuToItem(subMenu, miscButton);
        items.Add(miscButton);

        // vehbutton must be assigned before vehmenu runs, because vehmenu binds the vehicle
        // submenu to this field.
        vehbutton = new UIMenuItem("Vehicles", dtitle + " provides their best vehicles for your needs, please pick those you desire.");
        vehmenu();
        items.Add(vehbutton);

        // buttonWeapons is assigned before weaponmenu is called, so that method can read the
        // field.
        buttonWeapons = new UIMenuItem("Firearms",
            "Guns, ammo and explosives, " + dtitle + " assure you the best quality.");
        weaponmenu();
        items.Add(buttonWeapons);

        var warButton = new UIMenuItem("Start Gangwar", "Select a gang as enemy, and launch an attack with your allies.");
        subMenu = new UIMenu("Gang War", "~b~it's time to launch an attack");
        // A gang's index in this list is compared with CaseDealer and stored in Foe, so the order
        // of these entries is the gang numbering.
        var list = new List<object> {"The Lost MC", "Ballas", "LS Triads", "Aztecas", "Merryweather", "LS Vagos", "The Families", "Armenian Mob", "Grande", "Kkangpae", "U.S. Military"};
        GangListItem = new UIMenuListItem("Enemy gang", list, 0);
        subMenu.AddItem(GangListItem);
        // Offered investment amounts. The list item starts at index 3, so 30000 is preselected.
        var list2 = new List<object> {5000, 10000, 20000, 30000, 40000, 50000, 60000, 70000, 80000, 90000, 100000};
        InvestListItem = new UIMenuListItem("Investments", list2, 3, "the money you would like to invest.");
        subMenu.AddItem(InvestListItem);
        var list3 = new List<object>
        {
            "default", "Stab City", "Grove Street", "Alley", "Mirror Park", "Dock", "Maze Bank Arena", "Shopping District",
            "Construction Site", "Rancho", "Legion Square", "Paleto Bay"
        };
        // Index 0 means "default". Every other entry is shifted down by one into casewarloc.
        WarzoneListItem = new UIMenuListItem("Location", list3, 0, "select a locatin or use default.");
        WarzoneListItem.OnListChanged += (sender, index) =>
        {
            // Worked case: choosing "Grove Street" (index 2) sets casewarloc to 1. Going back to
            // "default" leaves the previous value, which Launch then overwrites.
            if (index != 0)
                casewarloc = index - 1;
        };
        subMenu.AddItem(WarzoneListItem);
        item = new UIMenuItem("Launch", "Launch gangwar with selected options.");
        item.Activated += (sender, args) =>
        {
            // Only one war can be prepared at a time: gangwarready blocks further launches until
            // it is cleared.
            if (!gangwarready)
            {
                // The dealer's own gang cannot be chosen as the enemy, because its index equals
                // CaseDealer.
                if (GangListItem.Index != CaseDealer)
                {
                    // The invested amount is read from the selected list entry rather than kept as
                    // a separate field, so it always matches what the menu shows.
                    money = InvestListItem.IndexToItem(InvestListItem.Index);
                    if (CanAfford(money))
                    {
                        enemytitle = GangListItem.IndexToItem(GangListItem.Index);
                        Foe = GangListItem.Index;
                        Friend = CaseDealer;
                        var rand = new Random();
                        // The multiplier falls in [0.6, 2.2). Worked case: investing 30000 with
                        // NextDouble() = 0.5 gives 0.5 × 1.6 + 0.6 = 1.4, so enemymoney = 42000. A
                        // new Random is created on each launch.
                        var multiplier = rand.NextDouble() * 1.6 + 0.6;
                        enemymoney = (int)(money * multiplier);
                        investment = money;
                        Pay(investment);
                        // The flag is set before preparecontainer() and before the location is
                        // chosen, all inside the paid branch, so a failed funds check changes no
                        // state.
                        gangwarready = true;
                        preparecontainer();
                        // With "default", the warzone index is the enemy gang's index. Worked
                        // case: Ballas (index 1) with default gives casewarloc 1, while picking
                        // "Stab City" (index 1) gives 0.
                        if (WarzoneListItem.Index == 0)
                        {
                            casewarloc = Foe;
                        }
                        else casewarloc = WarzoneListItem.Index - 1;

                    }
                    else UI.Notify("you cannot afford it");
                }
                else UI.Notify("invalid ~r~enemygang ~w~selection");
            }
            else UI.Notify("a gang war has already been set");
        };
        subMenu.AddItem(item);
        subMenu.RefreshIndex();
        _pool.Add(subMenu);
        mainmenu.BindMenuToItem(subMenu, warButton);
        items.Add(warButton);

        // Root items appear in the order they were added: credit card, Miscellaneous, Vehicles,
        // Firearms, Start Gangwar.
        foreach (var b in items)
        {
            mainmenu.AddItem(b);
        }
        mainmenu.RefreshIndex();
        // The root menu is registered last, after the submenus added earlier, and the loop below
        // then covers it too.
        _pool.Add(mainmenu);
        // The snapshot covers every menu registered in the pool up to this point, so the key setup
        // reaches the submenus as well as the root.
        var submenus = _pool.ToList();
        foreach (var men in submenus)
        {
            // Control disabling and mouse-edge handling are switched off for every menu in the
            // pool.
            men.ControlDisablingEnabled = false;
            men.MouseEdgeEnabled = false;
            // Each default binding is cleared before the configured key is set, so the old default
            // does not keep working next to the new one.
            men.ResetKey(UIMenu.MenuControls.Back);
            men.ResetKey(UIMenu.MenuControls.Up);
            men.ResetKey(UIMenu.MenuControls.Down);
            men.ResetKey(UIMenu.MenuControls.Left);
            men.ResetKey(UIMenu.MenuControls.Right);
            men.ResetKey(UIMenu.MenuControls.Select);
            men.SetKey(UIMenu.MenuControls.Back, navback);
            men.SetKey(UIMenu.MenuControls.Up, navup);
            men.SetKey(UIMenu.MenuControls.Down, navdown);
            men.SetKey(UIMenu.MenuControls.Left, navleft);
            men.SetKey(UIMenu.MenuControls.Right, navright);
            men.SetKey(UIMenu.MenuControls.Select, select);
        }
    }

    /// <summary>
    /// Builds the vehicle submenu for the current dealer. Every button is created, but it is added
    /// only when CaseDealer is in that button's set. Sanchez, Hakuchou and Insurgent Pick-UP appear
    /// for every dealer. Worked case: CaseDealer 0 gets twelve entries: Sanchez, Enduro, Hexer,
    /// Daemon, Innovation, Hakuchou, Duke O'Death, Lost MC Van, Normal Van, both Insurgents and
    /// Marshall.
    /// </summary>
    void vehmenu()
            {
                var submenu = new UIMenu("Vehicles", "~b~Vehicles Available:");
                var items = new List<UIMenuItem>();
                var button = new UIMenuItem("Sanchez  $4,000");
                button.Activated += (sender, args) =>
                {
                    // buycar receives the model name and the same price shown in the item's label.
                    // The two must be kept in agreement by hand when either is changed.
                    buycar("sanchez2", 4000);
                };
                items.Add(button);
                button = new UIMenuItem("Enduro  $5,500");
                button.Activated += (sender, args) =>
                {
                    buycar("enduro", 5500);
                };
                // Buttons that fail their dealer test are simply not added, so their lambdas never
                // become reachable. The non-short-circuit | behaves like || for these bool tests.
                if (CaseDealer == 0 | CaseDealer == 1 | CaseDealer == 4 | CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Hexer  $8,000");
                button.Activated += (sender, args) =>
                {
                    buycar("hexer", 8000);
                };
                if (CaseDealer == 0) items.Add(button);
                button = new UIMenuItem("Daemon  $5,500");
                button.Activated += (sender, args) =>
                {
                    buycar("daemon", 5500);
                };
                if (CaseDealer == 0 | CaseDealer == 1 | CaseDealer == 5 | CaseDealer == 6) items.Add(button);
                button = new UIMenuItem("Innovation  $7,500");
                button.Activated += (sender, args) =>
                {
                    buycar("innovation", 7500);
                };
                if (CaseDealer == 0 | CaseDealer == 1 | CaseDealer == 2 | CaseDealer == 9) items.Add(button);
                button = new UIMenuItem("Hakuchou  $9,500");
                button.Activated += (sender, args) =>
                {
                    buycar("hakuchou", 9500);
                };
                // Hakuchou has no dealer test, so every dealer offers it.
                items.Add(button);

                button = new UIMenuItem("Duke O'Death  $125,000");
                button.Activated += (sender, args) =>
                {
                    buycar("dukes2", 125000);
                };
                if (CaseDealer == 0 | CaseDealer == 2 | CaseDealer == 4 | CaseDealer == 7 | CaseDealer == 9 | CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Lost MC Van  $25,000");
                button.Activated += (sender, args) =>
                {
                    buycar("gburrito", 25000);
                };
                if (CaseDealer == 0) items.Add(button);
                button = new UIMenuItem("Normal Van  $20,000");
                button.Activated += (sender, args) =>
                {
                    buycar("burrito3", 20000);
                };
                if (CaseDealer == 0 | CaseDealer == 2 | CaseDealer == 4 | CaseDealer == 9) items.Add(button);
                button = new UIMenuItem("Insurgent Pick-UP $50,000");
                button.Activated += (sender, args) =>
                {
                    buycar("insurgent", 50000);
                };
                // Insurgent Pick-UP has no dealer test, so every dealer offers it.
                items.Add(button);
                button = new UIMenuItem("Insurgent Armored $40,000");
                button.Activated += (sender, args) =>
                {
                    buycar("insurgent2", 40000);
                };
                if (CaseDealer == 0 | CaseDealer == 4) items.Add(button);

                // From here the entries are grouped roughly by dealer, but the tests decide what
                // is listed. The listed order follows this code, not price.
                button = new UIMenuItem("Bati  $8,000");
                button.Activated += (sender, args) =>
                {
                    buycar("bati", 8000);
                };
                if (CaseDealer == 1 | CaseDealer == 2 | CaseDealer == 3 | CaseDealer == 8 | CaseDealer == 9) items.Add(button);
                button = new UIMenuItem("Double T  $8,500");
                button.Activated += (sender, args) =>
                {
                    buycar("double", 8500);
                };
                if (CaseDealer == 1 | CaseDealer == 3 | CaseDealer == 5 | CaseDealer == 6 | CaseDealer == 8) items.Add(button);
                button = new UIMenuItem("Manana  $7,000");
                button.Activated += (sender, args) =>
                {
                    buycar("manana", 7000);
                };
                if (CaseDealer == 1 |CaseDealer == 5| CaseDealer == 6| CaseDealer == 7) items.Add(button);
                button = new UIMenuItem("Peyote  $9,500");
                button.Activated += (sender, args) =>
                {
                    buycar("peyote", 9500);
                };
                if (CaseDealer == 1 | CaseDealer == 5 | CaseDealer == 6 | CaseDealer == 7) items.Add(button);
                button = new UIMenuItem("Buccaneer  $8,500");
                button.Activated += (sender, args) =>
                {
                    buycar("buccaneer", 8500);
                };
                if (CaseDealer == 1 | CaseDealer == 5 | CaseDealer == 6 | CaseDealer == 7) items.Add(button);
                button = new UIMenuItem("Gauntlet  $8,300");
                button.Activated += (sender, args) =>
                {
                    buycar("gauntlet", 8300);
                };
                if (CaseDealer == 1) items.Add(button);
                button = new UIMenuItem("Baller $12,000");
                button.Activated += (sender, args) =>
                {
                    buycar("baller", 12000);
                };
                if (CaseDealer == 1 | CaseDealer == 5 | CaseDealer == 6) items.Add(button);
                button = new UIMenuItem("Huntley S $21,000");
                button.Activated += (sender, args) =>
                {
                    buycar("huntley", 21000);
                };
                if (CaseDealer == 1 | CaseDealer == 5 | CaseDealer == 6) items.Add(button);

                button = new UIMenuItem("Fugitive  $8,500");
                button.Activated += (sender, args) =>
                {
                    buycar("fugitive", 8500);
                };
                if (CaseDealer == 2 | CaseDealer == 7 | CaseDealer == 9) items.Add(button);
                button = new UIMenuItem("Washington  $10,200");
                button.Activated += (sender, args) =>
                {
                    buycar("washington", 10200);
                };
                if (CaseDealer == 2 | CaseDealer == 7 | CaseDealer == 9) items.Add(button);
                button = new UIMenuItem("Kuruma  $93,200");
                button.Activated += (sender, args) =>
                {
                    buycar("kuruma", 93200);
                };
                if (CaseDealer == 2 | CaseDealer == 9) items.Add(button);
                button = new UIMenuItem("Cavalcade $11,000");
                button.Activated += (sender, args) =>
                {
                    buycar("cavalcade", 11000);
                };
                if (CaseDealer == 2 | CaseDealer == 5 | CaseDealer == 6 | CaseDealer == 7 | CaseDealer == 9) items.Add(button);
                button = new UIMenuItem("Dubsta 6x6 $24,000");
                button.Activated += (sender, args) =>
                {
                    buycar("dubsta3", 24000);
                };
                if (CaseDealer == 2 | CaseDealer == 7 | CaseDealer == 10) items.Add(button);

                button = new UIMenuItem("Emperor  $8,500");
                button.Activated += (sender, args) =>
                {
                    buycar("emperor", 8500);
                };
                if (CaseDealer == 3 | CaseDealer == 8) items.Add(button);
                button = new UIMenuItem("Picador  $7,200");
                button.Activated += (sender, args) =>
                {
                    buycar("picador", 7200);
                };
                if (CaseDealer == 3 | CaseDealer == 8) items.Add(button);
                button = new UIMenuItem("Phoenix $13,000");
                button.Activated += (sender, args) =>
                {
                    buycar("phoenix", 13000);
                };
                if (CaseDealer == 3) items.Add(button);
                button = new UIMenuItem("Sultan $12,000");
                button.Activated += (sender, args) =>
                {
                    buycar("sultan", 12000);
                };
                if (CaseDealer == 3 | CaseDealer == 8) items.Add(button);
                button = new UIMenuItem("Rebel(clean) $6,500");
                button.Activated += (sender, args) =>
                {
                    buycar("rebel2", 6500);
                };
                if (CaseDealer == 3 | CaseDealer == 8) items.Add(button);
                button = new UIMenuItem("Technical $43,000");
                button.Activated += (sender, args) =>
                {
                    buycar("technical", 43000);
                };
                if (CaseDealer == 8 | CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Rancher XL $7,750");
                button.Activated += (sender, args) =>
                {
                    buycar("rancherxl", 7750);
                };
                if (CaseDealer == 3 | CaseDealer == 8) items.Add(button);



                button = new UIMenuItem("Akuma  $9,200");
                button.Activated += (sender, args) =>
                {
                    buycar("akuma", 9200);
                };
                if (CaseDealer == 4) items.Add(button);
                button = new UIMenuItem("Patriot  $8,500");
                button.Activated += (sender, args) =>
                {
                    buycar("patriot", 8500);
                };
                if (CaseDealer == 4 | CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Barracks Semi  $10,200");
                button.Activated += (sender, args) =>
                {
                    buycar("barracks", 10200);
                };
                if (CaseDealer == 4 | CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Barracks OL  $10,200");
                button.Activated += (sender, args) =>
                {
                    // rand.Next(0, 2) returns 0 or 1, so the two models are picked with equal
                    // chance for the one listed price.
                    var rndlist = new[] { "barracks", "barracks3" };
                    var rand = new Random();
                    buycar(rndlist[rand.Next(0, 2)], 10200);
                };
                if (CaseDealer == 4 | CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Armoured Kuruma $125,200");
                button.Activated += (sender, args) =>
                {
                    buycar("kuruma2", 125200);
                };
                if (CaseDealer == 4 | CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Armoured Mule $80,000");
                button.Activated += (sender, args) =>
                {
                    buycar("mule3", 80000);
                };
                if (CaseDealer == 4) items.Add(button);
                button = new UIMenuItem("MerryMeather Mesa $41,000");
                button.Activated += (sender, args) =>
                {
                    buycar("mesa3", 41000);
                };
                if (CaseDealer == 4) items.Add(button);
                button = new UIMenuItem("Crusader $41,000");
                button.Activated += (sender, args) =>
                {
                    buycar("crusader", 41000);
                };
                if (CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Riot $104,000");
                button.Activated += (sender, args) =>
                {
                    buycar("riot", 104000);
                };
                if (CaseDealer == 4 | CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Marshall $184,000");
                button.Activated += (sender, args) =>
                {
                    buycar("marshall", 184000);
                };
                if (CaseDealer == 0 | CaseDealer == 4 | CaseDealer == 10) items.Add(button);
                button = new UIMenuItem("Rhino $524,000");
                button.Activated += (sender, args) =>
                {
                    buycar("rhino", 524000);
                };
                if (CaseDealer == 4 | CaseDealer == 10) items.Add(button);

                button = new UIMenuItem("Vigero  $8,700");
                button.Activated += (sender, args) =>
                {
                    buycar("vigero", 8700);
                };
                if (CaseDealer == 5) items.Add(button);
                button = new UIMenuItem("Tornado  $8,000");
                button.Activated += (sender, args) =>
                {
                    buycar("tornado", 8000);
                };
                if (CaseDealer == 6) items.Add(button);
                button = new UIMenuItem("Dukes  $24,700");
                button.Activated += (sender, args) =>
                {
                    buycar("dukes", 24700);
                };
                if (CaseDealer == 7) items.Add(button);
                // Items are added in the order they were built, so moving a block above changes
                // its position in the menu.
                foreach (UIMenuItem b in items)
                {
                    submenu.AddItem(b);
                }
                // RefreshIndex resets the submenu's selection, and registering it in the pool lets
                // it be processed and drawn.
                submenu.RefreshIndex();
                _pool.Add(submenu);
                // Opens this submenu from vehbutton. This relies on preparemenus having assigned
                // vehbutton and created mainmenu and _pool before calling vehmenu.
                mainmenu.BindMenuToItem(submenu, vehbutton);
            }
}
