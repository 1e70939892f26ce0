/*
 * Xunit tests that drive the arms-deal script end to end. Each test calls Start, feeds host
 * commands such as phone, goto, key, wait, shoot and hurt through Run, then checks the printed
 * lines with AssertSeen and Seen and the world state the script left behind. The helper properties
 * read that state by position: the deal's vehicle is the first vehicle in the world and the dealer
 * is the first ped that is not the player, so they rely on those two being spawned before anything
 * else. The gang table ties each dealer vehicle model to the gang whose name titles his menu.
 */
using System.Collections.Generic;
using System.Linq;
using GTA;
using GTA.Native;
using Xunit;

public class DealTests : ScriptTest
{
    // Each gang's dealer drives his own vehicle.
    static readonly Dictionary<string, string> gangByVehicle = new Dictionary<string, string>
    {
        ["gburrito"] = "The Lost MC", ["manana"] = "Ballas", ["cavalcade"] = "LS Triads", ["rancherxl"] = "Aztecas",
        ["mesa3"] = "Merryweather", ["peyote"] = "LS Vagos", ["tornado"] = "The Families", ["glendale"] = "Armenian Mob",
        ["rebel"] = "Marabunta Grande", ["serrano"] = "Kkangpae", ["crusader"] = "U.S. Military",
    };

    static Vehicle DealerVehicle => World.Vehicles.First();
    static Ped Dealer => World.Peds.First(p => p != Me);
    static bool DealBlipOnMap => World.Blips.Any(b => b.MadeByWorld && b.IsOnMap);
    /// <summary>
    /// Covers the three doors a dealer may open for his cases: both back doors and the trunk.
    /// </summary>
    static bool AnyDoorOpen => new[] { VehicleDoor.BackLeftDoor, VehicleDoor.BackRightDoor, VehicleDoor.Trunk }.Any(DealerVehicle.IsDoorOpen);

    [Fact]
    public void DiallingTheDealerArrangesOneDeal()
    {
        Start();
        Run("phone Arms Dealer");
        AssertSeen("[subtitle] Calling Dealer...");
        AssertSeen("[notify] Deal Arranged");
        AssertSeen("[subtitle] Meet the ~b~Dealer.");
        Assert.Single(World.Vehicles);
        Assert.True(DealBlipOnMap);
        // The dealer spawns within 3 units of his vehicle.
        Assert.True(World.GetDistance(Dealer.Position, DealerVehicle.Position) < 3f);
        // A second call while the deal is on only gets a rebuff, and the single vehicle shows that
        // no second dealer was spawned.
        Run("phone Arms Dealer");
        AssertSeen("[subtitle] Stop calling me and get your ass over here!");
        Assert.Single(World.Vehicles);
    }

    [Fact]
    public void TheArrangeKeyArrangesOnlyWhenNoDealIsOn()
    {
        // The key_press setting is switched on so that F9 can arrange a deal without the phone.
        Start("key_press=true");
        Run("key F9");
        Assert.Equal(1, Seen("Deal Arranged"));
        // Pressing F9 again while that deal is on leaves one 'Deal Arranged' and spawns nothing.
        Run("key F9");
        Assert.Equal(1, Seen("Deal Arranged"));
        Assert.Single(World.Vehicles);
    }

    [Fact]
    public void MeetingTheDealerOpensHisCasesAndMenu()
    {
        Start();
        Run("phone Arms Dealer", "wait 200");
        // Before the player reaches the blip, no talk prompt is shown.
        Assert.Equal(0, Seen("Press E to talk"));
        Run("goto blip", "wait 200");
        AssertSeen("[subtitle] Press E to talk to the dealer or N to dismiss him");
        // Finds the model the dealer drives by comparing hashes; Single throws if it is none of
        // the table's models.
        string model = gangByVehicle.Keys.Single(name => new Model(name).Hash == DealerVehicle.Model.Hash);
        // Only the gburrito opens both back doors, and every other model but the rebel opens its
        // trunk, so a manana, for example, shows an open trunk and shut back doors.
        Assert.Equal(model == "gburrito", DealerVehicle.IsDoorOpen(VehicleDoor.BackLeftDoor) && DealerVehicle.IsDoorOpen(VehicleDoor.BackRightDoor));
        Assert.Equal(model != "gburrito" && model != "rebel", DealerVehicle.IsDoorOpen(VehicleDoor.Trunk));

        Run("key E", "wait 100");
        AssertSeen("[menu] " + gangByVehicle[model] + " | ~b~Categories\n  > [ ] Pay With Credit Card\n    Miscellaneous\n    Vehicles\n    Firearms\n    Start Gangwar");
        // NumPad2 moves the selection from the checkbox down to Miscellaneous, and NumPad5 opens
        // that submenu.
        Run("key NumPad2", "key NumPad5", "wait 100");
        AssertSeen("[menu] Miscellaneous | ~b~miscellaneous\n  > Health Pack");
        // NumPad0 goes back to Categories with Miscellaneous (index 1) still selected. Two NumPad8
        // presses go up to 0 and then wrap to index 4, Start Gangwar, because Up adds count - 1
        // modulo the 5 items.
        Run("key NumPad0", "key NumPad8", "key NumPad8", "wait 100");
        AssertSeen("\n  > Start Gangwar");
        // Selecting Start Gangwar opens the Gang War menu, and one NumPad6 step moves its enemy
        // list to Ballas.
        Run("key NumPad5", "key NumPad6", "wait 100");
        AssertSeen("[menu] Gang War | ~b~it's time to launch an attack\n  > Enemy gang < Ballas >");

        // Leaving for the origin closes the menu and shuts every case door.
        Run("goto 0 0 0", "wait 200");
        Assert.Equal("[menu] closed", ScriptDomain.Output.Last(l => l.StartsWith("[menu]")));
        Assert.False(AnyDoorOpen);
    }

    [Fact]
    public void CancellingSendsTheDealerAwayAndAllowsANewDeal()
    {
        Start();
        // Follows the full cancel path: reach the blip, open the menu with E, then dismiss the
        // dealer with N.
        Run("phone Arms Dealer", "goto blip", "wait 200", "key E", "wait 100", "key N", "wait 100");
        Assert.Equal(1, Seen("[notify] The deal was cancelled"));
        Assert.Equal("[menu] closed", ScriptDomain.Output.Last(l => l.StartsWith("[menu]")));
        Assert.False(AnyDoorOpen);
        Assert.False(DealBlipOnMap);
        // After cancelling, the dealer is back in his vehicle and it has a drive target.
        Assert.Same(DealerVehicle, Dealer.CurrentVehicle);
        Assert.NotNull(DealerVehicle.DriveTarget);
        // A new call now arranges a second deal.
        Run("phone Arms Dealer");
        Assert.Equal(2, Seen("Deal Arranged"));
        Assert.True(DealBlipOnMap);
    }

    [Fact]
    public void ABustComesAfterTenSecondsInRange()
    {
        Start();
        // A bust happens only on some deals, so up to 300 deals are tried. Each deal waits 9900 ms
        // in range and must not bust yet, then 200 ms more crosses ten seconds. A deal that did
        // not bust is dismissed with N before the next call.
        for (int attempt = 0; attempt < 300 && Seen("It's a BUST!") == 0; attempt++)
        {
            Run("phone Arms Dealer", "goto blip", "wait 9900");
            Assert.Equal(0, Seen("It's a BUST!"));
            Run("wait 200");
            if (Seen("It's a BUST!") == 0) Run("key N");
        }
        AssertSeen("[subtitle] It's a BUST!");
        // A bust gives the player three wanted stars, gives the last vehicle in the world a drive
        // target and removes the deal blip.
        Assert.Equal(3, Player.WantedLevel);
        Assert.NotNull(World.Vehicles.Last().DriveTarget);
        Assert.False(DealBlipOnMap);
    }

    [Fact]
    public void ShootingTheDealerBringsWavesOfHisGang()
    {
        // Passes reinforcement_waves=1 to Start; the dealer is then shot at the meet.
        Start("reinforcement_waves=1");
        Run("phone Arms Dealer", "goto blip", "wait 200", "shoot", "wait 100");
        AssertSeen("[notify] The dealer was spooked, reinforcements coming.");
        int gang = World.RelationshipGroups.Single(g => g.Value == "The Lost MC").Key;
        // The goons are the peds of the dealer's group other than the dealer. There are six, each
        // with a Micro SMG, and three of the four vehicles have a drive target.
        List<Ped> goons = World.Peds.Where(p => p != Dealer && p.RelationshipGroup == gang).ToList();
        Assert.Equal(6, goons.Count);
        Assert.All(goons, goon => Assert.True(Function.Call<bool>(Hash.HAS_PED_GOT_WEAPON, goon, (uint)WeaponHash.MicroSMG)));
        Assert.Equal(4, World.Vehicles.Count);
        Assert.Equal(3, World.Vehicles.Count(v => v.DriveTarget != null));

        // Over the next minute, 'they're here!' is printed twice and three more vehicles arrive (4
        // + 3 = 7). Once the dealer is spooked, N no longer cancels the deal.
        Run("wait 60000");
        Assert.Equal(2, Seen("[notify] they're here!"));
        Assert.Equal(7, World.Vehicles.Count);
        Run("key N", "wait 100");
        Assert.Equal(0, Seen("The deal was cancelled"));

        // Dying ends his reinforcements once; after the respawn a new deal's dealer can be spooked again.
        Run("hurt 1000", "wait 1000");
        // Death brings no second spooking and no new vehicles.
        Assert.Equal(1, Seen("The dealer was spooked"));
        Assert.Equal(7, World.Vehicles.Count);
        // Health is restored by hand, and the remaining gang is killed before a new deal, so that
        // shooting its dealer spooks him again.
        Me.Health = 200;
        Run("kill The Lost MC", "phone Arms Dealer", "goto blip", "wait 200", "shoot", "wait 100");
        Assert.Equal(2, Seen("The dealer was spooked"));
    }

    [Fact]
    public void DyingCancelsTheDeal()
    {
        Start();
        // The player dies with the dealer's menu open.
        Run("phone Arms Dealer", "goto blip", "wait 200", "key E", "wait 100", "hurt 1000", "wait 300");
        Assert.Equal(1, Seen("[notify] The deal was cancelled"));
        // Dealer and vehicle lose persistence, and the menu is closed.
        Assert.False(Dealer.IsPersistent);
        Assert.False(DealerVehicle.IsPersistent);
        Assert.Equal("[menu] closed", ScriptDomain.Output.Last(l => l.StartsWith("[menu]")));
    }
}
