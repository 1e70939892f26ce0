/*
 * Spawns soldiers for both sides of a gang war and tears the war down afterwards. SpawnGod and
 * SpawnDrkPunk follow one pattern: pick a position from the current war location, create a ped
 * from model_names, arm it and give it a blip. They then put it in the enemy or player
 * relationship group, set it fighting and add it to the enemy or friendly list. A relationship of
 * 0 selects the enemy side and any other value the friendly side. end resets the war fields and
 * releases the tracked peds.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using GTA;
using GTA.Native;
using GTA.Math;
using NativeUI;
using iFruitAddon2; //iFruit

public partial class ArmsTrafficking : Script
{
    /// <summary>
    /// Spawns the strong variant: 999 health, 200 armor, 95 accuracy, no ragdoll, and one randomly
    /// chosen rifle with 5000 rounds.
    /// </summary>
    private void SpawnGod(int relationship, int Case)
    {
        Random r = new Random();
        WeaponHash[] westor = new WeaponHash[]{
            WeaponHash.AdvancedRifle,
            WeaponHash.BullpupRifle,
            WeaponHash.CarbineRifle,
            WeaponHash.SpecialCarbine
        };
            
        Vector3 position;
        if (relationship == 0)
        {
            // Each war location owns four consecutive enemyspawns entries; with casewarloc 2 the
            // upper-exclusive range 8..12 picks index 8, 9, 10 or 11.
            position = enemyspawns[r.Next(casewarloc * 4, (casewarloc * 4) + 4)];
            // Rerolls among those four points until one lies at least 7 units from the player.
            while(World.GetDistance(playerPed.Position, position) < 7f)
            {
                position = enemyspawns[r.Next(casewarloc * 4, (casewarloc * 4) + 4)];
            }  
        }
        else
        {
            // Friendly soldiers all appear at the single warzones point for the location.
            position = warzones[casewarloc];
        }
        // model_names holds three models per Case; this uses offset 2, while SpawnDrkPunk uses
        // offset 0.
        Ped soldier = World.CreatePed(model_names[(Case * 3) + 2], position);
        soldier.Health = 999;
        soldier.Armor = 200;
        soldier.Accuracy = 95;
        soldier.CanRagdoll = false;
        soldier.AlwaysDiesOnLowHealth = false;
        soldier.FiringPattern = FiringPattern.DelayFireByOneSec;
            
        // The upper bound of 4 is exclusive, so the index covers all four westor rifles.
        int randweapon = r.Next(0, 4);
        soldier.Weapons.Give(westor[randweapon], 5000, true, true);
        soldier.Weapons.Give(westor[randweapon], 5000, true, true);
        soldier.AddBlip();
        soldier.CurrentBlip.Color = BlipColor.White;
        if (relationship == 0)
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, soldier.Handle, Enemygroup);
            soldier.Task.FightAgainstHatedTargets(2000f);
            soldier.AlwaysKeepTask = true;
            enemy.Add(soldier);
                
        }
        else
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, soldier.Handle, playerRgroup);
            soldier.Task.FightAgainstHatedTargets(2000f);
            soldier.AlwaysKeepTask = true;
            friendly.Add(soldier);
            // Friendly strong soldiers get the Rampage sprite, which sets them apart on the map
            // from enemy ones that keep the default sprite.
            soldier.CurrentBlip.Sprite = BlipSprite.Rampage;
            soldier.CurrentBlip.Color = BlipColor.White;

        }
    }
    /// <summary>
    /// Spawns the weak variant: 100 health, 100 armor, 10 accuracy, and two random picks from six
    /// melee weapons and pistols with 100 rounds each; only the second pick is equipped at once.
    /// </summary>
    private void SpawnDrkPunk(int relationship, int Case)
    {
        Random r = new Random();
        WeaponHash[] westor = new WeaponHash[]{
            WeaponHash.Bat,
            WeaponHash.Knife,
            WeaponHash.SNSPistol,
            WeaponHash.VintagePistol,
            WeaponHash.Pistol,
            WeaponHash.CombatPistol
        };
        Vector3 position;
        if (relationship == 0)
        {
            position = enemyspawns[r.Next(casewarloc * 4, (casewarloc * 4) + 4)];
            while(World.GetDistance(playerPed.Position, position) < 7f)
            {
                position = enemyspawns[r.Next(casewarloc * 4, (casewarloc * 4) + 4)];
            }  
        }
        else
        {
            position = warzones[casewarloc];
        }
        Ped soldier = World.CreatePed(model_names[(Case * 3)], position);
        soldier.Health = 100;
        soldier.Armor = 100;
        soldier.Accuracy = 10;
        // The two draws are independent and can land on the same weapon.
        soldier.Weapons.Give(westor[r.Next(0, 6)], 100, false, true);
        soldier.Weapons.Give(westor[r.Next(0, 6)], 100, true, true);
        soldier.AddBlip();
        if (relationship == 0)
        {
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, soldier.Handle, Enemygroup);
            soldier.Task.FightAgainstHatedTargets(2000f);
            soldier.AlwaysKeepTask = true;
            enemy.Add(soldier);
        }
        else
        {
            
            Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, soldier.Handle, playerRgroup);
            soldier.Task.FightAgainstHatedTargets(2000f);
            soldier.AlwaysKeepTask = true;
            friendly.Add(soldier);
            soldier.CurrentBlip.Color = BlipColor.Blue;

        }
    }
    /// <summary>
    /// Restores the war fields and money to their starting values, closes all menus, and releases
    /// each tracked ped that still exists.
    /// </summary>
    private void end()
    {
        Friend = 100;
        Foe = 100;
        casewarloc = 100;
        Lastorder = 0;
        Lastenemy = 0;
        gangwarstarttime = 0;
        canfriendlydeploy = true;
        canenemydeploy = true;
        gangwarready = false;
        warstart = false;
        warstop = false;
        warInRange = false;
        isContainercomplete = false;
        money = 20000;
        enemymoney = 30000;
        totalenemykilled = 0;
        View.CloseAllMenus();
        for (int x = 0; x < friendly.Count; x++)
        {
            if (friendly[x] != null && friendly[x].Exists())
            {
                friendly[x].Task.ClearAll();
                friendly[x].MarkAsNoLongerNeeded();
                friendly[x].CurrentBlip.Remove();
                // The x-- after RemoveAt steps back so that the element shifted into slot x is not
                // skipped.
                friendly.RemoveAt(x);
                x--;
            }
        }
        for (int x = 0; x < enemy.Count; x++)
        {
            if (enemy[x] != null && enemy[x].Exists())
            {
                enemy[x].Task.ClearAll();
                enemy[x].MarkAsNoLongerNeeded();
                enemy[x].CurrentBlip.Remove();
                enemy.RemoveAt(x);
                x--;
            }
        }
    }
}
