/*
 * Runs the arms-trafficking mod's per-frame logic in one pass. It refreshes the player's position,
 * weapon and handles, drives the NativeUI menus and the phone contacts, and then runs a fixed
 * series of blocks that share flags held in the class's other parts. These blocks are: the reset
 * on death or arrest, the dealer meeting and its bust timer, the dealer being spooked or killed,
 * the armor suit, the Bull Shark boost, the hired guards, the vehicle delivery, and the gang war
 * with its deployments, HUD, payout and kill counters. Each block gates on those flags instead of
 * returning early, so a flag changed by an earlier block is already seen by later blocks in the
 * same call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GTA;
using GTA.Math;
using GTA.Native;
using System.Windows.Forms;
using Font = GTA.Font;
using NativeUI;
using System.Drawing;
using iFruitAddon2;


public partial class ArmsTrafficking : Script
{

    #region Some variables for checking stuff
    /// <summary>
    /// Group index of the player ped, read only when the guards arrive and join the player. Every
    /// later REMOVE_PED_FROM_GROUP call uses this stored value, so before any guards have arrived
    /// it still holds its default of 0.
    /// </summary>
    int player_group;
    #endregion




    /// <summary>
    /// Every section runs in order on each call. Several blocks can fire in the same call; for
    /// example, a death during a war both releases the guards and ends the war.
    /// </summary>
    void OnTick(object sender, EventArgs e)
    {
        #region Assign values

        // The position is read from the playerPed kept from the previous call, because playerPed
        // is refreshed only further down.
        playerLoc = Function.Call<Vector3>(Hash.GET_ENTITY_COORDS, playerPed, true);

        // This distance decides the 3-unit talk range used by the dealer section and by the
        // menu-closing rule.
        dealDist = World.GetDistance(playerLoc, dealLoc);

        // The array is rebuilt on every call, so CaseLocation must stay within 0 to 10 or the
        // indexing throws. Any change to an AnotherLoc field takes effect on the next call.
        Vector3[] CaseLocations = { AnotherLoc0, AnotherLoc1, AnotherLoc2, AnotherLoc3, AnotherLoc4, AnotherLoc5, AnotherLoc6, AnotherLoc7, AnotherLoc8, AnotherLoc9, AnotherLoc10 };
        SpawnLoc2 = CaseLocations[CaseLocation];
        curretWpprice();


        currentWp = playerPed.Weapons.Current;
        #endregion

        #region Manage NativeUI menus

        // Menus are drawn and read input only while this runs each frame, so it must not be
        // skipped while a menu is open.
        _pool.ProcessMenus();

        if (_pool.IsAnyMenuOpen())//the title flashing bug fix
        {
            Function.Call((Hash)0xA5E78BA2B1331C55, true);            
        }
        #endregion
        // The player and ped handles are refreshed here. The relationship group read on the next
        // line is the one used by the hate and respect settings below.
        player = Game.Player;
        playerPed = Game.Player.Character; playerRgroup = playerPed.RelationshipGroup;

        #region ready the iFruit
        // The phone contact list is updated every frame, and it only responds while this call
        // keeps running.
        contactList.Update();

        #endregion

        #region Detect if the player is dead

        // Being arrested is treated like dying. Each part of this block clears its own flag, so it
        // runs once even though the death state lasts several frames.
        if (player.IsDead || Function.Call<bool>(Hash.IS_PLAYER_BEING_ARRESTED, player, false))
        {

            if (hasarmor)
            {
                hasarmor = false;
                // Puts back the clothing saved when the suit was worn: components 3, 4, 5, 8 and 6
                // and head prop 0. The cap also drops from the suit's 2700 back to 100.
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 3, upperdrawable, uppertexture, 2);
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 4, lowerdrawable, lowertexture, 2);
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 5, hands, 0, 2);
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 8, accessory, 0, 2);
                Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 6, shoes, 0, 2);
                Function.Call(Hash.SET_PED_PROP_INDEX, playerPed, 0, helmet, 0, 2);
                Function.Call(Hash.SET_PLAYER_MAX_ARMOUR, player, 100);
                UI.Notify("you lost the armor suit!");
            }
            // The spooked dealer is let go too, so his damage check cannot spook him again.
            if (spooked) { spooked = false; deleteLost(); Dealer = null; }
            // Puts the run and swim multipliers back to normal and consumes the boost, so it
            // cannot be reactivated.
            if (bsActivated)
            {
                Function.Call(Hash.SET_RUN_SPRINT_MULTIPLIER_FOR_PLAYER, player, 1f);
                Function.Call(Hash.SET_SWIM_MULTIPLIER_FOR_PLAYER, player, 1f);
                UI.Notify("Bull Shark testosterone deactivated",false);
                HaveBS = false; bsActivated = false;
            }
            #region dismiss dealer
            // The cancellation notice shows only if a deal was open. The dealer and his vehicle
            // are released to the game so it can despawn them.
            if (Dealer != null) { if (deal) UI.Notify("The deal was cancelled", false); dealblip.Remove(); Dealer.MarkAsNoLongerNeeded(); Veh0.MarkAsNoLongerNeeded(); CloseMenus(); deal = false; }

            #endregion
            #region despawn guards
            if (Guards.Count > 0)
            {
                UI.Notify("The ~b~Guards ~w~had done their best!",false);
                // Removing while iterating works because i-- after RemoveAt keeps the index on the
                // element that moved into slot i.
                for (int i = 0; i < Guards.Count; i++) { Guards[i].Task.ClearAll(); Guards[i].CurrentBlip.Remove(); Function.Call((Hash)0x3882114BDE571AD4, Guards[i], false); Function.Call(Hash.REMOVE_PED_FROM_GROUP, Guards[i], player_group); Guards[i].MarkAsNoLongerNeeded(); Guards.RemoveAt(i); i--; }
                // Clearing assigned and setting available lets a new guard order be placed after
                // respawning.
                assigned = false; available = true; 
            }
            #endregion
            // Dying during a war, or during its final phase, counts as a loss. end() tears the war
            // down.
            if (warstart || warstop)
            {
            UI.ShowSubtitle("You LOST!",5000);
            UI.Notify("You LOST!",false);
            end(); CloseMenus();
            }
        }
        #endregion


        #region enable/disable the menus when player try to press some keys
        // The menus close when the player is in a vehicle, is 3 or more units away, or has spooked
        // the dealer. The exception is while a war is starting.
        bool Should_close_menu = playerPed.IsInVehicle() || dealDist >= 3 || spooked;
        // The subtitle lasts only 10 ms, so it is redrawn on every call and vanishes on the first
        // frame the condition fails.
        if (deal && !playerPed.IsInVehicle() && dealDist < 3 && !spooked)
        {
            if (!_pool.IsAnyMenuOpen()) UI.ShowSubtitle("Press E to talk to the dealer or " + cancel_key + " to dismiss him", 10);

            // The look-at task is reissued every frame while the player stands in range.
            Dealer.Task.LookAt(playerPed);

            if (Veh0 != null)
            {
                #region Car case
                // CaseDealer chooses how the goods are shown. Case 0 opens both rear doors, case 8
                // opens nothing, and any other value opens the trunk.
                if (CaseDealer == 0)
                {
                    Veh0.OpenDoor(VehicleDoor.BackLeftDoor, false, false);
                    Veh0.OpenDoor(VehicleDoor.BackRightDoor, false, false);
                }
                #endregion
                #region Blanket case
                else if (CaseDealer == 8)
                {
                }
                #endregion
                #region Trunk case
                else
                {
                    Veh0.OpenDoor(VehicleDoor.Trunk, false, false); 
                }
                #endregion
            }
            InRange = true;
            // dealtime marks the first frame in range. It is reset on leaving, so the bust timer
            // below counts only unbroken time spent in range.
            if (!dealtimed)
            {
                dealtime = Game.GameTime; dealtimed = true;
            }
        }
        else
        {
            // Closing mirrors opening, with one difference: case 8 also falls through to closing
            // the trunk.
            InRange = false; dealtimed = false;
            #region close cases
            if (Veh0 != null)
            {
                if (CaseDealer == 0)
                {
                    Veh0.CloseDoor(VehicleDoor.BackLeftDoor, false);
                    Veh0.CloseDoor(VehicleDoor.BackRightDoor, false);
                }
                else
                {
                    Veh0.CloseDoor(VehicleDoor.Trunk, false);
                }
            }
            #endregion
            // During a war start the menus stay open even when the normal closing conditions hold.
            if (Should_close_menu && !warstart) { CloseMenus(); }


        }
        #endregion

        #region dealer spooked
        // The dealer is spooked if the player damaged him or if he entered combat. The spooked
        // flag stops this from firing again on later frames.
        if (Dealer != null && !spooked)
        {
            if (Function.Call<bool>(Hash.HAS_ENTITY_BEEN_DAMAGED_BY_ENTITY, Dealer, playerPed, false) || Dealer.IsInCombat)
            {
                CloseMenus(); deal = false;
                UI.Notify("The dealer was spooked, reinforcements coming.",false);
                if (dealblip != null) { dealblip.Remove(); }
                // Wait(0) yields one frame before the first wave. reintimes restarts at 0, so the
                // gang war section below counts waves from this point.
                Wait(0); reintimes = 0; Reinforcements();
                // Hate is set both ways so the dealer's group and the player's group fight each
                // other.
                World.SetRelationshipBetweenGroups(Relationship.Hate, playerRgroup, Tgroup);
                World.SetRelationshipBetweenGroups(Relationship.Hate, Tgroup, playerRgroup);
                if (Veh0 != null) { Veh0.MarkAsNoLongerNeeded(); }
                // arrived is cleared so that the next time goonready() reports true, the arrival
                // notice and the next wave are triggered.
                spooked = true; arrived = false;

                #region despawn "offensive" guards that are sent to spooked the dealer.
                // When the guard order matches the dealer's case, the guards are released with
                // their proofs cleared and moved into Tgroup. They then side with the dealer
                // instead of the player.
                if (LastCase == CaseDealer)
                {
                    for (int i = 0; i < Guards.Count; i++) { Guards[i].Task.ClearAll(); Guards[i].CurrentBlip.Remove(); Function.Call(Hash.SET_ENTITY_PROOFS, Guards[i], false, false, false, false, false, false, false, false); Function.Call(Hash.REMOVE_PED_FROM_GROUP, Guards[i], player_group); Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Guards[i].Handle, Tgroup); Guards[i].MarkAsNoLongerNeeded(); Guards.RemoveAt(i); i--; }
                    assigned = false; available = true;
                }
                #endregion
                Dealer.MarkAsNoLongerNeeded();
            }
        }
        // Same handling when the dealer is killed during an open deal. A spooked dealer already
        // has deal cleared, so this block cannot repeat that response.
        if (Dealer != null && deal && Dealer.IsDead)
        {
            CloseMenus(); deal = false;
            UI.Notify("The dealer is dead, reinforcements coming.", false);
            if (dealblip != null) { dealblip.Remove(); }
            Wait(0); reintimes = 0; Reinforcements();
            World.SetRelationshipBetweenGroups(Relationship.Hate, playerRgroup, Tgroup);
            World.SetRelationshipBetweenGroups(Relationship.Hate, Tgroup, playerRgroup);
            Veh0.MarkAsNoLongerNeeded(); spooked = true; arrived = false;

            #region despawn "offensive" guards that are sent to spooked the dealer.
            if (LastCase == CaseDealer)
            {
                for (int i = 0; i < Guards.Count; i++) { Guards[i].Task.ClearAll(); Guards[i].CurrentBlip.Remove(); Function.Call(Hash.SET_ENTITY_PROOFS, Guards[i], false, false, false, false, false, false, false, false); Function.Call(Hash.REMOVE_PED_FROM_GROUP, Guards[i], player_group); Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, Guards[i].Handle, Tgroup); Guards[i].MarkAsNoLongerNeeded(); Guards.RemoveAt(i); i--; }
                assigned = false; available = true;
            }
            #endregion
            Dealer.MarkAsNoLongerNeeded();
        }
        #endregion
        #region bust detection with secret set off
        // A bust fires after 10000 ms of unbroken time in range. For example, stepping away at 9
        // seconds resets dealtime, and the count starts again.
        if (IsBust && InRange && Game.GameTime >= dealtime + 10000)
        {
            CloseMenus();
            UI.ShowSubtitle("It's a BUST!", 6000);
            // A wanted level of 3 is given, the doors shut at once, and the dealer is sent away.
            // Clearing deal stops the in-range block from reopening them.
            player.WantedLevel = 3;
            Veh0.CloseDoor(VehicleDoor.BackLeftDoor, true);
            Veh0.CloseDoor(VehicleDoor.BackRightDoor, true);
            Veh0.CloseDoor(VehicleDoor.Trunk, true);
            DealerLeave();
            deal = false;
        }
        #endregion
        #region bullet detection
        if (hasarmor)
        {
            // Proofs and the 2700 cap are reapplied every frame while the suit is worn, so armor
            // above 100 is kept.
            Function.Call(Hash.SET_ENTITY_PROOFS, playerPed, false, true, false, false, true, false, false, true);
            Function.Call(Hash.SET_PLAYER_MAX_ARMOUR, player, 2700);
            #region broke off condition
            // The suit breaks when armor reaches 0 while the player is still alive. A death is
            // instead handled by the reset block above.
            if (playerPed.Armor <= 0 && !player.IsDead)
            {
                // If the ped is one of the three story character models, only the clothing is
                // restored. Any other model is rebuilt from pedtemp.
                if (Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) == Function.Call<int>(Hash.GET_HASH_KEY, "player_zero") || Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) == Function.Call<int>(Hash.GET_HASH_KEY, "player_one") || Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) == Function.Call<int>(Hash.GET_HASH_KEY, "player_two"))                
                    {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 3, upperdrawable, uppertexture, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 4, lowerdrawable, lowertexture, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 5, hands, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 8, accessory, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 6, shoes, 0, 2);
                    Function.Call(Hash.SET_PED_PROP_INDEX, playerPed, 0, helmet, 0, 2);                    
                }
                else
                {
                    playerPed = Game.Player.Character;
                    // checkweapon and readdwep bracket the model swap. Loading the model waits in
                    // 100 ms steps, so the script pauses until pedtemp is loaded.
                    checkweapon();
                    pedtemp.Request(500);
                    if (pedtemp.IsInCdImage && pedtemp.IsValid)
                    {
                        while (!pedtemp.IsLoaded) Wait(100);
                        Function.Call(Hash.SET_PLAYER_MODEL, Game.Player, pedtemp.Hash);
                        Function.Call(Hash.SET_PED_DEFAULT_COMPONENT_VARIATION, Game.Player.Character.Handle);
                    }
                    pedtemp.MarkAsNoLongerNeeded();
                    // Changing the model creates a new ped, so playerPed must be read again before
                    // the saved head, beard, hair and clothing are applied to it.
                    playerPed = Game.Player.Character;
                    Function.Call(Hash.SET_PED_DEFAULT_COMPONENT_VARIATION, Game.Player.Character.Handle);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 0, headdrawable, headtexture, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 1, bearddrawable, beardtexture, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 2, hairdrawable, hairtexture, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 3, upperdrawable, uppertexture, 2);                    
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 4, lowerdrawable, lowertexture, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 5, hands, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 8, accessory, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 9, accessory2, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 6, shoes, 0, 2);
                    Function.Call(Hash.SET_PED_PROP_INDEX, playerPed, 0, helmet, 0, 2);                    
                    readdwep();
                }
                UI.Notify("the armor suit is broken!",false);
                Function.Call(Hash.SET_PLAYER_MAX_ARMOUR, player, 100);
                hasarmor = false;
            }
            #endregion
        }
        else
        {
            // Without the suit the armor cap stays at 100 on every frame.
            Function.Call(Hash.SET_PLAYER_MAX_ARMOUR, player, 100);
        }
        #endregion

        #region bull shark
        if (HaveBS)
        {
            // The timer bar is drawn at x bsposx and y 585 whenever the boost is held, even before
            // it is activated.
            bsCtner.Position = new Point(bsposx, 585);
            bsCtner.Draw();

            if (bsActivated)
            {
                // The bar height is the remaining share of bstime scaled to 104. For example, with
                // bstime 60000 and 15000 elapsed, 45000 × 104 / 60000 = 78, and the label sits at
                // 78 / 2 − 10 = 29.
                int barheight = (int)Math.Round((decimal)(bstime - (Game.GameTime - acttime)) * 104 / bstime, 0, MidpointRounding.AwayFromZero);

                bsCtner.Size = new System.Drawing.Size(new System.Drawing.Point(10, barheight));
                bsCtner.Items[0].Position = new Point(5, barheight / 2 - 10);
            }
        }
        #endregion

        #region effects when bull shark is activated
        if (bsActivated)
        {
            // Once bstime has passed, the flags are cleared. The effects below still apply for
            // this frame, and the else branch resets them from the next frame.
            if (Game.GameTime - acttime >= bstime)
            {
                UI.Notify("bull shark testosterone deactivated", false);
                HaveBS = false;
                bsActivated = false;
            }
            Function.Call((Hash)0x3DACA8DDC6FD4980, player, true);
            // Max health is 200 while the boost is active and 100 otherwise. The defense modifier
            // of 20 is applied only while armor is 100 or less, that is, not while the suit's
            // extra armor remains.
            playerPed.MaxHealth = 200;
            if (playerPed.Armor <= 100)
            {
                Function.Call(Hash.SET_PLAYER_WEAPON_DEFENSE_MODIFIER, player, 20f);
            }

        }
        else
        {
            if (Function.Call<bool>((Hash)0x36AD3E690DA5ACEB, "RaceTurbo"))
            {
                Function.Call((Hash)0x068E835A1D0DC0E3, "RaceTurbo");
            }
            // While the boost is inactive, every modifier and multiplier is forced back to 1 on
            // each frame.
            Function.Call(Hash.SET_PLAYER_WEAPON_DEFENSE_MODIFIER, player, 1f);
            Function.Call(Hash.SET_PLAYER_MELEE_WEAPON_DAMAGE_MODIFIER, player, 1f);
            Function.Call(Hash.SET_PLAYER_MELEE_WEAPON_DEFENSE_MODIFIER, player, 1f);
            Function.Call(Hash.SET_RUN_SPRINT_MULTIPLIER_FOR_PLAYER, player, 1f);
            Function.Call(Hash.SET_SWIM_MULTIPLIER_FOR_PLAYER, player, 1f);
            playerPed.MaxHealth = 100;

            // Proofs are cleared only when no suit is worn, so the suit's proofs set earlier in
            // this call survive.
            if (!hasarmor)
            {
                Function.Call(Hash.SET_ENTITY_PROOFS, playerPed, false, false, false, false, false, false, false, false);
            }
        }
        #endregion

        #region Enable enhanced ammo option
        // With enhanced ammo the player's weapon damage is tripled; this is reapplied every frame.
        if (EnhAmmo)
        {
            Function.Call(Hash.SET_PLAYER_WEAPON_DAMAGE_MODIFIER, player, 3f);
        }
        else
        {
            Function.Call(Hash.SET_PLAYER_WEAPON_DAMAGE_MODIFIER, player, 1f);
        }
        #endregion

        #region gang war
        // Each arrival reported by goonready() announces the goons and sends one more wave until
        // reintimes reaches waves.
        if (goonready() && !arrived)
        {
            arrived = true; UI.Notify("they're here!"); deleteLost();
            if (reintimes < waves) { Reinforcements(); reintimes++; }
            else reintimes = 10;
        }

        // When the guards' ride comes within 20 units, and they are not yet assigned and the
        // dealer is not spooked, the guards leave the vehicle and join the player's group.
        if (GdRide0 != null && World.GetDistance(GdRide0.Position, playerLoc) < 20f && !assigned&&!spooked)
        {

            player_group = Function.Call<int>(Hash.GET_PED_GROUP_INDEX, playerPed.Handle);
            for (int i = 0; i < Guards.Count; i++)
            {
                Guards[i].Task.ClearAll(); Guards[i].Task.LeaveVehicle();
                Function.Call(Hash.SET_PED_AS_GROUP_MEMBER, Guards[i].Handle, player_group);
                // A separation range of 1e13 keeps the guards counted as group members however far
                // they fall behind.
                Function.Call(Hash.SET_GROUP_SEPARATION_RANGE, player_group, 1e13f);
                Guards[i].Task.ClearAll();
                Guards[i].Task.FightAgainstHatedTargets(500);
                Guards[i].AlwaysKeepTask = true;

            }
            GdRide0.MarkAsNoLongerNeeded();
            UI.Notify("the ~b~guards ~w~have arrived!",false);

            // Respect is set both ways between the player's group and Tgroup once the guards
            // arrive.
            World.SetRelationshipBetweenGroups(Relationship.Respect, playerRgroup, Tgroup);
            World.SetRelationshipBetweenGroups(Relationship.Respect, Tgroup, playerRgroup);

            assigned = true; available = true;

        }

        // Dead guards are released. After assignment, any guard more than 200 units from the
        // player is released too, using the same i-- removal pattern.
        for (int i = 0; i < Guards.Count; i++)
        {
            if (Guards[i] != null && Guards[i].IsDead)
            {
                Guards[i].Task.ClearAll();
                Guards[i].CurrentBlip.Remove();
                Function.Call(Hash.REMOVE_PED_FROM_GROUP, Guards[i], player_group);
                Guards[i].MarkAsNoLongerNeeded();
                Guards.RemoveAt(i); i--;
            }
            else if (Guards[i] != null && assigned && World.GetDistance(playerPed.Position, Guards[i].Position) > 200)
            {
                Guards[i].Task.ClearAll();
                Guards[i].CurrentBlip.Remove();
                Function.Call(Hash.REMOVE_PED_FROM_GROUP, Guards[i], player_group);
                Guards[i].MarkAsNoLongerNeeded();
                Guards.RemoveAt(i); i--;
            }
        }
        #endregion
        #region delivery
        // When the driver comes within 20 units, he leaves and wanders off. The car is repaired,
        // made vulnerable, and handed over once; delivered blocks any repeat.
        if (car != null && World.GetDistance(driver.Position, playerLoc) < 20f&&!delivered)
        {
            UI.Notify("your vehicle is here!", false);
            driver.Task.ClearAll(); driver.Task.LeaveVehicle(); driver.AlwaysKeepTask = true;
            driver.CurrentBlip.Remove(); driver.Task.WanderAround(); driver.MarkAsNoLongerNeeded();          
            car.IsInvincible = false; car.Repair(); car.MarkAsNoLongerNeeded(); delivered = true;
           }
        #endregion

        #region front line impletment
        // warblipspawned makes the area clear and the blip happen once per prepared war.
        if(gangwarready&&!warstart&&!warblipspawned)
        {
            UI.Notify("gangwar ready, go to the ~r~location~w~.",false);
            
            // The area within 100 units of the chosen war zone is cleared, and a red rampage blip
            // marks it.
            Function.Call(Hash.CLEAR_AREA, warzones[casewarloc].X, warzones[casewarloc].Y, warzones[casewarloc].Z, 100f, 1, 1, 1,1);

            warblip = World.CreateBlip(warzones[casewarloc]); warblip.Sprite = BlipSprite.Rampage; warblip.Color = BlipColor.Red;

            warblipspawned = true;
        }

        // Within 20 units of the zone the start prompt is shown. warInRange is recomputed on every
        // frame.
        if(gangwarready&&!warstart&&World.GetDistance(playerPed.Position, warzones[casewarloc])<20f)
        {
            UI.ShowSubtitle("press "+gangwar_start+" to start a gang war",10);

            warInRange = true;
        }
        else{warInRange = false;}

        if (warstart||warstop)
        {
            // The wanted level is forced to 0 on every frame while the war or its final phase
            // runs.
            player.WantedLevel = 0;

        }
        if (warstart)
        {
            // Projected profit, as the win pays it: half the pot, less 0.5 % of it for each ally
            // alive. E.g. a total of 20000 with 10 allies gives 9000, minus the investment.
            int total=money+enemymoney;
            decimal dz = (decimal)((100 - friendly.Count) * total) / 200;
            int potenprofit= (int)(Math.Round(dz, 0, MidpointRounding.AwayFromZero))-investment;
            // reward is the same share taken only of the enemy's funds. The profit is shown in red
            // when it falls below that value. For example, with enemymoney 12000 and 10 allies the
            // reward is 5400.
            int reward = (int)(Math.Round((decimal)((100-friendly.Count) * enemymoney)/200, 0, MidpointRounding.AwayFromZero));
           // All HUD items are rebuilt on every frame. Item 14 is set after Draw, so the
           // final-point line appears from the next frame on.
           if (isContainercomplete)
            {
                   gContainer.Items[0] = new UIText( dtitle, new Point(100, 24), 0.4f, Color.DeepSkyBlue, Font.Pricedown, true);
                   gContainer.Items[1] = new UIText("v.s.", new Point(200, 24), 0.4f, Color.LightGray, Font.Pricedown, true);
                   gContainer.Items[2] = new UIText( enemytitle, new Point(300, 24), 0.4f, Color.Crimson, Font.Pricedown, true);
                   gContainer.Items[3] = new UIText( "Allies in action:", new Point(20, 48), 0.4f, Color.LightGray, Font.Pricedown, false);
                   gContainer.Items[4] = new UIText( "Enemies in action:", new Point(20, 72), 0.4f, Color.LightGray, Font.Pricedown, false);
                   gContainer.Items[5] = new UIText( "Total enemies killed:", new Point(20, 96), 0.4f, Color.LightGray, Font.Pricedown, false);
                   gContainer.Items[6] = new UIText( "Money:", new Point(20, 120), 0.4f, Color.LightGray, Font.Pricedown, false);
                   gContainer.Items[7] = new UIText("Potential Profit:", new Point(20, 144), 0.4f, Color.LightGray, Font.Pricedown, false);
                   if(potenprofit<reward)
                   {
                       gContainer.Items[8] = new UIText( potenprofit.ToString(), new Point(200, 144), 0.4f, Color.Red, Font.Pricedown, false);
                   }
                   else{gContainer.Items[8] = new UIText(potenprofit.ToString(), new Point(200, 144), 0.4f, Color.SkyBlue, Font.Pricedown, false);}
                   gContainer.Items[9] = new UIText( "Gang War", new Point(200, 2), 0.4f, Color.LightGray, Font.Pricedown, true);
                   gContainer.Items[10] = new UIText(friendly.Count.ToString(), new Point(200, 48), 0.4f, Color.White, Font.Pricedown, true);
                   gContainer.Items[11] = new UIText(enemy.Count.ToString(), new Point(200, 72), 0.4f, Color.White, Font.Pricedown, true);
                   gContainer.Items[12] = new UIText(money.ToString(), new Point(200, 120), 0.4f, Color.White, Font.Pricedown, true);
                   gContainer.Items[13] = new UIText(totalenemykilled.ToString(), new Point(200, 96), 0.4f, Color.White, Font.Pricedown, true);
                   gContainer.Draw();
                   if(warstop)gContainer.Items[14]=new UIText( "final point reached.", new Point(200, 168), 0.4f, Color.LightGray, Font.Pricedown, true);
            }
           #region battle resources deployment
           // One Random a frame serves the enemy's and the friendly auto-deploy rolls; two seeded
           // from the clock in the same tick would give both sides the same roll.
           System.Random rndm=new System.Random();
           // Enemies deploy only within wartime of the start. The roll takes 141 values, weighted
           // 41, 36, 22, 25 and 17 across assault, tactical, support, sniper and heavy.
           if (Game.GameTime <= gangwarstarttime+wartime)
            {
                if(canenemydeploy)
                {
                    int tempnum = rndm.Next(0, 141);
                    if (tempnum <= 40) { SpawnAssault(0, Foe); enemymoney -= 350; }
                    else if (tempnum > 40 && tempnum <= 76) { SpawnTactical(0, Foe); enemymoney -= 210; }
                    else if (tempnum > 76 && tempnum <= 98) { SpawnSupport(0, Foe); enemymoney -= 325; }
                    else if (tempnum > 98 && tempnum <= 123) { SpawnSniper(0, Foe); enemymoney -= 400; }
                    else { SpawnHeavy(0, Foe); enemymoney -= 750; }
                    Lastenemy = Game.GameTime;
                }


            }

           // The enemy may deploy again 3.5 s after its last deployment, or on every frame while
           // it has 5 or fewer units. After the final point it never deploys.
           if (Game.GameTime > Lastenemy + 3500&&!warstop)
           {
               canenemydeploy = true;
           }
           else if (enemy.Count <= 5&&!warstop) { canenemydeploy = true; }
           else { canenemydeploy = false; }


           // Auto-deploy stops when allies outnumber enemies by more than 10, or when there are
           // more than 25 allies.
           bool crslimit = (friendly.Count - enemy.Count) > 10 || friendly.Count > 25;
           // Auto-deploy rolls every 6 s using the same weights. Each friendly unit costs twice
           // its enemy counterpart; for example, assault costs 700 against 350.
           if (autodeploy&&Game.GameTime>Lastorder+6000&&!crslimit&&!warstop&&canfriendlydeploy)
           {
               int tempnum = rndm.Next(0, 141);
               if (tempnum <= 40) { SpawnAssault(1, Friend); money -= 700; UI.Notify("~b~assault ~w~deployed",false); }
               else if (tempnum > 40 && tempnum <= 76) { SpawnTactical(1, Friend); money -= 420; UI.Notify("~b~tactical ~w~deployed", false); }
               else if (tempnum > 76 && tempnum <= 98) { SpawnSupport(1, Friend); money -= 650; UI.Notify("~b~noob ~w~deployed", false); }
               else if (tempnum > 98 && tempnum <= 123) { SpawnSniper(1, Friend); money -= 800; UI.Notify("~b~sniper ~w~deployed", false); }
               else { SpawnHeavy(1, Friend); money -= 1500; UI.Notify("~b~heavy ~w~deployed", false); }
               Lastorder = Game.GameTime; 
           }
           // A friendly deployment needs 3 s since the last order, money above 0 and fewer than
           // 100 allies.
           if (Game.GameTime > Lastorder + 3000&&money>0&&friendly.Count<100&&!warstop)
           {
               canfriendlydeploy = true;
           }
           else { canfriendlydeploy = false; }

           if(canfriendlydeploy&&!warstop){UI.ShowSubtitle("deploy available", 10);}
           else if(!canfriendlydeploy&&!warstop){UI.ShowSubtitle("soldier deployed, wait for 3 sec...",10);}

           #endregion
           #region final boss and gang war end condition
           // The final phase starts when time runs out with money left, or when either side's
           // funds drop below 420, the price of the cheapest friendly unit. FinalBoss is called on
           // each frame while warstop is false.
           if(Game.GameTime>gangwarstarttime+wartime&&money>0&&!warstop)
           {
               FinalBoss();
           }
           else if (money<420&&!warstop)
           {
               FinalBoss();
           }
           else if(enemymoney<420&&!warstop){FinalBoss();}
           if (warstop)
           {
               // The war is won when fewer than 2 enemies remain. For example, money 8000,
               // enemymoney 12000, 10 allies and investment 5000 give 9000 − 5000 = 4000 shown,
               // and 9000 paid in total once the investment is returned.
               if (enemy.Count() < 2)
               {
                   decimal dw = (decimal)((100 - friendly.Count) * (money+enemymoney))/200;
                   int wonreward = (int)(Math.Round(dw, 0, MidpointRounding.AwayFromZero)) - investment;
                   player.Money += wonreward;
                   player.Money += investment;
                   UI.ShowSubtitle("You WON! total gain: ~g~$" + wonreward, 12000);
                   end();
               }
               else if (friendly.Count() <= 0)
               {
                   UI.ShowSubtitle("You LOST!", 10000);
                   end();
               }

           }


           #endregion
        }

        #region enemy and friendly killed counter
        // These counters run on every frame, even outside a war. Each dead ally adds 700 to the
        // enemy's funds, and each dead enemy adds 500 to money and one to the kill count.
        for (int i = 0; i < friendly.Count; i++)
        {
            if (friendly[i] != null && friendly[i].Exists() && friendly[i].IsDead)
            {
                friendly[i].Task.ClearAll(); friendly[i].MarkAsNoLongerNeeded(); friendly[i].CurrentBlip.Remove(); friendly.RemoveAt(i); i--; enemymoney += 700;
            }
        }
        for (int i = 0; i < enemy.Count; i++)
        {
            if (enemy[i] != null && enemy[i].Exists() && enemy[i].IsDead)
            {
                enemy[i].Task.ClearAll(); enemy[i].MarkAsNoLongerNeeded(); enemy[i].CurrentBlip.Remove(); enemy.RemoveAt(i); i--; money += 500;totalenemykilled+=1;

            }
        }
        #endregion
        #endregion

    }

}
