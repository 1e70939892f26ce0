/*
 * Starts the script with no deal arranged and checks that its keys leave no blip, and that the
 * Load Settings phone entry rereads the settings file so that a changed cancel key takes effect.
 */
using System.Linq;
using Xunit;

public class StartTests : ScriptTest
{
    [Fact]
    public void StartsAndRunsItsKeysWithNoDealOn()
    {
        Start();
        // Every handled key is pressed with no deal on, and none of them may create a blip.
        Run("wait 1000", "key E", "key N", "key B", "key K", "key F10", "key NumPad0", "key F9", "key NumPad5", "wait 500");
        Assert.Empty(GTA.World.Blips);
        Run("phone Load Settings");
        AssertSeen("[subtitle] Settings Loaded");
    }

    [Fact]
    public void LoadSettingsRereadsTheFile()
    {
        Start();
        Run("phone Arms Dealer", "goto blip", "wait 200");
        // The file changes after the script has loaded it, so only the reload makes M the cancel
        // key; after it, N no longer cancels and M cancels once.
        Set("cancel_key=M");
        Run("phone Load Settings");
        AssertSeen("[subtitle] Settings Loaded");
        Run("wait 200");
        AssertSeen("Press E to talk to the dealer or M to dismiss him");
        Run("key N");
        Assert.Equal(0, Seen("The deal was cancelled"));
        Run("key M");
        Assert.Equal(1, Seen("[notify] The deal was cancelled"));
    }
}
