/*
 * Plays single-player matches against the CPU in-process through the Match helper. Match starts
 * the game scene, clicks through the menus at a chosen CPU level and style, and throws by moving
 * the mouse, pressing, waiting and releasing. The tests then advance the engine with WaitForTurn
 * or WaitUntil and read state straight from scene components (players, rules, ball and cups) to
 * check scoring, turn passing, rebuttals, overtime, Old School rules, pausing, bounce shots,
 * swats, reracks and the aiming tracer. Every test begins with a new Play, so it starts from a
 * fresh prefs file and random seed 7.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MatchTests
{
    [Fact]
    public void AMatchAgainstTheCpuEndsInGameOverWithBothPlayersStatsAndRetryGoesOneLevelUp()
    {
        Match match = new Match(0, "6 Cup / 3 Rebuttal");
        string name = match.Human.GetName();
        // Each SixCups aim sinks one CPU cup, so after the sixth the CPU is out of cups and first
        // takes its rebuttal (checked below).
        foreach (int[] cup in Match.SixCups)
        {
            match.Throw(cup);
            match.WaitForTurn();
        }
        // Returns once the screen shows WaitForTurn's default stop text "button: Retry\n", the
        // game-over screen.
        string over = match.WaitForTurn();
        Assert.Contains("label: You Win!", over);
        // Square brackets mark the selected toolbar item, here the human's name.
        Assert.Contains("toolbar 0: [" + name + "] | Bella 0", over);
        Assert.Contains("Games Won: 1", over);
        Assert.Contains("label: " + name + " with " + match.Human.GetCupsSank() + " cups sank, Bella 0 with " + match.Cpu.GetCupsSank() + " cups sank", match.Do("wait 1"));
        Assert.Equal("Bella 0", match.Rules.GetLoser().GetName());
        Assert.True(match.Cpu.HasHadRebuttle());

        // Retry starts a new match one CPU level up, from 0 to 1, with the CPU back at six cups.
        match.Do("click Retry");
        Assert.Equal(1, match.Cpu.GetAIDifficulty());
        Assert.Equal(6, match.Cpu.GetCupsLeft());
        string stats = match.Do("click Pause", "click Main Menu", "click Statistics & Scores", "click My Stats");
        Assert.Contains("toolbar 0: [" + name + "]", stats);
        Assert.Contains("Games Won: 1\n  Games Played: 1", stats);
        Assert.Contains("Total Successful Shots: 6", stats);
        // Calling ReCalculateWins for the same name raises Games Played from 1 to 2 while Games
        // Won stays at 1.
        GameObject.Find("GameControl").GetComponent<DataController>().ReCalculateWins(name, 1, 0, 0, 0);
        Assert.Contains("Games Won: 1\n  Games Played: 2", match.Do("click Back", "click My Stats"));
        // Fails if the engine logged any error during the whole run.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheNextCpuLevelStepsUpAfterAWinAndDownAfterALoss()
    {
        Play play = new Play("Game");
        MenuController menus = GameObject.Find("MenuControl").GetComponent<MenuController>();
        DataController data = GameObject.Find("GameControl").GetComponent<DataController>();
        // A name with no recorded game gets level 5.
        Assert.Equal(5, menus.GetComputerDifficultyAuto("Nobody"));
        data.SetLastComputerVS("Bob", 7);
        data.SetLastComputerWin("Bob", true);
        // Last level 7 and a win gives 8; the loss below gives 6.
        Assert.Equal(8, menus.GetComputerDifficultyAuto("Bob"));
        data.SetLastComputerWin("Bob", false);
        Assert.Equal(6, menus.GetComputerDifficultyAuto("Bob"));
        data.SetLastComputerVS("Bob", 0);
        // From level 0 after a loss the level stays at 0, and after a win at level 10 it stays at
        // 10.
        Assert.Equal(0, menus.GetComputerDifficultyAuto("Bob"));
        data.SetLastComputerVS("Bob", 10);
        data.SetLastComputerWin("Bob", true);
        Assert.Equal(10, menus.GetComputerDifficultyAuto("Bob"));
    }

    [Fact]
    public void ABallInTheThrowersOwnCupSinksNothingAndOneInTheOpponentsCupSinksIt()
    {
        Match match = new Match(0);
        Protocol protocol = match.Rules.GetCurrentProtocol();
        GameObject own = GameObject.Find("RightCup01"), theirs = GameObject.Find("LeftCup01");
        // Sends the throw straight through the protocol as the human "RightPlayer1", passing a
        // point three units above the thrower's own cup.
        protocol.MessageThrowBall("RightPlayer1", Vector3.zero, own.transform.position + new Vector3(0, 3, 0), Time.timeSinceLevelLoad);
        match.WaitForTurn();
        Assert.False(((CupController)own.GetComponentInChildren(typeof(CupController))).IsSank());
        Assert.Equal(0, match.Human.GetCupsSank());
        // A first shot does not pass the turn, so the human still throws next.
        Assert.True(match.Human.IsTurn());

        protocol.MessageThrowBall("RightPlayer1", Vector3.zero, theirs.transform.position + new Vector3(0, 3, 0), Time.timeSinceLevelLoad);
        match.WaitForTurn();
        Assert.True(((CupController)theirs.GetComponentInChildren(typeof(CupController))).IsSank());
        Assert.Equal(1, match.Human.GetCupsSank());
        // The CPU starts with ten cups, so one sunk leaves 9.
        Assert.Equal(9, match.Cpu.GetCupsLeft());
    }

    [Fact]
    public void TheTurnPassesAfterTwoShotsUnlessBothSank()
    {
        Match match = new Match(0);
                match.Throw(Match.OffTheTable);
        match.WaitForTurn();
        Assert.True(match.Human.IsTurn());
        match.Throw(Match.OffTheTable);
        // WaitUntil is used because WaitForTurn would run on through the CPU's turn until the
        // human could throw again.
        match.WaitUntil(() => !match.Human.IsTurn());
        Assert.True(match.Cpu.IsTurn());
        Assert.False(match.Human.IsTurn());

        // Lets the CPU take its whole turn.
        match.WaitForTurn();
        match.Throw(Match.TenCups[0]);
        match.WaitForTurn();
        match.Throw(Match.TenCups[1]);
        match.WaitForTurn();
        Assert.Equal(2, match.Human.GetCupsSank());
        // Two hits in a row leave the turn with the human.
        Assert.True(match.Human.IsTurn());
        Assert.False(match.Human.HasShotAll());
    }

    [Fact]
    public void AShotAimedNearTheBottomLeftCornerIsThrown()
    {
        Match match = new Match(0);
        match.Throw(new[] { 50, 80 });
        // No engine time is run, so only the release itself is checked.
        Assert.True(match.Ball.IsThrown());
    }

    [Fact]
    public void ARebuttalThatSinksEveryCupLeftStartsOvertime()
    {
        Match match = new Match(10, "6 Cup / 3 Rebuttal");
                // At level 10 the human misses until the CPU has sunk every cup, which gives the
                // human a rebuttal.
                while (!match.Cpu.IsWinner())
        {
            match.Throw(Match.OffTheTable);
            match.WaitForTurn();
        }
        Assert.True(match.Human.HasHadRebuttle());
        for (int i = 0; i < 5; i++)
        {
            match.Throw(Match.SixCups[i]);
            match.WaitForTurn();
        }
        // After five of six rebuttal hits the CPU still counts as the winner.
        Assert.True(match.Cpu.IsWinner());
        match.Throw(Match.SixCups[5]);
        // Sinking the last cup starts overtime, which overTimesPlayed records; both sides then
        // have 3 cups and the CPU throws first.
        match.WaitUntil(() => match.Human.record.overTimesPlayed == 1);
        Assert.False(match.Cpu.IsWinner());
        Assert.Equal(3, match.Human.GetCupsLeft());
        Assert.Equal(3, match.Cpu.GetCupsLeft());
        Assert.True(match.Cpu.IsTurn());
    }

    [Fact]
    public void OldSchoolEndsTheGameOnTheLastCupWithoutRebuttal()
    {
        Play play = new Play("Game");
        play.Do("pick 0 AutoUpload Off", "click Continue");
        // Jumps straight to the NewGame menu, then 1.2 seconds let it show before Quick Play 1
        // starts an Old School game.
        GameObject.Find("MenuControl").GetComponent<MenuController>().SetMenu("NewGame");
        play.Console.Run(1.2f);
        play.Do("click Quick Play 1");
        Match match = new Match(play);
        Assert.True(match.Rules.IsOldSchool());
        Assert.Equal(6, match.Cpu.GetCupsLeft());
        int cpuShots = 0;
        foreach (int[] cup in Match.SixCupsOldSchool)
        {
            // The CPU's shot count is saved before each throw; it must not change after the last
            // cup, so no rebuttal shot is taken.
            cpuShots = match.Cpu.record.shots;
            match.Throw(cup);
            match.WaitForTurn();
        }
        Assert.Contains("label: You Win!", match.Screen);
        Assert.Equal(cpuShots, match.Cpu.record.shots);
    }

    [Fact]
    public void APausedMatchStandsStillAndGoesOnWhereItWasWhenResumed()
    {
        Match match = new Match(10);
        match.Throw(Match.OffTheTable);
        match.WaitForTurn();
        match.Throw(Match.OffTheTable);
        match.WaitUntil(() => match.Cpu.IsTurn());
        // Snapshot taken at the start of the CPU's turn.
        int shots = match.Cpu.record.shots, cupsLeft = match.Human.GetCupsLeft();
        Assert.Contains("button: Resume", match.Do("click Pause"));
        // Twenty seconds of engine time while paused must bring no throw and no shot.
        match.Play.Console.Run(20);
        Assert.False(match.Ball.IsThrown());
        Assert.Equal(shots, match.Cpu.record.shots);
        Assert.True(match.Cpu.IsTurn());
        match.Do("click Resume");
        match.WaitUntil(() => match.Ball.IsThrown());
        Assert.True(match.Ball.IsThrown());
        match.WaitForTurn();
        // Either a higher shot count or one fewer human cup shows that the CPU threw after
        // resuming.
        Assert.True(match.Cpu.record.shots > shots || match.Human.GetCupsLeft() < cupsLeft);
    }

    [Fact]
    public void ABounceShotLetsTheThrowerPullTheOpponentCupHeClicks()
    {
        Match match = new Match(0);
        // A 0.42-second hold at this aim makes the bounce shot the test relies on.
        match.Throw(new[] { 683, 114 }, 0.42f);
        // Waits until the pull is offered, its timer has run out and input is enabled, so the
        // click below is accepted.
        match.WaitUntil(() => match.Human.CanRemoveOpponentCup() && match.Human.GetRemoveOpponentCupTimer() <= 0 && GameObject.Find("GameControl").GetComponent<GameController>().IsInputEnabled());
        Assert.Contains("label: Pull a Cup (tap to select)", match.Do("show"));
        // The bounce shot has already sunk one of the ten cups.
        Assert.Equal(9, match.Cpu.GetCupsLeft());
        GameObject picked = GameObject.Find("LeftCup05");
        // Clicks the screen point 1.2 units above LeftCup05 to pick that cup.
        Vector3 onScreen = Camera.main.WorldToScreenPoint(picked.transform.position + new Vector3(0, 1.2f, 0));
        match.Do("mouse " + (int)onScreen.x + " " + (int)onScreen.y, "press", "release");
        match.WaitUntil(() => ((CupController)picked.GetComponentInChildren(typeof(CupController))).IsSank());
        Assert.Equal(8, match.Cpu.GetCupsLeft());
        Assert.False(match.Human.CanRemoveOpponentCup());
    }

    [Fact]
    public void TheCpuSwatsABouncedBallAndSoCanTheHuman()
    {
        Match match = new Match(10);
        match.Throw(new[] { 683, 114 }, 0.42f);
        // Also stops when the ball is done, so a missed swat fails the Assert instead of waiting
        // the full 60 seconds.
        match.WaitUntil(() => match.Ball.WasSwatted() || match.Ball.IsDone());
        Assert.True(match.Ball.WasSwatted());
        Assert.Contains("label: Swatted!", match.Do("show"));
        match.WaitForTurn();
        match.Throw(Match.OffTheTable);
        match.WaitUntil(() => match.Cpu.IsTurn());

        // Injects a CPU throw as "LeftPlayer1", then waits up to 10 seconds for the ball to bounce
        // and pass z < -8 toward the human.
        match.Rules.GetCurrentProtocol().MessageThrowBall("LeftPlayer1", new Vector3(0, -200, -725), new Vector3(0, 10, 15), Time.timeSinceLevelLoad);
        match.WaitUntil(() => match.Ball.DidBounce() && match.Ball.transform.position.z < -8, 10);
        Vector3 onScreen = Camera.main.WorldToScreenPoint(match.Ball.transform.position);
        match.Do("mouse " + (int)onScreen.x + " " + (int)onScreen.y, "press");
        // The press is held for up to one second until the swat registers.
        match.WaitUntil(() => match.Ball.WasSwatted(), 1);
        match.Do("release");
        Assert.True(match.Ball.WasSwatted());
    }

    [Fact]
    public void TheRerackButtonPutsTheOpponentsCupsInTheFormationThatFits()
    {
        Match match = new Match(0);
        // Four hits over two human turns, since a pair of hits keeps the turn.
        for (int i = 0; i < 4; i++)
        {
            match.Throw(Match.TenCups[i]);
            match.WaitForTurn();
        }
        Assert.Equal(4, match.Human.GetCupsSank());
        Assert.Contains("button: Rerack", match.Screen);
        Assert.DoesNotContain("button: Rerack", match.Do("click Rerack"));
        Assert.Equal(1, match.Human.GetReracks());
        // Each CPU cup still standing must sit at a position in the six-cup formation.
        System.Collections.Generic.List<Vector3> formation = match.Human.GetPositionArray(6);
        foreach (GameObject cup in GameObject.FindGameObjectsWithTag("LeftSideCup"))
            if (!((CupController)cup.GetComponentInChildren(typeof(CupController))).IsSank())
                Assert.Contains(cup.transform.position, formation);
    }

    [Fact]
    public void TheTracerTurnsBlueWhenTheAimGoesInAndIsHiddenWhenOptionsTurnItOff()
    {
        Match match = new Match(0);
        LineRenderer arc = GameObject.Find("BallTracer-DownArc").GetComponent<LineRenderer>();
        // Each "wait 0.04" lets a frame update the tracer; 683,302 is the TenCups aim that sinks a
        // cup.
        match.Do("mouse 683 302", "press", "wait 0.04");
        Assert.True(arc.enabled);
        Assert.Equal(new Color(0, 0, 1, 0.3f), arc.material.color);
        match.Do("mouse 683 200", "wait 0.04");
        Assert.Equal(new Color(1, 1, 0, 0.3f), arc.material.color);
        match.Do("mouse 683 600", "wait 0.04");
        Assert.Equal(new Color(1, 0, 0, 0.3f), arc.material.color);
        match.Do("release");
        // Releasing throws the ball; the test waits for the turn to come back before changing
        // options.
        match.WaitForTurn();

        // Toolbar 0 in Options is the tracer setting.
        match.Do("click Pause", "click Options", "pick 0 off", "click Back", "click Resume");
        match.Do("mouse 683 302", "press", "wait 0.04");
        Assert.False(arc.enabled);
    }
}
