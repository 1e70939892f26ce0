/*
 * Xunit tests of the gang war that the dealer's menu sets up: choosing enemy gang, location and
 * investment, launching, starting at the red blip with K, deploying allies, money from kills, the
 * final stage, and the win or loss. Most figures are read back from the war panel, which Panel
 * parses from the last drawn line, so the assertions check what the player sees. StartWar chains
 * the steps in the order the script needs them: open the shop, reach Start Gangwar, pick an enemy
 * that is not the dealer's gang, step the investment, launch, go to the blip and press K.
 */
using System;
using System.Linq;
using GTA;
using Xunit;

public class GangWarTests : ScriptTest
{
    static int Group(string name) => World.RelationshipGroups.Single(g => g.Value == name).Key;
    /// <summary>
    /// Enemies are the living peds in the Enemy Gang relationship group. Allies are the living peds
    /// of the PLAYER group other than the player himself.
    /// </summary>
    static Ped[] Enemies => World.Peds.Where(p => p.IsAlive && p.RelationshipGroup == Group("Enemy Gang")).ToArray();
    static Ped[] Allies => World.Peds.Where(p => p != Me && p.IsAlive && p.RelationshipGroup == Group("PLAYER")).ToArray();
    /// <summary>
    /// The newest world blip coloured red is taken as the war zone.
    /// </summary>
    static Blip WarBlip => World.Blips.Last(b => b.MadeByWorld && b.Color == BlipColor.Red);

    /// <summary>The war panel's figures: allies, enemies, money, enemies killed and potential profit.</summary>
    static (int allies, int enemies, int money, int killed, int profit) Panel()
    {
        // Splits the latest panel line on ' | '. By position, field 8 is the profit and fields 10
        // to 13 are allies, enemies, money and kills, so any change to the panel's layout shifts
        // these indexes.
        string[] items = ScriptDomain.Output.Last(l => l.StartsWith("[draw] ") && l.Contains("| Gang War |")).Split(new[] { " | " }, StringSplitOptions.None);
        return (int.Parse(items[10]), int.Parse(items[11]), int.Parse(items[12]), int.Parse(items[13]), int.Parse(items[8]));
    }

    /// <summary>The dealer's gang, the title of his menu as it opened.</summary>
    static string DealerGang() =>
        ScriptDomain.Output.Last(l => l.EndsWith(" | ~b~Categories\n  > [ ] Pay With Credit Card\n    Miscellaneous\n    Vehicles\n    Firearms\n    Start Gangwar")).Split('|')[0].Substring(7).Trim();

    /// <summary>Opens the Gang War menu with another gang than the dealer's as the enemy.</summary>
    static void OpenGangWarMenu()
    {
        OpenShop();
        Run("wait 100");
        string dealer = DealerGang();
        Choose("Start Gangwar");
        // The enemy list starts on The Lost MC (one NumPad6 step shows Ballas), so only a Lost MC
        // dealer needs a step to avoid a war against his own gang.
        if (dealer == "The Lost MC") Run("key NumPad6");
    }

    /// <summary>Launches a war at the investment's place in the list (30000 by default), goes there and starts it.</summary>
    static void StartWar(int investmentSteps = 0)
    {
        OpenGangWarMenu();
        GoTo("Investments");
        // Positive steps move the investment list right and negative ones move it left; 0 keeps
        // the default.
        for (int i = 0; i < investmentSteps; i++) Run("key NumPad6");
        for (int i = 0; i < -investmentSteps; i++) Run("key NumPad4");
        Choose("Launch");
        Run("goto blip", "wait 200", "key K");
    }

    [Fact]
    public void LaunchingTakesTheInvestmentAndMarksTheZone()
    {
        Start();
        OpenShop();
        Run("wait 100");
        string dealer = DealerGang();
        Choose("Start Gangwar");
        // Steps through the enemy list, at most 11 times, until it shows the dealer's own gang.
        // The check drops 'Marabunta ' from the name before matching.
        for (int i = 0; i < 11 && !ScriptDomain.Output.Last(l => l.StartsWith("[menu]")).Contains("> Enemy gang < " + dealer.Replace("Marabunta ", "") + " >"); i++)
            Run("key NumPad6", "wait 100");
        Choose("Launch");
        AssertSeen("[notify] invalid ~r~enemygang ~w~selection");
        GoTo("Enemy gang");
        // One step on picks another gang. The 29999 set here is one short of the 30000 investment,
        // so launching is refused and no war is set.
        Run("key NumPad6", "money 29999");
        Choose("Launch");
        AssertSeen("[notify] you cannot afford it");
        Assert.Equal(0, Seen("gangwar ready"));

        Run("money 100000");
        // One step left on Location picks the Paleto Bay zone. Launching then takes the 30000
        // investment: 100000 - 30000 = 70000.
        GoTo("Location");
        Run("key NumPad4");
        Choose("Launch");
        Assert.Equal(70000, Player.Money);
        AssertSeen("[notify] gangwar ready, go to the ~r~location~w~.");
        Assert.Equal(BlipSprite.Rampage, WarBlip.Sprite);
        Assert.Equal("-142.4 6308.1 31.6", WarBlip.Position.ToString()); // Paleto Bay
        // A second launch is refused and takes no money.
        Choose("Launch");
        AssertSeen("[notify] a gang war has already been set");
        Assert.Equal(70000, Player.Money);
    }

    [Fact]
    public void StartingSpawnsBothSidesAndTheDeployMenu()
    {
        Start();
        OpenGangWarMenu();
        // This is true when the default enemy, The Lost MC, was kept; the war blip is then on its
        // turf, otherwise on the Ballas turf.
        bool lost = DealerGang() != "The Lost MC";
        Choose("Launch");
        Assert.Equal(lost ? "70.6 3599.5 39.6" : "89.9 -1837.8 25.5", WarBlip.Position.ToString()); // the enemy's own turf
        Run("goto blip", "wait 200");
        AssertSeen("[subtitle] press K to start a gang war");
        // A wanted level set before K is cleared once the war starts, as checked after 100 ms.
        Player.WantedLevel = 2;
        Run("key K");
        Assert.Equal(10, Enemies.Length);
        // Enemies spawn at least 7 units away, while the ten allies start within 1 unit of the
        // player.
        Assert.All(Enemies, e => Assert.True(World.GetDistance(e.Position, Me.Position) >= 7f));
        Assert.Equal(10, Allies.Length);
        Assert.All(Allies, a => Assert.True(World.GetDistance(a.Position, Me.Position) < 1f));
        AssertSeen("[menu] DEPLOY\n  > Auto Deploy [off]\n    Drunken Punk 50\n    Assault 700\n    Tactical 420\n    Gunner 650\n    Sniper 800\n    Heavy 1500\n    Super Soldier 8000\n    Random -\n    Close Menu\n    Quit the gangwar");
        AssertSeen("[notify] Press F10 to select soldiers to deploy");
        Run("wait 100");
        Assert.Equal(0, Player.WantedLevel);
        var panel = Panel();
        Assert.Equal((10, 10, 30000, 0), (panel.allies, panel.enemies, panel.money, panel.killed));
        // The bounds work out to 47250 * 45 / 100 - 30000 = -8738 and 96000 * 45 / 100 - 30000 =
        // 13200.
        Assert.InRange(panel.profit, (48000 - 750) * 45 / 100 - 30000, 96000 * 45 / 100 - 30000); // 45 % of the pot with 10 allies, less the investment
    }

    [Fact]
    public void TheDeployMenuDeploysWhenAvailable()
    {
        Start();
        StartWar();
        // Right after the start, no soldier is available; after 3000 ms a Drunken Punk can be
        // deployed.
        Choose("Drunken Punk");
        AssertSeen("[notify] not available");
        Run("wait 3000");
        Choose("Drunken Punk");
        AssertSeen("[notify] ~b~punk ~w~deployed");
        Run("wait 100");
        // A punk costs 50 of the 30000 war money, leaving 29950 with 11 allies. The Super Soldier
        // then costs 8000: 29950 - 8000 = 21950, with 12 allies.
        Assert.Equal((11, 29950), (Panel().allies, Panel().money));
        Run("wait 3000");
        Choose("Super Soldier");
        AssertSeen("[notify] ~b~super ~w~deployed");
        Run("wait 100");
        Assert.Equal((12, 21950), (Panel().allies, Panel().money));

        const string opened = "[menu] DEPLOY\n  > Auto Deploy";
        // Once the menu is closed, NumPad2 prints no menu. F10 reopens it, and so does F10 after
        // NumPad0 closes it again; each reopening prints the menu once more.
        Choose("Close Menu");
        int printed = ScriptDomain.Output.Count;
        Run("key NumPad2", "wait 100");
        Assert.DoesNotContain(ScriptDomain.Output.Skip(printed), l => l.StartsWith("[menu]"));
        Assert.Equal(1, Seen(opened));
        Run("key F10", "wait 100");
        Assert.Equal(2, Seen(opened));
        Run("key NumPad0", "key F10", "wait 100");
        Assert.Equal(3, Seen(opened));

        // With Auto Deploy on, 6500 ms bring exactly one more deployment, the 13th ally.
        Choose("Auto Deploy");
        int deployed = Seen("~w~deployed");
        Run("wait 6500");
        Assert.Equal(deployed + 1, Seen("~w~deployed"));
        Assert.Equal(13, Panel().allies);
    }

    [Fact]
    public void TheSuperSoldierNeedsEightThousand()
    {
        Start();
        // Three steps left lower the investment. After 3100 ms the 8000 Super Soldier is refused,
        // while a 50 punk still deploys.
        StartWar(-3);
        Run("wait 3100");
        Choose("Super Soldier");
        AssertSeen("[notify] not available");
        Choose("Drunken Punk");
        AssertSeen("[notify] ~b~punk ~w~deployed");
    }

    [Fact]
    public void KillsFeedTheOtherSidesMoney()
    {
        Start();
        StartWar();
        Run("wait 1000");
        var before = Panel();
        // Each enemy the player kills adds 500 to the war money and one to the kills.
        Enemies[0].ApplyDamage(10000, Me);
        Run("wait 200");
        var after = Panel();
        Assert.Equal((before.money + 500, before.killed + 1), (after.money, after.killed));

        // The profit shown is what a win pays: half the pot (money and the enemy's funds) less 0.5 % of it
        // an ally, less the investment.
        int pot = (int)Math.Round((after.profit + 30000) * 200m / (100 - after.allies)) - after.money;
        // Inverting that formula recovers the enemy's funds from the shown profit: pot = (profit +
        // 30000) * 200 / (100 - allies) - money. With 10 allies, 90 / 200 is the 45 % seen at the
        // start. The killed ally then adds 700 to the enemy's funds, and the profit is recomputed
        // with one ally fewer, allowing 2 either way for rounding.
        Allies[0].ApplyDamage(10000, null);
        Run("wait 200");
        var last = Panel();
        decimal expected = (last.money + pot + 700) * (100 - last.allies) / 200m - 30000;
        Assert.Equal(after.allies - 1, last.allies);
        Assert.InRange(last.profit, expected - 2, expected + 2);
    }

    [Fact]
    public void EnemiesDeployEveryThreeAndAHalfSecondsOrAtOnceWhenFew()
    {
        Start();
        StartWar();
        Run("wait 100");
        // Ten enemies spawn at the start and one more is deployed at once, giving 11; the next
        // arrives between 3500 and 3900 ms.
        Assert.Equal(11, Enemies.Length);
        Run("wait 3400");
        Assert.Equal(11, Enemies.Length);
        Run("wait 400");
        Assert.Equal(12, Enemies.Length);
        // Killing all but the first four of the 12 enemies leaves 4. Within 500 ms two arrive
        // together, so few enemies bring deployments without the usual wait.
        foreach (Ped enemy in Enemies.Skip(4)) enemy.ApplyDamage(10000, Me);
        Run("wait 500");
        Assert.Equal(6, Enemies.Length);
    }

    [Fact]
    public void TheFinalStageEndsInAWinThatPaysOut()
    {
        // gangwar_min_time=5000 shortens the war, so the final stage comes by 5200 ms.
        Start("gangwar_min_time=5000");
        StartWar();
        Run("wait 5200");
        AssertSeen("[subtitle] final point reached, finish the war!");
        // The final stage brings two enemies with 9999 health. After that neither side's count
        // changes, even when a punk is chosen.
        Assert.Equal(2, Enemies.Count(e => e.Health == 9999));
        int enemies = Enemies.Length, allies = Allies.Length;
        Run("wait 4000");
        Choose("Drunken Punk");
        Assert.Equal((enemies, allies), (Enemies.Length, Allies.Length));

        int money = Player.Money;
        Run("kill Enemy Gang", "wait 300");
        string won = ScriptDomain.Output.Single(l => l.StartsWith("[subtitle] You WON! total gain: ~g~$"));
        // Winning pays the printed gain plus the 30000 investment back.
        Assert.Equal(money + int.Parse(won.Substring(won.IndexOf('$') + 1)) + 30000, Player.Money);

        // After a win a new war can be launched, which gives the second 'gangwar ready'.
        BackToTheDealer();
        Choose("Start Gangwar", "Launch");
        Assert.Equal(2, Seen("gangwar ready"));
    }

    [Fact]
    public void RunningOutOfMoneyBringsTheFinalStageAndNoAlliesLose()
    {
        Start();
        StartWar(-3);
        // From the smaller investment, three Heavies at 1500 and a Tactical at 420, each bought
        // after 3100 ms, use the money up and bring the final stage. Losing every ally then loses
        // the war without a win.
        for (int i = 0; i < 3; i++) { Run("wait 3100"); Choose("Heavy"); }
        Run("wait 3100");
        Choose("Tactical");
        Run("wait 100");
        AssertSeen("[subtitle] final point reached, finish the war!");
        foreach (Ped ally in Allies) ally.ApplyDamage(10000, null);
        Run("wait 300");
        AssertSeen("[subtitle] You LOST!");
        Assert.Equal(0, Seen("You WON!"));
    }

    [Fact]
    public void QuittingLosesAndReleasesBothSides()
    {
        Start();
        StartWar();
        // The fighters are captured before quitting, because Enemies and Allies list only living
        // peds of their groups.
        Ped[] fighters = Enemies.Concat(Allies).ToArray();
        Choose("Quit the gangwar");
        AssertSeen("[subtitle] You LOST!");
        Assert.All(fighters, p => Assert.False(p.IsPersistent));
        BackToTheDealer();
        Choose("Start Gangwar", "Launch");
        Assert.Equal(2, Seen("gangwar ready"));
    }

    [Fact]
    public void DyingInAWarLosesIt()
    {
        Start();
        StartWar();
        Ped[] fighters = Enemies.Concat(Allies).ToArray();
        // hurt 1000 kills the player; the war is lost and every fighter loses persistence.
        Run("hurt 1000", "wait 100");
        AssertSeen("[subtitle] You LOST!");
        Assert.All(fighters, p => Assert.False(p.IsPersistent));
    }
}
