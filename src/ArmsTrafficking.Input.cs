/*
 * Routes key releases to the arms-deal and gang-war actions and holds small handler objects that
 * pass menu events back to the owning script. OnKeyUp tests each key against shared flags such as
 * deal, spooked, InRange and warstart, so a key bound to more than one action runs every matching
 * branch. Cancelling a deal returns the dealer and the vehicle to the game through DealerLeave.
 * Each handler class must have its owner set before it is hooked to a menu event, because it reads
 * and writes the owner's fields directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Media;
using GTA;
using Armstrading;
using GTA.Native;
using GTA.Math;
using NativeUI;
using iFruitAddon2;

public partial class ArmsTrafficking : Script
{
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        // NumPad5 plays the navigation sound only while a menu is active.
        if (View.ActiveMenus != 0 && e.KeyCode == Keys.NumPad5)
            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET", false);
        if (keypressmethod && e.KeyCode == arrange_key && !deal) //pressmethod only control
            arrange();
        // Cancelling needs a live dealer who is not spooked. It does not check deal, and it always
        // clears deal at the end.
        if (e.KeyCode == cancel_key && ispedalive(Dealer) && !spooked)
        {
            _pool.CloseAllMenus();
            Veh0.CloseDoor(VehicleDoor.BackLeftDoor,true);
            Veh0.CloseDoor(VehicleDoor.BackRightDoor,true);
            Veh0.CloseDoor(VehicleDoor.Trunk,true);
            UI.Notify("The deal was cancelled");
            DealerLeave();
            deal = false;
        }

        if (e.KeyCode == Keys.E)
        {
            // The main menu opens only when the player is in range, on foot and has no menu open.
            if (InRange && !playerPed.IsInVehicle() && !_pool.IsAnyMenuOpen())
            {
                mainmenu.Visible = true;
            }
        }
        if (e.KeyCode == enable_BS && HaveBS)
        {
            BullShark();
        }

        //Gang war
        if (e.KeyCode == gangwar_start)
        {
            // All three flags must hold. Setting warstart and clearing gangwarready stops a second
            // press from starting another war.
            if (warInRange && gangwarready && !warstart)
            {
                warblip.Remove();
                warstart = true;
                gangwarready = false;
                warstop = false;
                warblipspawned = false;
                autodeploy = false;
                SoldierMenu();
                UI.Notify("Press " + gangwar_menu + " to select soldiers to deploy");
                // All three timers start from the current game time.
                Lastenemy = Game.GameTime;
                Lastorder = Game.GameTime;
                gangwarstarttime = Game.GameTime;
                Function.Call((Hash)0x3DACA8DDC6FD4980, player, true);
                // Hate is set in both directions so each group attacks the other.
                Enemygroup = World.AddRelationshipGroup("Enemy Gang");
                World.SetRelationshipBetweenGroups(Relationship.Hate, playerRgroup, Enemygroup);
                World.SetRelationshipBetweenGroups(Relationship.Hate, Enemygroup, playerRgroup);
                //initialize foe and friends
                SpawnTactical(0, Foe);
                // Foes total ten units: four tactical, four assault and two snipers, each spawned
                // with 0 and Foe.
                SpawnTactical(0, Foe);
                SpawnAssault(0, Foe);
                SpawnAssault(0, Foe);
                SpawnSniper(0, Foe);
                SpawnTactical(0, Foe);
                SpawnTactical(0, Foe);
                SpawnAssault(0, Foe);
                SpawnAssault(0, Foe);
                SpawnSniper(0, Foe);
                // Friends copy the foe line-up, ten units spawned with 1 and Friend.
                SpawnTactical(1, Friend);
                SpawnTactical(1, Friend);
                SpawnAssault(1, Friend);
                SpawnAssault(1, Friend);
                SpawnSniper(1, Friend);
                SpawnTactical(1, Friend);
                SpawnTactical(1, Friend);
                SpawnAssault(1, Friend);
                SpawnAssault(1, Friend);
                SpawnSniper(1, Friend);
            }
        }
        // The deploy menu reopens only while the war runs and the menu is not already open.
        if (e.KeyCode == gangwar_menu && warstart && !warstop)
        {
            if (!isdeployopen)
                SoldierMenu();
        }

        // Clearing isdeployopen lets the gang-war menu key open the deploy menu again.
        if (isdeployopen && e.KeyCode == Keys.NumPad0)
        {
            isdeployopen = false;
            View.RemoveMenu(soldiermenu);
        }
    }

    private void DealerLeave()
    {
        Vector3 dealerspawn = new Vector3(240.312f, 356.329f, 105.597f);
        dealblip.Remove();
        Dealer.Task.ClearAllImmediately();
        // The dealer drives Veh0 to the fixed point within a radius of 5 at speed 40. The driving
        // style is set after the task is given.
        Dealer.Task.DriveTo(Veh0, dealerspawn, 5, 40);
        Dealer.DrivingStyle = DrivingStyle.Rushed;
        // Keeping the task lets the drive continue after the dealer and Veh0 are marked no longer
        // needed and left for the game to clean up.
        Function.Call(Hash.SET_PED_KEEP_TASK, Dealer, true);
        Dealer.MarkAsNoLongerNeeded();
        Veh0.MarkAsNoLongerNeeded();
    }

    class AutoDeployHandler
    {
        /// <summary>
        /// The sender's type is checked, but the value comes from this stored toggle.
        /// </summary>
        public GTA.MenuToggle toggle;
        public ArmsTrafficking owner;

        public void OnToggled(object sender, EventArgs args)
        {
            if (sender is GTA.MenuToggle)
                owner.autodeploy = toggle.Value;
        }
    }

    class EnhancedAmmoHandler
    {
        public bool paid;
        public ArmsTrafficking owner;

        public void OnCheckboxChanged(UIMenuCheckboxItem sender, bool check)
        {
            // EnhAmmo follows the checkbox only once the upgrade is paid for or can be; paid stays
            // false until a charge goes through, so a later check charges again.
            owner.EnhAmmo = check && (paid || owner.CanAfford(5000));
            if (owner.EnhAmmo)
            {
                UI.Notify("~b~enhenced ammo ~w~aquired");
                if (!paid) {
                    owner.Pay(5000);
                    paid = true;  
                }
            }
            else
                UI.Notify("enhenced ammo disabled");
        }
    }

    class SellHandler
    {
        public UIMenuListItem SellChoice;
        public UIMenuListItem AmmoAmountChoice;
        public ArmsTrafficking owner;

        /// <summary>
        /// Index 0 of SellChoice sells the whole current weapon for owner.price. Any other index
        /// sells the ammo amount picked in AmmoAmountChoice.
        /// </summary>
        public void OnItemSelected(UIMenu sendermenu, UIMenuItem item)
        {
            if (SellChoice.Index == 0)
            {
                if (owner.currentWpHash != WeaponHash.Unarmed)
                {
                    owner.playerPed.Weapons.Remove(owner.currentWp);
                    owner.Sell(owner.price);
                    UI.Notify("Weapon Sold!");
                }
                else
                {
                    UI.Notify("You can't just sell your fists!");
                }
            }
            else
            {
                if (owner.currentWpHash != WeaponHash.Unarmed)
                {
                    int num = owner.currentWp.Ammo;
                    // A sale goes through only when enough ammo remains. With 100 rounds and 30
                    // chosen, 70 are left. With 20 rounds and 30 chosen, nothing happens and no
                    // message is shown.
                    if (!(num - (int)AmmoAmountChoice.IndexToItem(AmmoAmountChoice.Index) < 0))
                    {
                        owner.currentWp.Ammo = num - (int)AmmoAmountChoice.IndexToItem(AmmoAmountChoice.Index);
                        // The price is the amount times ammoprice, cast to int, so 30 rounds at
                        // 1.5 gives 45.
                        int tempprice = (int)((float)AmmoAmountChoice.IndexToItem(AmmoAmountChoice.Index) * owner.ammoprice);
                        owner.Sell(tempprice);
                        UI.Notify("ammo sold!");
                    }
                }
                else
                {
                    UI.Notify("You can't just sell your fists!");
                }
            }
        }
    }
}
