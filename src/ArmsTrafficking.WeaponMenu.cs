/*
 * Builds the firearms shop as a tree of NativeUI menus: a top-level Firearms menu whose entries
 * each open a submenu for ammunition, one weapon category, or selling. Most shop items get an
 * Activated handler that passes a game weapon name and one or two prices to a purchase helper
 * (addammo, BuyMelee, BuyTheWeapon or BuyProjectile). The nine weapon categories are thinned after
 * each wepChance call: an item stays only when the shared chance list holds true at its index. The
 * ammunition and sell menus are never thinned. Each submenu is added to _pool and bound to its
 * category entry, and Firearms itself is bound to buttonWeapons on mainmenu last.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using GTA;
using GTA.Math;
using GTA.Native;
using NativeUI;
using iFruitAddon2;

public partial class ArmsTrafficking : Script
{
    /// <summary>
    /// Each call creates new menus, new items and a new wepChance call per category, and registers
    /// all of them in _pool. It reads playerPed, mainmenu and buttonWeapons, and it assigns the
    /// SellChoice and AmmoAmountChoice fields.
    /// </summary>
    private void weaponmenu() {
        //Firearms menu//
        var Firearms = new UIMenu("Firearms", "~b~buy or sell weapons/ ammunitions");
        // All nine stocked category submenus share this subtitle. The ammunition and sell menus
        // use their own subtitles.
        string fstock = "~b~Items in stock:";

        // Category entries are collected here in build order and reach Firearms only after every
        // submenu is built. The order of the Add calls below therefore sets the order the player
        // sees.
        List<UIMenuItem> firearmsItems = new List<UIMenuItem>();

        // Ammo //
        var Ammo = new UIMenuItem("Ammunitions", "Buy ammo for all of your firearms.");
        // No wepChance filtering runs on this list, so all twelve ammunition items always appear.
        var AmmoM = new UIMenu("Ammo", "~b~buy ammo now");
        List<UIMenuItem> ammolist = new List<UIMenuItem>();

        // The price is part of the label text itself, so the label and the addammo price below
        // must be edited together.
        var PistolRounds = new UIMenuItem("Pistol Rounds" + "  $40", "100 Rounds for pistols.");
        PistolRounds.Activated += (sender, args) =>
        {
            // The weapon name picks which gun's ammunition is topped up. The other two arguments
            // mirror the label: 100 rounds for 40.
            addammo("WEAPON_PISTOL", 100, 40);
        };
        ammolist.Add(PistolRounds);

        var SMGRounds = new UIMenuItem("SMG Rounds" + "  $50", "100 Rounds for SMGs.");
        SMGRounds.Activated += (sender, args) =>
        {
            // The pattern is the same as for pistol rounds: 100 rounds for 50, with the micro SMG
            // as the named weapon.
            addammo("WEAPON_MICROSMG", 100, 50);
           
        };
        ammolist.Add(SMGRounds);

        var ShotgunRounds = new UIMenuItem("Shotgun Rounds" + "  $70", "100 Rounds for shotguns.");
        ShotgunRounds.Activated += (sender, args) =>
        {
            addammo("WEAPON_PUMPSHOTGUN", 100, 70);
            
        };
        ammolist.Add(ShotgunRounds);

        var ARRounds = new UIMenuItem("AR Rounds" + "  $65", "100 Rounds for assault rifles.");
        ARRounds.Activated += (sender, args) =>
        {
            addammo("WEAPON_ASSAULTRIFLE", 100, 65);
           
        };
        ammolist.Add(ARRounds);

        var MGRounds = new UIMenuItem("MG Rounds" + "  $72", "100 Rounds for machine guns.");
        MGRounds.Activated += (sender, args) =>
        {
            // 100 rounds for 72, priced like the machine-gun ammo in the machine gun category
            // below.
            addammo("WEAPON_MG", 100, 72);
           
        };
        ammolist.Add(MGRounds);

        var MinigunRounds = new UIMenuItem("Minigun Rounds" + "  $360", "500 Rounds for the minigun.");
        MinigunRounds.Activated += (sender, args) =>
        {
            // This is the one bulk pack in the list: 500 rounds for 360, matching the label "500
            // Rounds".
            addammo("WEAPON_MINIGUN", 500, 360);
            
        };
        ammolist.Add(MinigunRounds);

        var SniperRounds = new UIMenuItem("Sniper Rounds" + "  $68", "100 Rounds for sniper rifles.");
        SniperRounds.Activated += (sender, args) =>
        {
            addammo("WEAPON_SNIPERRIFLE", 100, 68);
           
        };
        ammolist.Add(SniperRounds);

        var Rockets = new UIMenuItem("Rockets" + "  $500", "5x normal rockets.");
        Rockets.Activated += (sender, args) =>
        {
            // Launcher ammunition is sold in packs of 5, so the second argument is 5 here and in
            // the next three items.
            addammo("WEAPON_RPG", 5, 500);
           
        };
        ammolist.Add(Rockets);

        var HomingMissiles = new UIMenuItem("Homing Missiles" + "  $600", "5x homing missiles.");
        // The item is added before its handler is attached. The order does not matter because the
        // list holds the same item object that receives the handler.
        ammolist.Add(HomingMissiles);
        HomingMissiles.Activated += (sender, args) =>
        {
            addammo("WEAPON_HOMINGLAUNCHER", 5, 600);
        };

        var GrenadeLRounds = new UIMenuItem("Launcher Grenades" + "  $250", "5x grenades for the grenade \nlauncher.");
        GrenadeLRounds.Activated += (sender, args) =>
        {
            addammo("WEAPON_GRENADELAUNCHER", 5, 250);
        };
        ammolist.Add(GrenadeLRounds);

        var Fireworks = new UIMenuItem("Fireworks" + "  $100", "5x firework rockets.");
        Fireworks.Activated += (sender, args) =>
        {
            addammo("WEAPON_FIREWORK", 5, 100);
        };
        ammolist.Add(Fireworks);

        var Flares = new UIMenuItem("Flares" + "  FREE", "5x flares for the flaregun.");
        Flares.Activated += (sender, args) =>
        {
            // A price of 0 matches the "FREE" label.
            addammo("WEAPON_FLAREGUN", 5, 0);
        };
        ammolist.Add(Flares);


        // Items are added in list order, so the menu shows them in the order they were created
        // above.
        foreach (UIMenuItem ammo in ammolist)
        {
            AmmoM.AddItem(ammo);
        }
        // RefreshIndex is called after all items are added, so the highlighted entry is set
        // against the final item list.
        AmmoM.RefreshIndex();
        // Registering with _pool lets the pool draw and process this menu once it is opened from
        // its bound entry.
        _pool.Add(AmmoM);
        // Turning this off leaves game controls active while the ammunition menu is open.
        AmmoM.ControlDisablingEnabled = false;
        // Selecting the Ammunitions entry in Firearms opens AmmoM.
        Firearms.BindMenuToItem(AmmoM, Ammo);
        firearmsItems.Add(Ammo);


        // melee //
        var MeleeW = new UIMenuItem("Melee", "For all your brutal closerange combats.");
        // Built with the shared "Items in stock" subtitle, because its contents depend on the
        // chance flags below.
        var MeleeM = new UIMenu("Melee", fstock);
        List<UIMenuItem> meleeweapons = new List<UIMenuItem>();

        var Knuckle = new UIMenuItem("Knuckle" + "     $1000", "Luxury fist enhancer no doubt. $1000");
        Knuckle.Activated += (sender, args) =>
        {
            // BuyMelee receives only a weapon name and a price. Unlike BuyTheWeapon, no separate
            // ammunition price is passed.
            BuyMelee("WEAPON_KNUCKLE", 1000);
        };
        meleeweapons.Add(Knuckle);

        // The label says Baton, but the weapon name passed to BuyMelee is WEAPON_BAT. The name,
        // not the label, decides what is bought.
        var Baton = new UIMenuItem("Baton" + "     $5", "A common baton. $5");
        Baton.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_BAT", 5);
        };
        meleeweapons.Add(Baton);

        var Knife = new UIMenuItem("Knife" + "     $50", "Carbon steel blade. $50");
        Knife.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_KNIFE", 50);
        };
        meleeweapons.Add(Knife);

        var GolfClub = new UIMenuItem("Golf Club" + "     $5", "A common golf club. $5");
        GolfClub.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_GOLFCLUB", 5);
        };
        meleeweapons.Add(GolfClub);

        var Hammer = new UIMenuItem("Hammer" + "     $10", "A common hammer. $10");
        Hammer.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_HAMMER", 10);
        };
        meleeweapons.Add(Hammer);

        var Nightsticks = new UIMenuItem("Nightstick" + "     $50", "A nightstick found on a dead officer near Sandy Shores. $50");
        Nightsticks.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_NIGHTSTICK", 50);
        };
        meleeweapons.Add(Nightsticks);
        var Crowbar = new UIMenuItem("Crowbar" + "     $5", "Found around the downtown LS custom. $5");
        Crowbar.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_CROWBAR", 5);
        };
        meleeweapons.Add(Crowbar);

        var Dagger = new UIMenuItem("Dagger" + "     $50", "An antique blade kept by a rich man recently found dead. $50");
        Dagger.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_DAGGER", 50);
        };
        meleeweapons.Add(Dagger);

        var Hatchet = new UIMenuItem("Hatchet" + "     $120", "An unfortunately-cannot-be-thrown hatchet. $120");
        Hatchet.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_HATCHET", 120);
        };
        meleeweapons.Add(Hatchet);

        // Emptying chance first matters because the loop below pairs chance[i] with
        // meleeweapons[i] by position. Any leftover flags would shift that pairing.
        chance.Clear();
        wepChance(meleeweapons.Count);
        // chance and meleeweapons are walked in step, with one flag per item at the same index. Removing
        // from both lists shifts later entries down by one, so idx-- makes the next pass read the
        // same slot again. Example: flags true,false,false,true on Knuckle, Baton, Knife, Golf
        // Club keep Knuckle and Golf Club. If every flag is false, the submenu is still built and
        // bound, only with no items.
        for (int idx=0; idx < chance.Count; idx++)
        {
            if (!chance[idx])
            {
                meleeweapons.RemoveAt(idx);
                chance.RemoveAt(idx);
                idx--;
            }
        }
        // Clearing after filtering leaves chance empty for the handgun category's wepChance call.
        chance.Clear();
        // Surviving items keep their original relative order.
        foreach (UIMenuItem m in meleeweapons)
        {
            MeleeM.AddItem(m);
        }
        MeleeM.RefreshIndex();
        _pool.Add(MeleeM);
        // The Melee entry is bound even when filtering removed every item, so it can open an empty
        // submenu.
        Firearms.BindMenuToItem(MeleeM, MeleeW);
        firearmsItems.Add(MeleeW);

        //handgun//
        var HandGunsw = new UIMenuItem("Handguns", "Small arms, easy kill, easy escape.");
        // This is the handgun submenu. Its items are filtered through chance in the same way as
        // the melee items.
        var HandGunsm = new UIMenu("Hand Guns", fstock);
        List<UIMenuItem> hgun = new List<UIMenuItem>();

        var Pistol = new UIMenuItem("Standard Pistol", "Standard pistol commonly used by LSPD officers. \nweapon: $200   ammo: $40");
        Pistol.Activated += (sender, args) =>
        {
            // BuyTheWeapon takes the weapon name, the weapon price and the ammunition price. Here
            // they mirror the description: weapon 200, ammunition 40.
            BuyTheWeapon("WEAPON_PISTOL", 200, 40);
        };
        hgun.Add(Pistol);

        var Apistol = new UIMenuItem("AP Pistol", "Armor-piercing fully-automatic pistol, the king of drive-by. \nweapon: $750   ammo: $40");
        Apistol.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_APPISTOL", 750, 40);
        };
        hgun.Add(Apistol);

        var HPistol = new UIMenuItem("Heavy Pistol", "Old school sniping machine, what a real professional would choose. \nweapon: $450   ammo: $40");
        HPistol.Activated += (sender, args) =>
        {

            BuyTheWeapon("WEAPON_HEAVYPISTOL", 450, 40);
        };
        hgun.Add(HPistol);

        var FiftyPistol = new UIMenuItem(".50 Pistol", "The heavyweight champion of pistols, firing immense power but with extremely strong recoil. \nweapon: $875   ammo: $40");
        FiftyPistol.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_PISTOL50", 875, 40);
        };
        hgun.Add(FiftyPistol);

        var VintagePistol = new UIMenuItem("Vintage Pistol", "Stand out from the crowd at an armed robbery with this engraved pistol. \nweapon: $450   ammo: $40");
        VintagePistol.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_VINTAGEPISTOL", 450, 40);
        };
        hgun.Add(VintagePistol);

        // This is the only handgun whose label also carries its price. The description and the
        // call both repeat 150.
        var SNSPistol = new UIMenuItem("SNS Pistol" + "  $150", "Not much to say about this weapon, other than that pocket-sized design for easy carrying. \nweapon: $150   ammo: $40");
        SNSPistol.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_SNSPISTOL", 150, 40);
        };
        hgun.Add(SNSPistol);

        var CombatPistol = new UIMenuItem("Combat Pistol", "An enhanced combat pistol for multiple situations. \nweapon: $200   ammo: $40");
        CombatPistol.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_COMBATPISTOL", 200, 40);
        };
        hgun.Add(CombatPistol);

        var FlareGun = new UIMenuItem("Flare Gun", "Easy. this is what Trevor shot in that dude's eye decades ago. \nweapon: $350   ammo: $500");
        FlareGun.Activated += (sender, args) =>
        {
            // The ammunition price of 500 matches the flare gun's description text.
            BuyTheWeapon("WEAPON_FLAREGUN", 350, 500);
        };
        hgun.Add(FlareGun);
        var StunGun = new UIMenuItem("Stun Gun", "For non-lethal take-down situations. \nweapon: $350   ammo: - ");
        StunGun.Activated += (sender, args) =>
        {
            // Ammunition price 0 matches the "-" shown for ammunition in the description.
            BuyTheWeapon("WEAPON_STUNGUN", 350, 0);
        };
        hgun.Add(StunGun);

        chance.Clear();
        wepChance(hgun.Count);
        // The loop is bounded by chance.Count, not by hgun.Count. If chance held fewer flags than
        // there are handguns, the trailing handguns would never be checked and would stay listed.
        for (int idx = 0; idx < chance.Count; idx++)
        {
            if (!chance[idx])
            {
                // Example: if the flag at index 2 (Heavy Pistol) is false, the .50 Pistol shifts
                // into index 2. The idx-- followed by the loop's idx++ then checks index 2 again.
                hgun.RemoveAt(idx);
                chance.RemoveAt(idx);
                idx--;
            }
        }
        // This clear leaves chance empty for the SMG call below, which has no clear of its own
        // before it.
        chance.Clear();
        foreach (UIMenuItem s in hgun)
        {
            HandGunsm.AddItem(s);
        }
        HandGunsm.RefreshIndex();

        // The handgun menu is registered and bound only after filtering, so the entry opens
        // whatever survived.
        _pool.Add(HandGunsm);
        Firearms.BindMenuToItem(HandGunsm, HandGunsw);
        firearmsItems.Add(HandGunsw);

        //subMG//
        var MicroSMG = new UIMenuItem("Sub-Machine Guns", "Lighweight, low recoil, and incredible firerate. close to mid range beast.");

        // This is the SMG submenu. Its filtering relies on chance already being empty when it
        // starts.
        var MicroSMGm = new UIMenu("Sub Machine Guns", fstock);

        List<UIMenuItem> smg = new List<UIMenuItem>();

        var Microsmg = new UIMenuItem("Micro SMG", "It's undoubtedly a beast of a weapon in terms of rate of fire. Not sure for that accuracy though. \nweapon: $500 ammo: $50");
        Microsmg.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_MICROSMG", 500, 50);
        };
        smg.Add(Microsmg);
        var Smg = new UIMenuItem("SMG", "Lightweight smg with an accurate sight and 30-round magazine capacity. \nweapon: $750 ammo: $50");
        Smg.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_SMG", 750, 50);
        };
        smg.Add(Smg);


        var Assaultsmg = new UIMenuItem("Assault SMG", "A heavier smg that is known for it low recoil and high accuracy. \nweapon: $875 ammo: $50");
        Assaultsmg.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_ASSAULTSMG", 875, 50);
        };
        smg.Add(Assaultsmg);

        var PDW = new UIMenuItem("Combat PDW", "With that built-in suppressor, this newly in-stock personal defense weapon surely catches people's eyes. \nweapon: $900 ammo: $50");
        PDW.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_COMBATPDW", 900, 50);
        };
        smg.Add(PDW);

        var Gusenberg = new UIMenuItem("Gusenberg Sweeper", "Old school surely stands out from the crowd. Combined hard hitting rounds with insane rate of fire and moderate accuracy. \nweapon: $2500 ammo: $72");
        Gusenberg.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_GUSENBERG", 2500, 72);
        };
        smg.Add(Gusenberg);
        // No chance.Clear() runs before this call. Correct pairing depends on the clear at the end
        // of the handgun block.
        wepChance(smg.Count);
        for (int idx = 0; idx < chance.Count; idx++)
        {
            if (!chance[idx])
            {
                smg.RemoveAt(idx);
                chance.RemoveAt(idx);
                idx--;
            }
        }
        // This clear is what leaves chance empty for the shotgun category's wepChance call, which
        // also has no clear before it.
        chance.Clear();
        foreach (UIMenuItem sm in smg)
        {
            MicroSMGm.AddItem(sm);
        }
        MicroSMGm.RefreshIndex();

        _pool.Add(MicroSMGm);
        Firearms.BindMenuToItem(MicroSMGm, MicroSMG);
        firearmsItems.Add(MicroSMG);



        //shotgun//
        var ShotGuns = new UIMenuItem("Shotguns", "Close range beasts. one shot, one kill.");
        // This is the shotgun submenu. Its five items go through the same chance filtering.
        var ShotGunsM = new UIMenu("Shotguns", fstock);
        List<UIMenuItem> sgs = new List<UIMenuItem>();

        var PumpShotGun = new UIMenuItem("Pump Shotgun", "Regular pump-action shotgun, with a moderate range and a tighter spread. \nweapon: $1000 ammo: $70");
        PumpShotGun.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_PUMPSHOTGUN", 1000, 70);
        };
        sgs.Add(PumpShotGun);

        var SawnOffShotGun = new UIMenuItem("Sawn-Off Shotgun", "A swan-off pump-action shotgun, sacrifices range for a wider spread and damage. \nweapon: $1000 ammo: $70");
        SawnOffShotGun.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_SAWNOFFSHOTGUN", 1000, 70);
        };
        sgs.Add(SawnOffShotGun);

        var AssaultShotGun = new UIMenuItem("Assault Shotgun", "A gas operated, full automatic combat shotgun, with incredible firepower, and optainable extended magazine. \nweapon: $2000 ammo: $70");
        AssaultShotGun.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_ASSAULTSHOTGUN", 2000, 70);
        };
        sgs.Add(AssaultShotGun);

        var BullpupShotGun = new UIMenuItem("Bullpup Shotgun", "Advanced pump-action shotgun, known for it's unique bullpup design, and it's fine accuracy. \nweapon: $1700 ammo: $70");
        BullpupShotGun.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_BULLPUPSHOTGUN", 1700, 70);
        };
        sgs.Add(BullpupShotGun);


        // Unlike the other shotguns, this description shows no prices. They appear only in the
        // call below: weapon 1720, ammunition 70.
        var HeavyShotGun = new UIMenuItem("Heavy Shotgun", "This semi-automatic shotgun is loaded with deadly slug rounds that can easily knock down your target.");
        HeavyShotGun.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_HEAVYSHOTGUN", 1720, 70);
        };
        sgs.Add(HeavyShotGun);

        // The flags are paired by index with sgs. This works only because the SMG block ended with
        // chance.Clear().
        wepChance(sgs.Count);
        for (int idx = 0; idx < chance.Count; idx++)
        {
            if (!chance[idx])
            {
                sgs.RemoveAt(idx);
                chance.RemoveAt(idx);
                idx--;
            }
        }
        // This clear empties chance for the assault rifle call below.
        chance.Clear();
        foreach (UIMenuItem s in sgs)
        {
            ShotGunsM.AddItem(s);
        }
        ShotGunsM.RefreshIndex();
        _pool.Add(ShotGunsM);
        Firearms.BindMenuToItem(ShotGunsM, ShotGuns);
        firearmsItems.Add(ShotGuns);

        //assault//
        var AssultR = new UIMenuItem("Assault Rifles", "Versatile rifles that can adapt to most situations.");
        // This is the assault rifle submenu. All five rifles use ammunition priced at 65.
        var AssultRM = new UIMenu("Assault Rifles", fstock);
        List<UIMenuItem> ars = new List<UIMenuItem>();

        var AssaultRifle = new UIMenuItem("Assault Rifle", "A standard rifle that can easily be obtained in the city. This legendary weapon has always been our favorite. \nweapon: $1200 ammo: $65");
        AssaultRifle.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_ASSAULTRIFLE", 1200, 65);
        };
        ars.Add(AssaultRifle);
        var BullpupRifle = new UIMenuItem("Bullpup Rifle", "A chinese bullpup rifle that is adopted by many gangs in the city. Rate of fire is what sells this weapon.  \nweapon: $1200 ammo: $65");
        BullpupRifle.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_BULLPUPRIFLE", 1200, 65);
        };
        ars.Add(BullpupRifle);

        var CarbineRifle = new UIMenuItem("Carbine Rifle", "A member of the AR-15 family, this rifle comes with better accuracy and well-balanced stats. Law enforcement's first choice.  \nweapon: $2000 ammo: $65");
        CarbineRifle.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_CARBINERIFLE", 2000, 65);
        };
        ars.Add(CarbineRifle);

        var AdvancedRifle = new UIMenuItem("Advanced Rifle", "This bullpup rifle with advanced performance and rather compact design easily became the favorite for professional assassins. \nweapon: $2500 ammo: $65");
        AdvancedRifle.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_ADVANCEDRIFLE", 2500, 65);
        };
        ars.Add(AdvancedRifle);

        
        var SpecialRifle = new UIMenuItem("Special Carbine", "This special rifle with excellent performance and design has always been the choice of those high-class businessmen. \nweapon: $2200 ammo: $65");
        SpecialRifle.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_SPECIALCARBINE", 2200, 65);
        };
        ars.Add(SpecialRifle);

        // Filtering works the same way as in the earlier categories, and chance is empty from the
        // previous block.
        wepChance(ars.Count);
        for (int idx = 0; idx < chance.Count; idx++)
        {
            if (!chance[idx])
            {
                ars.RemoveAt(idx);
                chance.RemoveAt(idx);
                idx--;
            }
        }
        // This clear empties chance for the sniper rifles call below.
        chance.Clear();
        foreach (UIMenuItem s in ars)
        {
            AssultRM.AddItem(s);
        }
        AssultRM.RefreshIndex();

        _pool.Add(AssultRM);
        Firearms.BindMenuToItem(AssultRM, AssultR);
        firearmsItems.Add(AssultR);

        //sniper rifle//
        var SniperRifles = new UIMenuItem("Sniper Rifles", "Long-range rifles best for picking off targets from very far away.");

        // This is the sniper submenu. All three rifles use ammunition priced at 68.
        var SniperRiflesm = new UIMenu("Sniper Rifles", fstock);
        List<UIMenuItem> sniperrifles = new List<UIMenuItem>();

        var SniperRifle = new UIMenuItem("Standard Sniper", "A bolt-action sniper rifle used by LSPD snipers. Extreme well accuracy and fast bullet velocity, while suffering from slow rechamber speed.  \nweapon: $1225 ammo: $68 ");
        SniperRifle.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_SNIPERRIFLE", 1225, 68);
        };
        sniperrifles.Add(SniperRifle);

        var MarksmanR = new UIMenuItem("Marksman Rifle", "A semi-automatic EMR used by most campers. Sacifices accuracy and damage for fire rate and mobility. \nweapon: $1125 ammo: $68 ");
        MarksmanR.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_MARKSMANRIFLE", 1125, 68);
        };
        sniperrifles.Add(MarksmanR);


        var HSniperR = new UIMenuItem("Heavy Sniper", "The infamous .50 cal anti-material rifle is here. Even armored vehicles can't stand it's damaging ability, not to mention the guy that messed with your wife. \nweapon: $2500 ammo: $68 ");
        HSniperR.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_HEAVYSNIPER", 2500, 68);
        };
        sniperrifles.Add(HSniperR);

        // Each of the three snipers keeps or loses its slot according to the flag at its index.
        wepChance(sniperrifles.Count);
        for (int idx = 0; idx < chance.Count; idx++)
        {
            if (!chance[idx])
            {
                sniperrifles.RemoveAt(idx);
                chance.RemoveAt(idx);
                idx--;
            }
        }
        // This clear empties chance for the machine gun call below.
        chance.Clear();
        foreach (UIMenuItem sr in sniperrifles)
        {
            SniperRiflesm.AddItem(sr);
        }
        SniperRiflesm.RefreshIndex();

        _pool.Add(SniperRiflesm);
        Firearms.BindMenuToItem(SniperRiflesm, SniperRifles);
        firearmsItems.Add(SniperRifles);

        //MG//
        var MachineGuns = new UIMenuItem("Machine Guns", "Monster spraying machines, provides suppressive fire in battles. Combined damage, capacity, range and suppression.");
        // This is the machine gun submenu. All three items use ammunition priced at 72.
        var MachineGunsm = new UIMenu("Machine Guns", fstock);
        List<UIMenuItem> machineguns = new List<UIMenuItem>();

        var MG = new UIMenuItem("Standard MG", "A standard machine gun with excellent damage but with awful accuracy and rate of fire. \nweapon: $2250 ammo: $72 ");
        MG.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_MG", 2250, 72);
        };
        machineguns.Add(MG);

        var CMG = new UIMenuItem("Combat MG", "A advanced machince gun which is modified to better suit most combat situations. Enhanced accuracy, fire rate and ammo capacity. \nweapon: $2500 ammo: $72 ");
        CMG.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_COMBATMG", 2500, 72);
        };
        machineguns.Add(CMG);

        var MGun = new UIMenuItem("Minigun", "The devil's evilest death machine. Your dreams of rampaging on the street is no longer a fantasy. \nweapon: $3000 ammo: $72 ");
        MGun.Activated += (sender, args) =>
        {
            BuyTheWeapon("WEAPON_MINIGUN", 3000, 72);
        };
        machineguns.Add(MGun);

        // The flags are paired with machineguns by index, in the same way as above.
        wepChance(machineguns.Count);
        for (int idx = 0; idx < chance.Count; idx++)
        {
            if (!chance[idx])
            {
                machineguns.RemoveAt(idx);
                chance.RemoveAt(idx);
                idx--;
            }
        }
        // This clear empties chance for the launcher call below.
        chance.Clear();
        foreach (UIMenuItem mg in machineguns)
        {
            MachineGunsm.AddItem(mg);
        }
        MachineGunsm.RefreshIndex();

        _pool.Add(MachineGunsm);
        Firearms.BindMenuToItem(MachineGunsm, MachineGuns);
        firearmsItems.Add(MachineGuns);

        //launchers//
        var lc = new UIMenuItem("Launchers", "What Lester called a newb tube, insane power per rocket. It launches not only rockets, but also your targets.");
        // This is the launcher submenu. Its items use BuyProjectile rather than BuyTheWeapon.
        var lcm = new UIMenu("Launchers", fstock);
        List<UIMenuItem> launchers = new List<UIMenuItem>();

        var RPG = new UIMenuItem("Rocket Launcher", "A common russian RPG7 anti-tank rocket launcher. \nweapon: $2250 ammo: $550 per rocket");
        RPG.Activated += (sender, args) =>
        {
            // The third argument is the per-round price the description quotes, here 550 per
            // rocket.
            BuyProjectile("WEAPON_RPG", 2250, 550);
        };
        launchers.Add(RPG);

        var HomingL = new UIMenuItem("Homing Launcher", "The Stinger, an american anti-air technology, has the ability to track and 'sting' your target once launched.  \nweapon: $2700 ammo: $600 per rocket");
        HomingL.Activated += (sender, args) =>
        {
            BuyProjectile("WEAPON_HOMINGLAUNCHER", 2700, 600);
        };
        launchers.Add(HomingL);
        var GrenadeL = new UIMenuItem("Grenade Launcher", "This lightweight 40mm six-shot revolver-type grenade launcher has a relatively well mobility while suffering from its effective range. \nweapon: $1700 ammo: $220 per grenade");
        GrenadeL.Activated += (sender, args) =>
        {
            // The per-grenade price of 220 matches the "per grenade" figure in the description.
            BuyProjectile("WEAPON_GRENADELAUNCHER", 1700, 220);
        };
        launchers.Add(GrenadeL);

        var Fireworkl = new UIMenuItem("Firework Launcher", "A holiday must-have gadget, also can be launched into the eyes of some random dudes. \nweapon: $150 ammo: $50 per firework");
        Fireworkl.Activated += (sender, args) =>
        {
            BuyProjectile("WEAPON_FIREWORK", 150, 50);
        };
        launchers.Add(Fireworkl);
        // Filtering runs over the four launchers with the same index pairing.
        wepChance(launchers.Count);
        for (int idx = 0; idx < chance.Count; idx++)
        {
            if (!chance[idx])
            {
                launchers.RemoveAt(idx);
                chance.RemoveAt(idx);
                idx--;
            }
        }
        // This clear empties chance for the thrown category below.
        chance.Clear();
        foreach (UIMenuItem l in launchers)
        {
            lcm.AddItem(l);
        }
        lcm.RefreshIndex();

        _pool.Add(lcm);
        Firearms.BindMenuToItem(lcm, lc);
        firearmsItems.Add(lc);

        //thrown//
        var tw = new UIMenuItem("Thrown", "Various objects that do more than they look, including a beer bottle, both green and red coke cans, a steel ball, a steel pencil box with a blinking LED, and a plastic lego brick.");
        // This is the thrown-items submenu. Most items go through BuyMelee, and the flare is
        // handled directly.
        var tc = new UIMenu("Thrown", fstock);
        List<UIMenuItem> throwns = new List<UIMenuItem>();

        // The label promises five, but BuyMelee is called with only a name and a price. Any
        // quantity comes from inside that helper.
        var Molotov = new UIMenuItem("Molotov x5" + "  $100", "A hand-made deadly bottle of justice. I just crafted this shit this morning, be careful with it.");
        Molotov.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_MOLOTOV", 100);
        };
        throwns.Add(Molotov);
        var GasGrenade = new UIMenuItem("Gas Grenade x5" + "  $750", "A common gas grenade used by swat units and bank robbers.");
        GasGrenade.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_SMOKEGRENADE", 750);
        };
        throwns.Add(GasGrenade);
        // This is the default description. It is replaced below only if the player already owns
        // the weapon when the menu is built.
        string incendiaryText = "Not a question, dude. Get the VIP first";
        // This check runs once, when the menu is built, so the description stays as chosen until
        // weaponmenu runs again.
        if (Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_INCENDIARY")))
            incendiaryText = "An enhanced incendiary device used by law enforcements. VIP only.";
        var Incendiary = new UIMenuItem("Incendiary x5" + "  $750", incendiaryText);
        Incendiary.Activated += (sender, args) =>
        {
            // The ownership check is repeated at activation time. If the player does not have
            // WEAPON_INCENDIARY, selecting the item does nothing.
            if (Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_INCENDIARY")))
                BuyMelee("WEAPON_INCENDIARY", 750);
        };
        throwns.Add(Incendiary);

        var Grenade = new UIMenuItem("Grenade x5" + "  $1000", "A common fragmentation hand grenade used by US military.");
        Grenade.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_GRENADE", 1000);
        };
        throwns.Add(Grenade);

        var Proxmine = new UIMenuItem("Proxmine x5" + "  $1250", "Proximity mines with a fixed proximity range. Nothing pass it alive.");
        Proxmine.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_PROXMINE", 1250);
        };
        throwns.Add(Proxmine);

        var C4 = new UIMenuItem("C4 x5" + "  $1250", "Composition C-4 is a common plastic explosive, can de detonated by a phone, a remote control, or bullets.");
        C4.Activated += (sender, args) =>
        {
            BuyMelee("WEAPON_STICKYBOMB", 1250);
        };
        throwns.Add(C4);

        var flare = new UIMenuItem("Flares" + "  FREE", "Oh come on, it won't call fighter jets these days.");
        flare.Activated += (sender, args) =>
        {
            // The flare goes straight to the player with 500 rounds through GIVE_WEAPON_TO_PED. No
            // purchase helper or price is involved.
            Function.Call(Hash.GIVE_WEAPON_TO_PED, playerPed, Function.Call<uint>(Hash.GET_HASH_KEY, "WEAPON_FLARE"), 500, false);
        };
        throwns.Add(flare);


        // Filtering applies to all seven thrown items, including the free flare and the
        // incendiary.
        wepChance(throwns.Count);
        for (int idx = 0; idx < chance.Count; idx++)
        {
            if (!chance[idx])
            {
                throwns.RemoveAt(idx);
                chance.RemoveAt(idx);
                idx--;
            }
        }
        // Clearing here leaves chance empty after the last stocked category.
        chance.Clear();

        foreach (UIMenuItem t in throwns)
        {
            tc.AddItem(t);
        }
        tc.RefreshIndex();
        _pool.Add(tc);
        Firearms.BindMenuToItem(tc, tw);
        firearmsItems.Add(tw);

        //sell weapons//
        var ss = new UIMenuItem("Sell Weapons", "sell unwanted weapons now!");

        // The sell menu is built once with fixed items and is never filtered.
        UIMenu sell = new UIMenu("sell", "select unwanted weapon in weaponwheel");
        // This turns off NativeUI's mouse-edge camera turning while this menu is open.
        sell.MouseEdgeEnabled = false;


        // UIMenuListItem takes its options as a List of dynamic, so plain strings are wrapped this
        // way.
        List<dynamic> toSell = new List<dynamic>
        {
            "Sell Weapon", "Sell Ammo"
        };
        // This is assigned to a field rather than a local, so the current choice stays reachable
        // outside this method. Index 0 starts it on "Sell Weapon".
        SellChoice = new UIMenuListItem("what to sell", toSell, 0);
        sell.AddItem(SellChoice);

        // These are the ammunition amounts offered. Index 0 below makes 5 the starting choice.
        List<dynamic> ammoam = new List<dynamic>
        {
            5, 100, 1000
        };
        AmmoAmountChoice = new UIMenuListItem("how much ammo?", ammoam, 0);
        sell.AddItem(AmmoAmountChoice);

        var sellw = new UIMenuItem("sell weapon", "select to sell the weapon.");
        // The handler object gets references to the same two list items and to this script. When
        // sell weapon is activated, it can read whatever options the player has scrolled to.
        sellw.Activated += new SellHandler { SellChoice = SellChoice, AmmoAmountChoice = AmmoAmountChoice, owner = this }.OnItemSelected;
        sell.AddItem(sellw);

        sell.RefreshIndex();
        // Both calls keep game controls available, which the subtitle's instruction to pick a
        // weapon in the weapon wheel relies on.
        sell.ControlDisablingEnabled = false;
        sell.DisEnableControls(false);
        _pool.Add(sell);
        // Sell Weapons is bound last, matching its position in firearmsItems.
        Firearms.BindMenuToItem(sell, ss);
        firearmsItems.Add(ss);




        // Category entries reach Firearms only now, with Sell Weapons last, because it was the
        // last one added to firearmsItems.
        foreach (UIMenuItem f in firearmsItems)
        {
            Firearms.AddItem(f);
        }
        // Firearms is registered only after all its submenus are built, registered and bound.
        Firearms.RefreshIndex();
        _pool.Add(Firearms);
        // Selecting buttonWeapons in mainmenu now opens the finished Firearms menu.
        mainmenu.BindMenuToItem(Firearms, buttonWeapons);
    }
}
