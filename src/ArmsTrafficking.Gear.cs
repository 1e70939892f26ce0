/*
 * Game-script logic for player gear: key presses go to the NativeUI menu pool, BullShark applies a
 * one-time set of player buffs, and Armour changes the player's outfit or model and fills the
 * armour. Both abilities are guarded by boolean fields (bsActivated, hasarmor): once a field is
 * true, later calls are refused. Armour first copies the ped's current component and prop indices
 * into fields, then overwrites them. It branches on whether the ped is one of the three story
 * models, and only non-story peds are swapped to a fixed model.
 */
using GTA;
using GTA.Native;
using NativeUI;
using System.Windows.Forms;
using System.Xml.Linq;
using iFruitAddon2;

    public partial class ArmsTrafficking : Script
    {
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Passes every key press to the menu pool so that open NativeUI menus can react to the
            // keyboard.
            _pool.ProcessKey(e.KeyCode);
        }
        private void BullShark()
        {
            // Does nothing once bsActivated is true.
            if (bsActivated == false)
            {
                if (enable_bullshark_sceenfx)
                {
                    // Starts the screen effect with a 300000 ms duration and the looped flag set.
                    Function.Call(Hash._START_SCREEN_EFFECT, "RaceTurbo", 300000, true);
                }
                // Sets the weapon defense modifier only when armour is at most 100, so a fully
                // armoured player skips it.
                if (playerPed.Armor <= 100)
                {
                    Function.Call(Hash.SET_PLAYER_WEAPON_DEFENSE_MODIFIER, player, 20);
                }
                playerPed.MaxHealth = 200;
                // Spawns a standard health pickup half a unit above the player's current position.
                Function.Call(Hash.CREATE_AMBIENT_PICKUP, Function.Call<float>(Hash.GET_HASH_KEY, "PICKUP_HEALTH_STANDARD"), playerPed.Position.X, playerPed.Position.Y, playerPed.Position.Z + 0.5f, 0, 3000, 1, 0, 1);
                Function.Call(Hash.SET_PLAYER_MELEE_WEAPON_DAMAGE_MODIFIER, player, 50);
                Function.Call(Hash.SET_ENTITY_PROOFS, playerPed, false, true, false, true, true, false, false, true);
                Function.Call(Hash.SET_RUN_SPRINT_MULTIPLIER_FOR_PLAYER, player, 1.2f);
                Function.Call(Hash.SET_SWIM_MULTIPLIER_FOR_PLAYER, player, 1.2f);
                // Stores the activation moment in game-time milliseconds.
                acttime = Game.GameTime;
                UI.Notify("~b~bullshark testosterone ~w~activated");
                bsActivated = true;
            }
        }
        private void Armour()
        {
            // Runs only while hasarmor is false; otherwise the else branch notifies the player and
            // changes nothing.
            if(hasarmor==false)
            { 
            // Re-reads the character so the snapshot below describes the current ped.
            playerPed = Game.Player.Character;
            pedtemp = playerPed.Model;
            // Records the drawable and texture indices of several component slots and prop slot 0.
            // This happens before any slot is overwritten below.
            upperdrawable = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed, 3);
            uppertexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, playerPed, 3);
            lowerdrawable = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed, 4);
            lowertexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, playerPed, 4);
            hands = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed, 5);
            accessory = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed, 8);
            accessory2 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed, 9);
            shoes = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed, 6);
            headdrawable = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed, 0);
            headtexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, playerPed, 0);
            helmet = Function.Call<int>(Hash.GET_PED_PROP_INDEX, playerPed, 0);
            bearddrawable = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed, 1);
            beardtexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, playerPed, 1);
            hairdrawable = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, playerPed, 2);
            hairtexture = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, playerPed, 2);

            // This branch is taken only when the model matches none of player_zero, player_one or
            // player_two.
            if (Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) != Function.Call<int>(Hash.GET_HASH_KEY, "player_zero") && Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) != Function.Call<int>(Hash.GET_HASH_KEY, "player_one") && Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) != Function.Call<int>(Hash.GET_HASH_KEY, "player_two"))
            {
                    // The model swap sits between checkweapon() and readdwep().
                    checkweapon();
                    var tempModel = new Model(193469166);
                    // Asks for the model with a 500 ms request timeout. The swap runs only if the
                    // model exists and is valid.
                    tempModel.Request(500);
                    if (tempModel.IsInCdImage && tempModel.IsValid)
                    {
                        while (!tempModel.IsLoaded) Script.Wait(100);
                        Function.Call(Hash.SET_PLAYER_MODEL, Game.Player, tempModel.Hash);
                        Function.Call(Hash.SET_PED_DEFAULT_COMPONENT_VARIATION, Game.Player.Character);
                    }
                    // Releases the script's hold on the model whether or not the swap happened.
                    tempModel.MarkAsNoLongerNeeded();
                    // SET_PLAYER_MODEL gives the player a new ped, so the old reference would no
                    // longer be the player's character.
                    playerPed = Game.Player.Character;

                    // Sets fixed drawables on the new model for slots 0–4, 9 and 6, each with
                    // texture 0 and palette 2, and a prop in slot 0.
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 0, 6, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 1, 1, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 2, 0, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 3, 1, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 4, 1, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 9, 1, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 6, 1, 0, 2);
                    Function.Call(Hash.SET_PED_PROP_INDEX, playerPed, 0, 5, 0, 2);

                    readdwep();
                }
            else if(Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) == Function.Call<int>(Hash.GET_HASH_KEY, "player_zero") ||
                Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) == Function.Call<int>(Hash.GET_HASH_KEY, "player_one") ||
                Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) == Function.Call<int>(Hash.GET_HASH_KEY, "player_two"))
            {
                // Each story model gets its own preset for torso, legs, hands, slot 8, feet and
                // head prop. player_one also sets slot 9.
                if(Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) == Function.Call<int>(Hash.GET_HASH_KEY, "player_zero"))
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 3, 5, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 4, 5, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 5, 1, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 8, 5, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 6, 17, 0, 2);
                    Function.Call(Hash.SET_PED_PROP_INDEX, playerPed, 0, 26, 0, 2);
                }
                else if(Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) == Function.Call<int>(Hash.GET_HASH_KEY, "player_one"))
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 3, 22, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 4, 4, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 5, 4, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 8, 0, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 9, 3, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 6, 6, 0, 2);
                    Function.Call(Hash.SET_PED_PROP_INDEX, playerPed, 0, 21, 0, 2);
                }
                else if(Function.Call<int>(Hash.GET_ENTITY_MODEL, playerPed) == Function.Call<int>(Hash.GET_HASH_KEY, "player_two"))
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 3, 2, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 4, 2, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 5, 5, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 8, 2, 0, 2);
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, playerPed, 6, 9, 0, 2);
                    Function.Call(Hash.SET_PED_PROP_INDEX, playerPed, 0, 24, 0, 2);
                }
            }

            // Refreshes player and playerPed so the calls below target the current ped, even after
            // a model swap.
            player = Game.Player;
            playerPed = Game.Player.Character;

            // Uses the same proof call as BullShark but leaves the fourth flag off.
            Function.Call(Hash.SET_ENTITY_PROOFS, playerPed,false,true,false,false,true,false, false, true);
            Function.Call(Hash.SET_PLAYER_MAX_ARMOUR, player, 2700);
            // Yields one frame between setting the maximum and reading it back.
            Script.Wait(0);
            // Adds the gap between max and current armour, so armour ends exactly at the maximum.
            // For example, a max of 2700 and a current armour of 300 adds 2400.
            Function.Call(Hash.ADD_ARMOUR_TO_PED, playerPed, Function.Call<int>(Hash.GET_PLAYER_MAX_ARMOUR, player) - Function.Call<int>(Hash.GET_PED_ARMOUR, playerPed));
            UI.Notify("~b~full-armor ~w~aquired");
                hasarmor = true;
            }
            else
            {
                UI.Notify("you already have one");
            }
        }

        }
