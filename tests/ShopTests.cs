/*
 * Drives the arms dealer's shop through its menu and checks prices, deliveries and timed effects
 * against the game state. A test starts a game, opens the dealer's menu with OpenShop, picks items
 * with Choose, and reads the results from several places. These are printed notifications, the
 * player's money, armour and health, the world's pickups, peds and vehicles, and the log of native
 * calls. Prices are deduced from the money left: a test often sets money one below a price to see
 * the refusal, then enough to buy.
 */
using System.Linq;
using GTA;
using GTA.Math;
using GTA.Native;
using Xunit;

public class ShopTests : ScriptTest
{
    /// <summary>
    /// Point 3.2 units behind and 0.2 below the first vehicle in the world, in that vehicle's own
    /// frame; bought pickups are expected within 0.01 of it.
    /// </summary>
    static Vector3 DealSpot => World.Vehicles.First().GetOffsetInWorldCoords(new Vector3(0f, -3.2f, -0.2f));
    /// <summary>
    /// Reads the player ped's drawable for a clothing component; component 3 is expected to be 5
    /// while the heavy suit is worn and 0 after it breaks.
    /// </summary>
    static int Drawable(int component) => Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Me, component);
    static int MaxArmour => Function.Call<int>(Hash.GET_PLAYER_MAX_ARMOUR, Player);
    /// <summary>
    /// Converts the weapon name to its hash with GET_HASH_KEY before asking whether the player ped
    /// holds it.
    /// </summary>
    static bool HasWeapon(string name) => Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, Me, Function.Call<int>(Hash.GET_HASH_KEY, name));
    /// <summary>
    /// Value passed by the most recent recorded native call with this hash, taken from its second
    /// argument; 1 means a modifier was reset, and with no such call Last throws instead of giving
    /// a default.
    /// </summary>
    static float LastModifier(Hash hash) => Function.Calls.Last(c => c.Hash == hash).Arguments[1].AsFloat();

    [Fact]
    public void TheCreditCardPaysForAnything()
    {
        Start();
        OpenShop();
        // With only 10 in hand, the suit is still bought once the card is on, and the balance
        // stays untouched.
        Run("money 10");
        Choose("Pay With Credit Card");
        AssertSeen("[notify] credit card enabled");
        Choose("Miscellaneous", "Enhanced Heavy Suit");
        Assert.Equal(2700, Me.Armor);
        Assert.Equal(10, Player.Money);
        // NumPad0 has to bring back the menu holding the card item, since Choose fails when the
        // text is not in the open menu; with the card off, the health pack is charged from 1000,
        // leaving 970.
        Run("key NumPad0", "money 1000");
        Choose("Pay With Credit Card");
        AssertSeen("[notify] credit card disabled");
        Choose("Miscellaneous", "Health Pack");
        Assert.Equal(970, Player.Money);
    }

    [Fact]
    public void MiscellaneousPickupsLieAtTheDealSpot()
    {
        Start();
        OpenShop();
        Choose("Miscellaneous", "Health Pack", "Body Armor", "Petrol Can");
        // Pickups are listed in purchase order, and the balance drops by 30, 100 and 80 from the
        // starting 100000.
        Assert.Equal(new[] { "PICKUP_HEALTH_STANDARD", "PICKUP_ARMOUR_STANDARD", "PICKUP_WEAPON_PETROLCAN" }, World.Pickups.Select(p => p.Name));
        Assert.All(World.Pickups, p => Assert.True(World.GetDistance(p.Position, DealSpot) < 0.01f));
        Assert.Equal(100000 - 30 - 100 - 80, Player.Money);
    }

    [Fact]
    public void TheHeavySuitArmoursAStoryCharacterUntilItBreaks()
    {
        Start();
        OpenShop();
        // 7199 is one short of the 7200 price, which the later balance of 20000 - 7200 = 12800
        // confirms.
        Run("money 7199");
        Choose("Miscellaneous", "Enhanced Heavy Suit");
        AssertSeen("[notify] you can't afford it");
        Assert.Equal(0, Me.Armor);
        Run("money 20000");
        Choose("Enhanced Heavy Suit");
        AssertSeen("[notify] ~b~full-armor ~w~aquired");
        Assert.Equal(new Model("player_zero").Hash, Me.Model.Hash);
        Assert.Equal(5, Drawable(3));
        // Armour is checked only after a 100 ms wait, so the 2700 value is expected to land on a
        // later tick than the purchase.
        Run("wait 100");
        Assert.Equal(2700, Me.Armor);
        Assert.Equal(2700, MaxArmour);
        // A second purchase while the suit is worn is refused and not charged.
        Choose("Enhanced Heavy Suit");
        AssertSeen("[notify] You are already wearing!");
        Assert.Equal(12800, Player.Money);

        // Taking exactly the suit's 2700 damage breaks it, and the drawable and the 100 maximum
        // armour come back.
        Run("hurt 2700", "wait 100");
        AssertSeen("[notify] the armor suit is broken!");
        Assert.Equal(0, Drawable(3));
        Assert.Equal(100, MaxArmour);
    }

    [Fact]
    public void TheHeavySuitChangesAnyOtherModelAndGivesItsWeaponsBack()
    {
        Start();
        // Switching to a non-story model before the purchase checks that the suit swaps the model
        // and carries the pistol and at least its 50 rounds across.
        Function.Call(Hash.SET_PLAYER_MODEL, Player, new Model("a_m_y_hipster_01").Hash);
        Run("give WEAPON_PISTOL 50");
        OpenShop();
        Choose("Miscellaneous", "Enhanced Heavy Suit");
        Assert.Equal(193469166, Me.Model.Hash);
        Assert.True(HasWeapon("WEAPON_PISTOL"));
        Assert.True(50 <= Function.Call<int>(Hash.GET_AMMO_IN_PED_WEAPON, Me, Function.Call<int>(Hash.GET_HASH_KEY, "WEAPON_PISTOL")));
        Assert.Equal(2700, Me.Armor);

        // When the suit breaks, the earlier model returns with the pistol still held.
        Run("hurt 2700", "wait 100");
        AssertSeen("[notify] the armor suit is broken!");
        Assert.Equal(new Model("a_m_y_hipster_01").Hash, Me.Model.Hash);
        Assert.True(HasWeapon("WEAPON_PISTOL"));
    }

    [Fact]
    public void DyingInTheHeavySuitLosesIt()
    {
        Start();
        OpenShop();
        Choose("Miscellaneous", "Enhanced Heavy Suit");
        // 5000 damage exceeds the 2700 armour, so the player dies; only the loss message appears,
        // not the broken one, and the maximum armour is reset.
        Run("hurt 5000", "wait 100");
        AssertSeen("[notify] you lost the armor suit!");
        Assert.Equal(0, Seen("the armor suit is broken!"));
        Assert.Equal(100, MaxArmour);
    }

    [Fact]
    public void EnhancedAmmunitionFollowsTheBoxAndIsChargedOnce()
    {
        Start();
        OpenShop();
        // 4999 is one short of the 5000 price; the refused item stays unchecked, and neither the
        // ammo nor the damage modifier of 1 changes.
        Run("money 4999", "give WEAPON_PISTOL 100");
        Choose("Miscellaneous", "Enhanced Ammunition");
        AssertSeen("[notify] you can't afford it");
        AssertSeen("  > [ ] Enhanced Ammunition");
        Assert.Equal(100, Me.Weapons.Current.Ammo);
        Assert.Equal(1f, LastModifier(Hash.SET_PLAYER_WEAPON_DAMAGE_MODIFIER));
        Run("money 10000");
        // Each later selection toggles the checkbox between modifiers 3 and 1, while the 5000 paid
        // the first time is never charged again.
        Choose("Enhanced Ammunition");
        Assert.Equal(5000, Player.Money);
        Assert.Equal(3f, LastModifier(Hash.SET_PLAYER_WEAPON_DAMAGE_MODIFIER));
        Choose("Enhanced Ammunition");
        Assert.Equal(1f, LastModifier(Hash.SET_PLAYER_WEAPON_DAMAGE_MODIFIER));
        Choose("Enhanced Ammunition");
        Assert.Equal(3f, LastModifier(Hash.SET_PLAYER_WEAPON_DAMAGE_MODIFIER));
        Assert.Equal(5000, Player.Money);
    }

    [Fact]
    public void BullSharkBoostsThePlayerForItsTime()
    {
        // The effect lasts 5000 ms here; 7499 is one short of the 7500 price, and 20000 - 7500
        // leaves 12500 once the duplicate buy is refused.
        Start("bull_shark_time=5000");
        OpenShop();
        Run("money 7499");
        Choose("Miscellaneous", "BullShark Testosterone");
        AssertSeen("[notify] you can't afford it");
        Run("money 20000");
        Choose("BullShark Testosterone", "BullShark Testosterone");
        AssertSeen("press B to activate.");
        AssertSeen("[notify] You already have one!");
        AssertSeen("[draw] BS");
        Assert.Equal(12500, Player.Money);

        // Activating with B applies the screen effect, 1.2 sprint and swim multipliers, a defence
        // modifier of 20, 200 maximum health and a health pickup.
        Run("key B", "wait 100");
        AssertSeen("[notify] ~b~bullshark testosterone ~w~activated");
        Assert.Contains(Function.Calls, c => c.Hash == Hash._START_SCREEN_EFFECT);
        Assert.Equal(1.2f, LastModifier(Hash.SET_RUN_SPRINT_MULTIPLIER_FOR_PLAYER));
        Assert.Equal(1.2f, LastModifier(Hash.SET_SWIM_MULTIPLIER_FOR_PLAYER));
        Assert.Equal(20f, LastModifier(Hash.SET_PLAYER_WEAPON_DEFENSE_MODIFIER));
        Assert.Equal(200, Me.MaxHealth);
        Assert.Contains(World.Pickups, p => p.Name == "PICKUP_HEALTH_STANDARD");
        // 100 + 4800 = 4900 ms is still inside the 5000 ms window; another 300 ms passes it, and
        // every checked modifier goes back to 1.
        Run("wait 4800");
        Assert.Equal(0, Seen("deactivated"));
        Run("wait 300");
        AssertSeen("[notify] bull shark testosterone deactivated");
        Assert.Equal(1f, LastModifier(Hash.SET_RUN_SPRINT_MULTIPLIER_FOR_PLAYER));
        Assert.Equal(1f, LastModifier(Hash.SET_PLAYER_MELEE_WEAPON_DAMAGE_MODIFIER));
        Assert.Equal(1f, LastModifier(Hash.SET_PLAYER_WEAPON_DEFENSE_MODIFIER));
    }

    [Fact]
    public void BullSharkWithoutScreenEffectEndsWhenThePlayerDies()
    {
        // With the screen effect setting off, no effect call is made; the death message is spelled
        // differently from the timeout one, and Contains is case-sensitive, so this checks the
        // death path.
        Start("enable_bullshark_screenfx=false");
        OpenShop();
        Choose("Miscellaneous", "BullShark Testosterone");
        Run("key B", "wait 100");
        Assert.DoesNotContain(Function.Calls, c => c.Hash == Hash._START_SCREEN_EFFECT);
        Run("hurt 1000", "wait 100");
        AssertSeen("[notify] Bull Shark testosterone deactivated");
        Assert.Equal(1f, LastModifier(Hash.SET_RUN_SPRINT_MULTIPLIER_FOR_PLAYER));
    }

    [Fact]
    public void GuardsComeInThreesUpToSix()
    {
        Start();
        OpenShop();
        // 5599 is one short of 5600; a second order while the first is on its way is refused and
        // not charged.
        Run("money 5599");
        Choose("Miscellaneous", "Personal Protection");
        AssertSeen("[notify] you can't afford it");
        Run("money 100000");
        Choose("Personal Protection");
        AssertSeen("[notify] ~b~Guards ~w~on their way.");
        Choose("Personal Protection");
        AssertSeen("[notify] please wait for ~b~your order ~w~to arrive !");
        Assert.Equal(100000 - 5600, Player.Money);
        // Delivery takes up to 30000 ms, and each batch adds three group members.
        StepAside();
        Run("wait 30000");
        AssertSeen("[notify] the ~b~guards ~w~have arrived!");
        Assert.Equal(3, Function.Calls.Count(c => c.Hash == Hash.SET_PED_AS_GROUP_MEMBER));
        BackToTheDealer();
        Choose("Miscellaneous", "Personal Protection");
        StepAside();
        Run("wait 30000");
        Assert.Equal(2, Seen("have arrived!"));
        BackToTheDealer();
        // A third batch would pass six guards, so only two batches are charged, 2 × 5600 = 11200.
        Choose("Miscellaneous", "Personal Protection");
        AssertSeen("[notify] maximum 6 guards.");
        Assert.Equal(100000 - 11200, Player.Money);
    }

    [Fact]
    public void DeadAndFarGuardsAreDroppedAndDyingEndsThem()
    {
        Start();
        OpenShop();
        Choose("Miscellaneous", "Personal Protection");
        StepAside();
        Run("wait 30000");
        // Guards are found by their armour blip on the map; each check below waits one tick for
        // the script to release a guard.
        Ped[] guards = World.Peds.Where(p => p.CurrentBlip.IsOnMap && p.CurrentBlip.Sprite == BlipSprite.Armor).ToArray();
        Assert.Equal(3, guards.Length);
        guards[0].ApplyDamage(10000, null);
        Run("wait 100");
        Assert.False(guards[0].IsPersistent);
        Assert.True(guards[1].IsPersistent);
        // Moving a guard to a far point drops him just as a death does, while the third guard
        // stays until the player dies.
        guards[1].Position = new Vector3(5000f, 5000f, 0f);
        Run("wait 100");
        Assert.False(guards[1].IsPersistent);
        Assert.True(guards[2].IsPersistent);
        Run("hurt 1000", "wait 100");
        AssertSeen("[notify] The ~b~Guards ~w~had done their best!");
        Assert.False(guards[2].IsPersistent);
    }

    [Fact]
    public void AVehicleIsDeliveredToThePlayer()
    {
        Start();
        OpenShop();
        // The Sanchez costs 4000, leaving 96000; a second order while one is pending is refused
        // and not charged.
        Choose("Vehicles", "Sanchez");
        AssertSeen("[notify] your ~b~vehicle ~w~is on the way!");
        Choose("Sanchez");
        AssertSeen("[notify] please wait for ~b~your order ~w~to arrive.");
        Assert.Equal(96000, Player.Money);
        // The player's group must respect the group named Ignore while the order is pending.
        int ignore = World.RelationshipGroups.Single(g => g.Value == "Ignore").Key;
        Assert.Equal(Relationship.Respect, World.GetRelationshipBetweenGroups(Me.RelationshipGroup, ignore));
        StepAside();
        Run("wait 30000");
        AssertSeen("[notify] your vehicle is here!");
        // The delivered sanchez2 is left as an ordinary vehicle: not persistent, not invincible
        // and with no ped inside.
        Vehicle car = World.Vehicles.Single(v => v.Model.Hash == new Model("sanchez2").Hash);
        Assert.False(car.IsPersistent);
        Assert.False(car.IsInvincible);
        Assert.DoesNotContain(World.Peds, p => p.CurrentVehicle == car);
        // Once the vehicle has been delivered, a new order is accepted again.
        BackToTheDealer();
        Choose("Vehicles", "Sanchez");
        Assert.Equal(2, Seen("is on the way!"));
    }

    [Fact]
    public void FirearmsAreSoldFromStockAsPickups()
    {
        Start();
        OpenShop();
        Choose("Firearms");
        // The full Firearms menu text, with the selection on Ammunitions, must match exactly.
        AssertSeen("[menu] Firearms | ~b~buy or sell weapons/ ammunitions\n  > Ammunitions\n    Melee\n    Handguns\n    Sub-Machine Guns\n    Shotguns\n    Assault Rifles\n    Sniper Rifles\n    Machine Guns\n    Launchers\n    Thrown\n    Sell Weapons");
        Choose("Handguns");
        // After Handguns is chosen, NumPad5 selects the entry under the cursor in the handgun
        // list; with 0 money no pickup is made.
        Run("money 0", "key NumPad5");
        AssertSeen("[notify] you cannot afford this.");
        Assert.Empty(World.Pickups);
        Run("money 5000", "key NumPad5");
        AssertSeen("[notify] weapon bought");
        Pickup pickup = Assert.Single(World.Pickups);
        Assert.StartsWith("PICKUP_WEAPON_", pickup.Name);
        Assert.True(World.GetDistance(pickup.Position, DealSpot) < 0.01f);
        // The range admits any price from 150 to 1000, so the test does not depend on which
        // handgun is selected.
        Assert.InRange(Player.Money, 4000, 4850);
    }

    [Fact]
    public void TheFreeFlaresGiveThePlayerFlares()
    {
        Start();
        // Flares are chosen only when the Thrown menu lists them, so up to 30 deals are tried; N
        // cancels each deal, and the player walks away before the next call.
        for (int deal = 0; deal < 30 && !HasWeapon("WEAPON_FLARE"); deal++)
        {
            OpenShop();
            Choose("Firearms", "Thrown");
            if (ScriptDomain.Output.Last(l => l.StartsWith("[menu]")).Contains("Flares")) Choose("Flares");
            Run("key N", "goto 0 0 0", "wait 200");
        }
        Assert.True(HasWeapon("WEAPON_FLARE"));
        // The balance is unchanged, so the flares cost nothing.
        Assert.Equal(100000, Player.Money);
    }

    [Fact]
    public void AmmunitionIsAddedSelectedAndCharged()
    {
        Start();
        // The knife is given last, yet buying pistol rounds makes the pistol current and adds 100
        // rounds for 40.
        Run("give WEAPON_PISTOL 10", "give WEAPON_KNIFE 1");
        OpenShop();
        Choose("Firearms", "Ammunitions", "Pistol Rounds");
        AssertSeen("[notify] ammo bought");
        Assert.Equal(WeaponHash.Pistol, Me.Weapons.Current.Hash);
        Assert.Equal(110, Me.Weapons.Current.Ammo);
        Assert.Equal(100000 - 40, Player.Money);
        // Flares in the ammunition menu cost nothing.
        Choose("Flares");
        Assert.Equal(100000 - 40, Player.Money);
    }

    [Fact]
    public void WeaponsAndAmmoAreSold()
    {
        Start();
        OpenShop();
        // Selling with fists in hand is refused; the pistol then sells for 300.
        Choose("Firearms", "Sell Weapons", "sell weapon");
        AssertSeen("[notify] You can't just sell your fists!");
        Run("give WEAPON_PISTOL 100", "wait 100", "key NumPad5", "wait 100");
        AssertSeen("[notify] Weapon Sold!");
        Assert.False(HasWeapon("WEAPON_PISTOL"));
        Assert.Equal(100300, Player.Money);

        Run("give WEAPON_CARBINERIFLE 150");
        GoTo("what to sell");
        // NumPad6 on "what to sell", then again on the next line, sets the ammo amount to 100;
        // selling it leaves 50 rounds and pays 65.
        Run("key NumPad6", "key NumPad2", "key NumPad6", "wait 100");
        AssertSeen("  > how much ammo? < 100 >");
        Choose("sell weapon");
        AssertSeen("[notify] ammo sold!");
        Assert.Equal(50, Me.Weapons.Current.Ammo);
        Assert.Equal(100300 + 65, Player.Money);
        // With 100 still selected and only 50 rounds left, a second sale changes nothing and
        // prints no new message.
        Choose("sell weapon");
        Assert.Equal(50, Me.Weapons.Current.Ammo);
        Assert.Equal(1, Seen("ammo sold!"));
        // Switching back to fists brings the refusal again.
        Run("give WEAPON_UNARMED 0");
        Choose("sell weapon");
        Assert.Equal(2, Seen("You can't just sell your fists!"));
    }
}
