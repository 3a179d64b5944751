/*
 * Checks behavior across the game scene: which music clip plays and the time scale through pause
 * and menus, low-quality settings read from a prefs file, the crowd, basement mesh and moving
 * blimp, path following, the More Games link, and two loading screens, one of them a scene
 * registered in the test. Playing scans the music manager's AudioSources for the clip now playing.
 */
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// Decides on the first AudioSource found playing; passing null asks that none be playing.
    /// </summary>
    static bool Playing(string clipName)
    {
        foreach (Component c in GameObject.Find("MusicManager").GetComponents(typeof(AudioSource)))
            if (((AudioSource)c).isPlaying) return ((AudioSource)c).clip.name == clipName;
        return clipName == null;
    }

    [Fact]
    public void MusicAndGameSpeedFollowTheGameState()
    {
        Match match = new Match(0);
        Assert.True(Playing("PlayingMusic1"));
        // During play time runs at double speed, and it is 0 while paused.
        Assert.Equal(2, Time.timeScale);
        match.Do("click Pause");
        Assert.Equal(0, Time.timeScale);
        // Options toolbar 3 selects the music track, here track 2.
        match.Do("click Options", "pick 3 2", "click Back", "click Resume");
        Assert.True(Playing("PlayingMusic2"));
        Assert.Equal(2, Time.timeScale);
        match.Do("click Pause", "click Main Menu");
        Assert.True(Playing("MenuMusic1"));
        match.Do("click Options", "pick 1 off");
        Assert.True(Playing(null));
    }

    [Fact]
    public void ASavedLowQualityHidesTheLampAndSunkCupsAndStopsTheGameInfo()
    {
        string prefs = Path.GetTempFileName();
        // The prefs file is written before the scene loads, so Quality 1 is already in effect at
        // start.
        File.WriteAllText(prefs, "int Quality=1\nint Auto Upload Query Count=2\n");
        Play play = new Play("Game", prefs);
        Assert.False(GameObject.Find("Lamp").light.enabled);
        Assert.Equal("TableLow", GameObject.Find("Table").GetComponent<MeshFilter>().mesh.name);
        Assert.DoesNotContain("label: Welcome", play.Screen);
        // No commands are passed to reach the main menu, because this scene starts without the
        // Welcome screen.
        Match match = new Match(play, 0, null);
        match.Throw(Match.TenCups[0]);
        match.WaitForTurn();
        // Low quality hides the sunk cup while the one beside it stays visible.
        Assert.False(GameObject.Find("LeftCup01").renderer.enabled);
        Assert.True(GameObject.Find("LeftCup02").renderer.enabled);
    }

    [Fact]
    public void TheRoomShowsTheCrowdWhilePlayingAndTheBasementFromTheThrowersSide()
    {
        Play play = new Play("Game");
        play.Do("pick 0 AutoUpload Off", "click Continue");
        // At the main menu the crowd is hidden and the basement shows its full mesh; two seconds
        // of running must move the blimp.
        Assert.False(GameObject.Find("Crowd").renderer.enabled);
        Assert.Equal("basementALL", GameObject.Find("BasementMeshController").GetComponent<MeshFilter>().mesh.name);
        Vector3 blimp = GameObject.Find("Blimp").transform.position;
        play.Console.Run(2);
        Assert.NotEqual(blimp, GameObject.Find("Blimp").transform.position);

        Match match = new Match(play, 0, null);
        Assert.True(GameObject.Find("Crowd").renderer.enabled);
        Assert.Equal("basementLEFT", GameObject.Find("BasementMeshController").GetComponent<MeshFilter>().mesh.name);
        match.Throw(Match.OffTheTable);
        match.WaitForTurn();
        match.Throw(Match.OffTheTable);
        match.WaitUntil(() => match.Cpu.IsTurn());
        match.Play.Console.Run(0.1f);
        // Once the turn has passed to the CPU, a further 0.1 seconds switches the basement to the
        // right-side mesh.
        Assert.Equal("basementRIGHT", GameObject.Find("BasementMeshController").GetComponent<MeshFilter>().mesh.name);
    }

    [Fact]
    public void APathFollowerMovedByARigidbodyReachesItsNodeAndOneWithoutANodeStaysPut()
    {
        Play play = new Play("Game");
        GameObject blimp = GameObject.Find("Blimp");
        // Adds a Rigidbody without gravity to the blimp, so the follower has to move it through
        // the body.
        blimp.AddComponent<Rigidbody>().useGravity = false;
        PathFollower follower = blimp.GetComponent<PathFollower>();
        PathNodeController node = follower.GetCurrentNode();
        float away = Vector3.Distance(node.transform.position, blimp.transform.position);
        play.Console.Run(1);
        Assert.True(Vector3.Distance(node.transform.position, blimp.transform.position) < away);
        // Steps frame by frame for up to 15 seconds until the follower moves on to the next node.
        for (float waited = 0; waited < 15 && follower.GetCurrentNode() == node; waited += Engine.FrameTime) play.Console.Run(Engine.FrameTime);
        Assert.NotEqual(node, follower.GetCurrentNode());
        // A follower with no node must run 0.1 seconds without logging an error.
        new GameObject("Idle").AddComponent<PathFollower>();
        play.Console.Run(0.1f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MoreGamesOpensTheStudiosPageThroughThePage()
    {
        Play play = new Play("Game");
        play.Do("click More Games!");
        // The link is opened by an external page call that is written to the console output.
        Assert.Contains("external: window.open('http://games-studio.example/Store','Studio Games')", play.Output.ToString());
    }

    [Fact]
    public void TheLoadingScreenDrawsItsBarWhileTheRefusedLicenceQuitsBeforeTheWaitEnds()
    {
        // SceneX shows the loading bar image and the licence refusal text, then asks to quit
        // within 10 seconds while still on SceneX.
        Play play = new Play("SceneX");
        Assert.Contains("box: [image LoadingFull4 ", play.Screen);
        Assert.Contains("text: " + AppUp.StoreLicence.Refusal, play.Screen);
        play.Console.Run(10);
        Assert.True(Engine.QuitRequested);
        Assert.Equal("SceneX", Application.loadedLevelName);
    }

    [Fact]
    public void ALoadingScreenOfItsOwnStartsEmptyAndLoadsItsLevelWhenItsWaitEnds()
    {
        // Registers a loading scene built in code; all three texture fields share one five-element
        // array whose last entry is named Bar.
        Engine.RegisterScene("Loading", () =>
        {
            LoadLevelWithScreen loading = new GameObject("LoadingScreen").AddComponent<LoadLevelWithScreen>();
            loading.levelToLoad = "Game";
            loading.waitTime = 3;
            loading.loadingScreen = loading.loadingEmpty = loading.loadingFull = new Texture2D[5];
            loading.loadingFull[4] = new Texture2D { name = "Bar" };
            loading.guiSkin = new GUISkin();
        });
        Play play = new Play("Game");
        play.Console.Run(5);
        Time.timeScale = 1;
        play.Console.Load("Loading");
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Contains("box: [image Bar 307x88]", play.Screen);
        // Two seconds of running are enough for it to load Game.
        play.Console.Run(2);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }
}
