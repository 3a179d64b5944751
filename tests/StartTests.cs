/*
 * Checks start-up. The Intro scene shows the store's refusal text, requests a quit and stays on
 * Intro. A first Game run with uploads turned off reaches the main menu and saves a generated
 * profile name.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartShowsTheStoresRefusalAndQuits()
    {
        Play play = new Play("Intro");
        Assert.Contains("text: " + AppUp.StoreLicence.Refusal, play.Screen);
        Assert.DoesNotContain("Authorized Application", play.Screen);
        // Lets the console run so the quit request can be raised after the refusal is shown.
        play.Console.Run(5);
        Assert.True(Engine.QuitRequested);
        Assert.Equal("Intro", Application.loadedLevelName);
    }

    [Fact]
    public void AFirstRunSkippingUploadsReachesTheMainMenuWithAGeneratedName()
    {
        Play play = new Play("Game");
        Assert.Contains("toolbar 0: [AutoUpload On] | AutoUpload Off", play.Screen);
        string menu = play.Do("pick 0 AutoUpload Off", "click Continue");
        Assert.Contains("button: SinglePlayer", menu);
        Assert.Contains("label: Auto Upload OFF", menu);
        // The generated name is Player followed by exactly five digits.
        Assert.Matches(new Regex("^Player[0-9]{5}$"), PlayerPrefs.GetString("Profile Name"));
        Assert.Empty(Engine.Errors);
    }
}
