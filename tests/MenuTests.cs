/*
 * Drives the game scene's menus in-process through Play's console commands and checks the screen
 * text and the saved PlayerPrefs. MainMenu gets past the first-run upload query by choosing
 * AutoUpload Off. The tests cover saving and validating a profile, options that survive a restart
 * reusing the same prefs file, erasing all data, How To Play scrolling, empty stats, the
 * multiplayer tabs, joining a listed online game and offline detection.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MenuTests
{
    static Play MainMenu()
    {
        // A fresh prefs file means the upload query is the first screen.
        Play play = new Play("Game");
        play.Do("pick 0 AutoUpload Off", "click Continue");
        return play;
    }

    [Fact]
    public void ASavedProfileBecomesTheDefaultNameAndShowsWhenOpenedAgain()
    {
        Play play = new Play("Game");
        // Continue is refused while no name has been entered.
        Assert.Contains("label: Name Is Required", play.Do("click Continue"));
        string menu = play.Do("type 0 Bob", "type 1 12345", "type 2 bob@example.com", "click Save");
        Assert.Contains("label: Auto Upload ON", menu);
        // The name is saved as RightPlayer1's default, and the zip code under a key that starts
        // with that name.
        Assert.Equal("Bob", PlayerPrefs.GetString("RightPlayer1 Default Name"));
        Assert.Equal("12345", PlayerPrefs.GetString("Bob Zip Code"));
        string profile = play.Do("click Statistics & Scores", "click Profile");
        Assert.Contains("field 0: Bob\nlabel: Zip\nlabel: :\nfield 1: 12345\nlabel: Email\nlabel: :\nfield 2: bob@example.com", profile);
        Assert.Contains("label: View Stats", play.Do("click Back"));
        // The SinglePlayer screen fills field 0 with the saved name.
        Assert.Contains("field 0: Bob", play.Do("click Back", "click SinglePlayer"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheProfileFormNamesTheFirstMistakeAndOffersSaveOnlyWithoutOne()
    {
        Play play = new Play("Game");
        play.Do("click Continue");
        // Each step fixes the previous mistake and makes a new one, so only the first remaining
        // mistake is named, in the order name, email, zip; a space is not allowed in a name.
        Assert.Contains("label: Invalid Characters In Name", play.Do("type 0 Bob Smith"));
        Assert.Contains("label: Invalid Email", play.Do("type 0 Bob", "type 2 bob.example.com"));
        Assert.Contains("label: Invalid Zip Code", play.Do("type 2 bob@example.com", "type 1 12a"));
        string fixedUp = play.Do("type 1 12345");
        Assert.Contains("button: Save", fixedUp);
        Assert.DoesNotContain("Invalid", fixedUp);
        // Of the 26 letters typed, the field keeps the first 20.
        Assert.Contains("field 0: abcdefghijklmnopqrst\n", play.Do("type 0 abcdefghijklmnopqrstuvwxyz"));
    }

    [Fact]
    public void OptionsAreSavedByBackAndShownAgainAfterARestart()
    {
        Play play = MainMenu();
        play.Do("click Options", "pick 0 off", "pick 1 off", "pick 2 off");
        // Back saves the three toggles; the main menu then shows auto upload as off.
        Assert.Contains("label: Auto Upload OFF", play.Do("click Back"));
        MusicManager music = GameObject.Find("MusicManager").GetComponent<MusicManager>();
        Assert.False(music.ShouldPlayMusic());
        // With music off, no AudioSource on the music manager may be playing.
        foreach (Component source in music.GetComponents(typeof(AudioSource)))
            Assert.False(((AudioSource)source).isPlaying);

        // A new Play on the same prefs file stands in for a restart.
        Play again = new Play("Game", play.Prefs);
        again.Do("pick 0 AutoUpload Off", "click Continue");
        string options = again.Do("click Options");
        Assert.Contains("toolbar 0: on | [off]\nlabel: Music\ntoolbar 1: on | [off]\nlabel: Upload Score\ntoolbar 2: on | [off]", options);
        Assert.DoesNotContain("Track Selection", options);
        // Toolbar 0 in Options is the tracer setting.
        Assert.False(GameObject.Find("GameControl").GetComponent<DataController>().GetUseTracer());
    }

    [Fact]
    public void EraseAllDataAsksFirstAndYesLeadsBackToTheUploadQuery()
    {
        Play play = MainMenu();
        string name = PlayerPrefs.GetString("Profile Name");
        // No must leave the saved name in place, and Yes must remove it.
        play.Do("click Options", "click Erase All Data", "click No");
        Assert.Equal(name, PlayerPrefs.GetString("Profile Name"));
        play.Do("click Erase All Data", "click Yes");
        Assert.False(PlayerPrefs.HasKey("Profile Name"));
        Assert.Contains("button: Continue", play.Do("click Back"));
        // After erasing, the upload query returns with AutoUpload Off selected.
        Assert.Contains("toolbar 0: AutoUpload On | [AutoUpload Off]", play.Screen);
    }

    [Fact]
    public void HowToPlayScrollsWhenDraggedAndBackReturnsToTheMainMenu()
    {
        Play play = MainMenu();
        Assert.Contains("scroll 0: 0, 0\nbox: // Game Play //", play.Do("click How To Play"));
        // A 200-pixel drag down leaves the scroll at 0, 400.
        Assert.Contains("scroll 0: 0, 400", play.Do("mouse 683 300", "press", "mouse 683 500", "wait 0.1", "release"));
        Assert.Contains("button: SinglePlayer", play.Do("click Back"));
    }

    [Fact]
    public void MyStatsSaysNoStatsYetBeforeAnyGame()
    {
        Play play = MainMenu();
        Assert.Contains("box: No Stats Yet", play.Do("click Statistics & Scores", "click My Stats"));
    }

    [Fact]
    public void TwoPlayerGoesBackToPassAndPlayAfterOnlineWasPicked()
    {
        Play play = MainMenu();
        GameObject.Find("MenuControl").GetComponent<MenuController>().SetMenu("2Player");
        // SetMenu is called directly, and "wait 1" lets the menu appear.
        Assert.Contains("toolbar 0: [Pass 'N Play] | Online", play.Do("wait 1"));
        Assert.Contains("toolbar 1: [Random] | Find | Join | Create", play.Do("pick 0 Online"));
        string back = play.Do("pick 0 Pass 'N Play");
        Assert.Contains("toolbar 0: [Pass 'N Play] | Online", back);
        Assert.Contains("label: Player 2", back);
    }

    [Fact]
    public void ConnectingToAListedGameKeepsTheNameTypedOnTheFindTab()
    {
        Play play = MainMenu();
        // Registers a host under the game's product name so the Find tab lists a game; finally
        // unregisters it so later tests do not see it.
        MasterServer.RegisterHost(GameController.GetProductName(), "Table", string.Empty);
        try
        {
            GameObject.Find("MenuControl").GetComponent<MenuController>().SetMenu("Online");
            // Five seconds give the list time to arrive.
            play.Do("wait 1", "pick 0 Find", "type 0 Zed", "wait 5");
            play.Do("click Connect");
            // The name typed on Find becomes RightPlayer1's default name.
            Assert.Equal("Zed", GameObject.Find("GameControl").GetComponent<DataController>().GetDefaultName("RightPlayer1"));
        }
        finally { MasterServer.UnregisterHost(); }
    }

    [Fact]
    public void OnlinePlayIsOfferedOnlyWhileConnected()
    {
        Play play = MainMenu();
        // Reports a lost network connection before the multiplayer menu opens.
        GameObject.Find("NetworkStatusChecker").GetComponent<NetworkStatusChecker>().NotifyNetworkChange(false);
        string offline = play.Do("click Multiplayer");
        Assert.Contains("button: Online (disabled)", offline);
        Assert.Contains("label: Can not connect to internet. Online Play Disabled.", offline);
    }
}
