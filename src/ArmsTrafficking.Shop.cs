/*
 * Runs the shop side of this script. Weapon purchases check CanAfford, spawn a pickup at dealLoc,
 * then charge through Pay, which takes cash unless IsCreditCard is set. curretWpprice sets the
 * shared price and ammoprice fields from the weapon the player holds. checkweapon copies each
 * owned weapon from weaponList, with its ammo, into the parallel lists exweapon and wepammo;
 * readdwep later gives them back and empties both lists, so it depends on checkweapon having
 * filled them. wepChance refills the chance list with count random booleans.
 */
using GTA;
using GTA.Native;
using GTA.Math;
using System;
using System.Collections.Generic;

public partial class ArmsTrafficking : Script{

    //Make 17, 4 true/false
    void wepChance(int count){
        // A new Random is built on every call, and chance is replaced by a fresh list rather than
        // cleared in place.
        Random r = new Random();
        chance = new List<bool>();
        //make 17 range value 
        for (int i = 0; i < count*2; i++){
            // Each draw picks its own range, then a value below it. With _range = 500, the bounds
            // are 500*17/20 = 425 and 500*4/20 = 100 in integer math, so only 101..424 give true:
            // 324 of 500 values, about 65%.
            int _range = r.Next(101, 1001);
            int random = r.Next(0, _range);

            if (random < _range * 17 / 20 && random > _range * 4 / 20){
                chance.Add(true);
            }
            else {
                chance.Add(false);
            }
            
        }
        // Clear empties the list, so only the entries added by the next loop remain.
        chance.Clear();
        //generate new chance for second time
        for (int i = 0; i < count; i++){
            // Same test as the first loop; afterwards chance holds exactly count entries, one per
            // iteration, and count 0 or less leaves it empty.
            int _range = r.Next(101, 1001);
            int random = r.Next(0, _range);

            if (random < _range * 17 / 20 && random > _range * 4 / 20){
                chance.Add(true);
            }
            else {
                chance.Add(false);
            }

        }
    }

    //generate weapon to drop onto the ground by player
    void BuyTheWeapon(string name, int wepcost, int ammocost){
        Function.Call<int>(Hash.GET_HASH_KEY, name);
        // The pickup is spawned before Pay runs, and nothing is spawned or charged when CanAfford
        // fails.
        if (CanAfford(wepcost)){
            // The pickup model hash comes from "PICKUP_" plus the given name, so name must be the
            // part after that prefix.
            Function.Call(Hash.CREATE_AMBIENT_PICKUP, Function.Call<float>(Hash.GET_HASH_KEY, "PICKUP_" +name), dealLoc.X, dealLoc.Y, dealLoc.Z, 0, 100, 1, 0, 1);
            GTA.UI.Notify("weapon bought");
            Pay(wepcost);
        }
        else {
            GTA.UI.Notify("you cannot afford this.");
        }
        
    }
    void BuyMelee(string name, int wepcost){
        if (CanAfford(wepcost)){
            // Same spawn as BuyTheWeapon except the sixth argument is 5 instead of 100.
            Function.Call(Hash.CREATE_AMBIENT_PICKUP, Function.Call<float>(Hash.GET_HASH_KEY, "PICKUP_" + name), dealLoc.X, dealLoc.Y, dealLoc.Z, 0, 5, 1, 0, 1);
            GTA.UI.Notify("weapon bought");
            Pay(wepcost);
        }
        else {
            GTA.UI.Notify("you cannot afford this.");
        }
    }
    void BuyProjectile(string name, int wepcost, int ammocost){
        Function.Call<int>(Hash.GET_HASH_KEY, name);
        if (CanAfford(wepcost)){
            // Same flow as BuyMelee: afford check, spawn at dealLoc, notify, then charge.
            Function.Call(Hash.CREATE_AMBIENT_PICKUP, Function.Call<int>(Hash.GET_HASH_KEY, "PICKUP_" + name), dealLoc.X, dealLoc.Y, dealLoc.Z, 0, 5, 1, 0, 1);
            GTA.UI.Notify("weapon bought");
            Pay(wepcost);
        }
        else{
            GTA.UI.Notify("you cannot afford this.");
        }
    }

    //add ammo to player
    void addammo(string wname, int ammo, int cost){
        // The ammo count is added to what the ped already holds, and the cost is charged.
        Function.Call(Hash.ADD_AMMO_TO_PED, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, wname), ammo);
        // After the ammo is added the weapon is made current; no CanAfford check happens here, so
        // a caller that needs one must make it before calling.
        Function.Call(Hash.SET_CURRENT_PED_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, wname), true);
        GTA.UI.Notify("ammo bought");
        Pay(cost);
    }

    void Pay(int cost)
    {
        // With the credit card flag set, money is left untouched and only the sound plays, so
        // purchases are free in that mode.
        if (!IsCreditCard){
            player.Money -= cost;
            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "PICK_UP", "HUD_FRONTEND_DEFAULT_SOUNDSET", false);
        }
        else{
            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "PICK_UP", "HUD_FRONTEND_DEFAULT_SOUNDSET", false);
        }

    }

    /// <summary>
    /// Example: Money 250 and cost 300 gives false unless IsCreditCard is set, in which case any
    /// cost is accepted.
    /// </summary>
    bool CanAfford(int cost){
        //current cost = player money in hand
        if (player.Money >= cost || IsCreditCard)
            return true;
        else return false;
    }

    void curretWpprice(){
        // Branches are tested in order and the first match sets price, so SNSPistol, which is
        // listed in both the first group and the Knife group, always gets 300.
        currentWpHash = playerPed.Weapons.Current.Hash;
        //pistols
        if (currentWpHash == WeaponHash.StunGun || currentWpHash == WeaponHash.Pistol || currentWpHash == WeaponHash.CombatPistol ||
           currentWpHash == WeaponHash.HeavyPistol || currentWpHash == WeaponHash.SNSPistol || currentWpHash == WeaponHash.VintagePistol){
            price = 300;
        }
        else if (currentWpHash == WeaponHash.SmokeGrenade || currentWpHash == WeaponHash.Pistol50 || currentWpHash == WeaponHash.APPistol ||
            currentWpHash == WeaponHash.MicroSMG || currentWpHash == WeaponHash.SMG || currentWpHash == WeaponHash.AssaultSMG){
            price = 800;
        }
        else if (currentWpHash == WeaponHash.Grenade || currentWpHash == WeaponHash.ProximityMine || currentWpHash == WeaponHash.StickyBomb ||
            currentWpHash == WeaponHash.AssaultShotgun || currentWpHash == WeaponHash.BullpupShotgun || currentWpHash == WeaponHash.HeavyShotgun ||
            currentWpHash == WeaponHash.PumpShotgun || currentWpHash == WeaponHash.SawnOffShotgun){
            price = 1200;
        }
        else if (currentWpHash == WeaponHash.SpecialCarbine || currentWpHash == WeaponHash.AdvancedRifle ||
            currentWpHash == WeaponHash.AssaultRifle || currentWpHash == WeaponHash.BullpupRifle || currentWpHash == WeaponHash.CarbineRifle ||
            currentWpHash == WeaponHash.MarksmanRifle || currentWpHash == WeaponHash.SniperRifle){
            price = 1700;
        }
        //mg
        else if (currentWpHash == WeaponHash.Gusenberg || currentWpHash == WeaponHash.Musket ||
            currentWpHash == WeaponHash.Railgun || currentWpHash == WeaponHash.HeavySniper || currentWpHash == WeaponHash.CombatMG ||
            currentWpHash == WeaponHash.MG || currentWpHash == WeaponHash.Minigun || currentWpHash == WeaponHash.RPG || 
            currentWpHash == WeaponHash.GrenadeLauncher || currentWpHash == WeaponHash.HomingLauncher){
            price = 3100;
        }
        else if (currentWpHash == WeaponHash.Hatchet || currentWpHash == WeaponHash.PetrolCan||
            currentWpHash == WeaponHash.Dagger || currentWpHash == WeaponHash.Molotov){
            price = 100;
        }
        else if (currentWpHash == WeaponHash.FireExtinguisher || currentWpHash == WeaponHash.Hammer||
            currentWpHash == WeaponHash.Bat || currentWpHash == WeaponHash.GolfClub ||
            currentWpHash == WeaponHash.Crowbar){
            price = 5;
        }
        else if(currentWpHash == WeaponHash.Knife|| currentWpHash == WeaponHash.SNSPistol){
            price = 35;
        }
        else{
            // Any weapon in none of the groups, such as bare hands, is priced 0.
            price = 0;
        }
        //get the current ammo price
        int current =Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_SELECTED_PED_WEAPON, playerPed));
        if(current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY,"WEAPON_PISTOL"))){
            ammoprice = 0.4f;
        }
        else if (current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_SMG"))){
            ammoprice = 0.5f;
        }
        else if (current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_MG"))){
            ammoprice = 0.72f;
        }
        else if (current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_ASSAULTRIFLE"))){
            ammoprice = 0.65f;
        }
        else if (current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_SNIPERRIFLE"))){
            ammoprice = 0.68f;
        }
        else if (current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_PUMPSHOTGUN")) ||
            current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_MUSKET")) ||
            current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_MINIGUN"))){
            ammoprice = 0.7f;
        }
        else if (current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_GRENADELAUNCHER")) ||
            current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_GRENADE")) ||
            current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_STICKYBOMB"))){
            // Explosive ammo types are priced in whole hundreds, far above the fractional bullet
            // prices above.
            ammoprice = 220f;
        }
        else if (current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_FLAREGUN"))){
            ammoprice = 50f;
        }
        else if (current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_RPG")) ||
            current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_HOMINGLAUNCHER")) ||
            current == Function.Call<int>(Hash.GET_PED_AMMO_TYPE_FROM_WEAPON, playerPed, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_PROXMINE"))){
            ammoprice = 550f;
        }
        else{
            // Ammo types matched by none of the branches, such as melee weapons, get 0.
            ammoprice = 0f;
        }
    }

    void Sell(int price){
        // Adds to cash regardless of the credit card flag.
        player.Money += price;
    }

    void checkweapon(){
        // playerPed is refreshed first, because the character may have changed since it was last
        // stored.
        playerPed = Game.Player.Character;
        int _cw;
        // Entries are appended without clearing first, so calling this twice before readdwep
        // records each weapon twice.
        foreach (string s in weaponList){
            _cw = Function.Call<int>(Hash.GET_HASH_KEY, s);
            if (Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, playerPed, _cw, false)){
                exweapon.Add(s);
                // The ammo count goes in at the same index as its weapon name; readdwep relies on
                // the two lists staying aligned.
                wepammo.Add(Function.Call<int>(Hash.GET_AMMO_IN_PED_WEAPON, playerPed, _cw));
            }
        }
    }
    //give exList back weapon
    void readdwep(){
        playerPed = Game.Player.Character;
        int index = 0;
        // index stays 0 and both lists lose their first element on every pass, so the loop ends
        // when exweapon is empty; wepammo must be at least as long as exweapon.
        while (index < exweapon.Count){
            float _cw = Function.Call<float>(Hash.GET_HASH_KEY, exweapon[index]);
            Function.Call(Hash.GIVE_DELAYED_WEAPON_TO_PED, playerPed, _cw, 10, 0);
            // Ammo is set to the recorded amount rather than added, which replaces the count the
            // give call supplied.
            Function.Call(Hash.SET_PED_AMMO, playerPed, _cw, wepammo[index]);
            exweapon.RemoveAt(index);
            wepammo.RemoveAt(index);
            // Wait yields to the game between weapons, so restoring n weapons takes at least n
            // waits.
            Wait(10);
        }
        // A combat pistol is given after the restore whether or not the player had one before.
        Function.Call(Hash.GIVE_DELAYED_WEAPON_TO_PED, playerPed, Function.Call<float>(Hash.GET_HASH_KEY, "WEAPON_COMBATPISTOL"), 10,0);
    }
    

}
