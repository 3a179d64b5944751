/*
 * Tests score upload and the online score list by driving the game through scripted screen actions
 * and reading back its rendered screen text. Each test that needs the score site starts it as a
 * child process on its own port and points SCORE_URL at it before starting the game. The failure
 * test points SCORE_URL at a port where nothing is started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Xunit;

public class ScoreTests
{
    static Server ScoreSite(int port)
    {
        // SCORE_URL is process-wide, so each test sets its own value before creating its Play.
        Environment.SetEnvironmentVariable("SCORE_URL", "http://127.0.0.1:" + port + "/");
        // The port and message reach the child process as environment variables.
        return new Server("ScoreServer", port, new Dictionary<string, string> { { "SCORE_PORT", port.ToString() }, { "SCORE_MESSAGE", "New tables" } });
    }

    [Fact]
    public void AFinishedMatchPostsTheHumansScoreOnlyWhileAutoUploadIsOn()
    {
        using (Server site = ScoreSite(18085))
        {
            Play play = new Play("Game");
            // The trailing actions enter Alice and the zip code 12345 and save them, so the upload
            // below is listed under that name.
            Match match = new Match(play, 0, "6 Cup / 3 Rebuttal", "click Continue", "type 0 Alice", "type 1 12345", "click Save");
            foreach (int[] cup in Match.SixCups)
            {
                match.Throw(cup);
                match.WaitForTurn();
            }
            // The upload runs in the background, so the test polls the screen for the result label
            // with a limit of 20 rather than checking once.
            match.WaitUntil(() => play.Screen.Contains("label: Upload Successful!"), 20);
            Assert.Contains("label: Upload Successful!", play.Screen);
            string listed = new HttpClient().GetStringAsync("http://127.0.0.1:18085/scores").Result;
            // A single upload gives a list whose first entry is Alice.
            Assert.StartsWith("Alice - ", listed);

            // Turns auto upload off before the second match, so that match must not add a score.
            play.Do("click Menu", "click Options", "pick 2 off", "click Back");
            match = new Match(play, 0, "6 Cup / 3 Rebuttal");
            foreach (int[] cup in Match.SixCups)
            {
                match.Throw(cup);
                match.WaitForTurn();
            }
            // The extra turn wait and console run give any upload time to happen before the list
            // is compared, so an unchanged list shows that no upload was sent.
            match.WaitForTurn();
            match.Play.Console.Run(5);
            Assert.Equal(listed, new HttpClient().GetStringAsync("http://127.0.0.1:18085/scores").Result);
        }
    }

    [Fact]
    public void OnlineScoresListTheBestFirstWithinTheTimeAndZipCodeAskedFor()
    {
        using (Server site = ScoreSite(18086))
        {
            // Seeds the server's working folder with tab-separated rows of UTC time, score, zip
            // code, an empty field and name; Carol's row is two years old.
            File.WriteAllText(Path.Combine(site.Folder, "scores.txt"),
                DateTime.UtcNow.AddYears(-2).ToString("o") + "\t3000\t12345\t\tCarol\n" +
                DateTime.UtcNow.ToString("o") + "\t1000\t12345\t\tAlice\n" +
                DateTime.UtcNow.ToString("o") + "\t2000\t54321\t\tBob\n");
            Play play = new Play("Game");
            play.Do("pick 0 AutoUpload Off", "click Continue", "click Statistics & Scores");
            // With no filter, all three rows are listed from highest score to lowest.
            Assert.Contains("box: 1. Carol - 3000\n  2. Bob - 2000\n  3. Alice - 1000\n", play.Do("click Online Scores"));
            // Today drops Carol's two-year-old row.
            Assert.Contains("box: 1. Bob - 2000\n  2. Alice - 1000\n", play.Do("pick 0 Today"));
            // Today plus Local with 12345 also drops Bob's 54321 row, leaving only Alice.
            Assert.Contains("box: 1. Alice - 1000\nrepeat", play.Do("pick 1 Local", "type 0 12345"));
            // All Time keeps the Local filter: Carol and Alice match 12345, and Bob does not.
            Assert.Contains("box: 1. Carol - 3000\n  2. Alice - 1000\nrepeat", play.Do("pick 0 All Time"));
        }
    }

    [Fact]
    public void WithTheSiteDownTheScreensSayTheDownloadOrUploadFailedAndKeepWorking()
    {
        // No server is started on 18087, so every download and upload fails.
        Environment.SetEnvironmentVariable("SCORE_URL", "http://127.0.0.1:18087/");
        Play play = new Play("Game");
        Match match = new Match(play);
        play.Do("click Continue", "type 0 Dave", "click Save", "click Statistics & Scores", "click Online Scores");
        match.WaitUntil(() => play.Screen.Contains("label: Download Failed!"), 20);
        Assert.Contains("label: Download Failed!", play.Screen);
        // After the failure, Back still returns to the stats screen.
        Assert.Contains("label: View Stats", play.Do("click Back"));

        match = new Match(play, 0, "6 Cup / 3 Rebuttal", "click Back");
        foreach (int[] cup in Match.SixCups)
        {
            match.Throw(cup);
            match.WaitForTurn();
        }
        match.WaitUntil(() => play.Screen.Contains("label: Upload Failed!"), 20);
        Assert.Contains("label: Upload Failed!", play.Screen);
        // Retry after a failed upload returns to a running match with its Pause button.
        Assert.Contains("button: Pause", play.Do("click Retry"));
    }
}
