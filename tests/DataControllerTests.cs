/*
 * Checks that a DataController records two games for one player, sums them into all-time totals,
 * and has its current-game getters report only the second game. Settings go to a fresh temporary
 * prefs file. Test parallelization is turned off because PlayerPrefs state and the GAME_PREFS
 * variable are shared by the whole process.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataControllerTests
{
    [Fact]
    public void FinishedGamesAddToTotalsAndTheLastOneIsTheCurrentGame()
    {
        // GetTempFileName creates an empty file. PlayerPrefs reloads whenever GAME_PREFS changes,
        // so the test starts with no saved games from earlier runs.
        Environment.SetEnvironmentVariable("GAME_PREFS", Path.GetTempFileName());
        DataController data = new GameObject("GameControl").AddComponent<DataController>();

        data.NotifyNewGame("Bob");
        data.ReCalculateWins("Bob", 1, 1, 0, 0);
        data.ReCalculateShots("Bob", 5, 1, 0, 3, 2, 2, 1, 0, 0);
        data.NotifyNewGame("Bob");
        data.ReCalculateWins("Bob", 1, 0, 1, 0);
        data.ReCalculateShots("Bob", 4, 0, 1, 1, 0, 2, 1, 1, 1);

        Assert.Equal(new[] { "Bob" }, data.GetNames());
        Assert.Equal(2, data.GetGamesPlayed("Bob"));
        Assert.Equal(1, data.GetGamesWon("Bob"));
        Assert.Equal(1, data.GetOverTimesPlayed("Bob"));
        Assert.Equal(9, data.GetShots("Bob"));
        Assert.Equal(2, data.GetThrowSuccessShots("Bob"));
        Assert.Equal(1, data.GetBounceSuccessShots("Bob"));
        Assert.Equal(4, data.GetCurrentShots("Bob"));
        Assert.Equal(1, data.GetCurrentExcellentShots("Bob"));
        Assert.Equal(0, data.GetCurrentLobSuccessShots("Bob"));
        Assert.Equal(-1, data.GetLastComputerVS("Bob"));
    }
}
