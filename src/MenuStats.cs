/*
 * Draws a tabbed statistics screen: a horizontally scrolling toolbar of player names and, below
 * it, a scrolling box with the text report for the selected name. DrawStats handles layout and tab
 * selection, GetStatsInfo builds the report from dataController counters, and ToPercentage turns
 * count pairs into rates. Layout rectangles are kept in arrays with one entry per resolution, read
 * through menuController.GetResolutionIndex(). The report is cached in statsText and rebuilt only
 * when the selected tab changes.
 */
using UnityEngine;
using System;


[Serializable]
[AddComponentMenu ("Scripts/Menus/SuperClasses/Stats")]
public class MenuStats : Menu
{
    /// <summary>
    /// Each layout array holds five rectangles, one per resolution index, so the index must lie in
    /// 0 to 4. This one gives the position and size of the name scroll view on screen.
    /// </summary>
    private Rect[] statsPlayerNamesScrollView =  new [] {new Rect (7.5f, 45.0f, 225, 39.75f), new Rect (10, 60, 300, 53), new Rect (12.5f, 75.0f, 375, 66.25f), new Rect (18.75f, 112.5f, 562.5f, 99.375f), new Rect (24f, 144f, 720f, 60f)};
    /// <summary>
    /// Only x, y and height are used from these; the width is computed from the number of names in
    /// DrawStats.
    /// </summary>
    private Rect[] statsStatsPagesScroll = new [] { new Rect (0, 0, 0, 26), new Rect (0, 0, 0, 35), new Rect (0, 0, 0, 43), new Rect (0, 0, 0, 65), new Rect (0, 0, 0, 60) };
    private Rect[] statsStatsScrollView = new [] { new Rect (7.5f, 86.25f, 221.25f, 120), new Rect (10, 115, 295, 160), new Rect (12.5f, 143.75f, 368.75f, 200), new Rect (18.75f, 215.625f, 553.125f, 300), new Rect (18.75f, 215.625f, 553.125f, 300) };
    /// <summary>
    /// Used both as the scroll content area and as the box the report is drawn in, so its height
    /// (780 to 1950) sets how far the report can scroll.
    /// </summary>
    private Rect[] statsBox = new [] { new Rect (112.5f, 82.5f, 202.5f, 780), new Rect (150, 110, 270, 1040), new Rect (187.5f, 137.5f, 337.5f, 1300), new Rect (281.25f, 206.25f, 506.25f, 1950), new Rect (281.25f, 206.25f, 506.25f, 1950) };
   
    private Vector2 statsScrollPos;
    private Vector2 playerScrollPos;
    /// <summary>
    /// Index of the selected tab in the names array; lastStatsFor is the index the cached statsText
    /// was built for, with -1 meaning none yet.
    /// </summary>
    protected int statsFor = 0;
    protected int lastStatsFor = -1;
    private string statsText;
	
    /// <summary>
    /// namesStats and isAcrossNetwork are read as parallel arrays: the selected tab index is used
    /// in both, so isAcrossNetwork needs at least as many entries as there are names. extended adds
    /// the current game section to the report.
    /// </summary>
    public virtual void DrawStats(string[] namesStats, bool[] isAcrossNetwork, bool extended)
    {
        // A null or empty names array skips the toolbar and shows a fixed placeholder box inside
        // the same stats scroll view.
        if (namesStats != null && namesStats.Length > 0)
        {
            // backRect supplies the toolbar's position and height at this resolution; its zero
            // width is replaced below by the per-name width.
            Rect backRect = statsStatsPagesScroll[menuController.GetResolutionIndex()];

            // The scroll content and the toolbar inside it are 160 wide per name, so with 3 names
            // both are 480 wide.
            playerScrollPos = GUI.BeginScrollView(Animations.SineInFromTop(statsPlayerNamesScrollView[menuController.GetResolutionIndex()], animationFrame), playerScrollPos, new Rect(backRect.x, backRect.y, 160 * namesStats.Length, backRect.height));
            // The toolbar returns the index clicked this frame, or the statsFor passed in when
            // nothing is clicked, so the selection persists across frames.
            statsFor = GUI.Toolbar(Animations.SineInFromTop(new Rect(backRect.x, backRect.y, 160 * namesStats.Length, backRect.height), animationFrame), statsFor, namesStats, menuData.guiSkin.customStyles[0]);
        
            // This EndScrollView closes the name scroll view before the stats scroll view begins.
            GUI.EndScrollView();
        
            // The stats text is rebuilt only when the selected tab changes. OnEnable selects the
            // first tab and resets lastStatsFor to -1 so the first draw after enabling always
            // rebuilds it.
            if (statsFor != lastStatsFor)
            {
                lastStatsFor = statsFor;
                statsText = GetStatsInfo(namesStats[statsFor], isAcrossNetwork[statsFor], extended);
            }

            statsScrollPos = GUI.BeginScrollView(Animations.SineInFromTop(statsStatsScrollView[menuController.GetResolutionIndex()], animationFrame), statsScrollPos, statsBox[ menuController.GetResolutionIndex() ]);
                // Box and label both draw statsText inside the scroll content, the box over the
                // full statsBox area and the label in a fixed 200 by 200 rectangle at the content
                // origin.
                GUI.Box(statsBox[ menuController.GetResolutionIndex() ], statsText, menuData.guiSkin.customStyles[2]);
                GUI.Label(new Rect(0,0,200,200), statsText);
           
            GUI.EndScrollView();
        }else{
            statsScrollPos = GUI.BeginScrollView(Animations.SineInFromTop(statsStatsScrollView[menuController.GetResolutionIndex()], animationFrame), statsScrollPos, statsBox[ menuController.GetResolutionIndex() ]);
                GUI.Box(new Rect( 0,0, 320, 120), "No Stats Yet", menuData.guiSkin.customStyles[2]);
            GUI.EndScrollView();
        }
        
    }


    /// <summary>
    /// Builds the report in up to two sections. The all-time counters and rates are always read;
    /// the current game section is added when extended is true, and the all games section only when
    /// isAcrossNetwork is false, so extended false with isAcrossNetwork true yields just the
    /// heading line. A null name returns "No Data".
    /// </summary>
    public virtual String GetStatsInfo(String nameForStats, bool isAcrossNetwork, bool extended)
    {
        if (nameForStats != null)
        {
            String toReturn = null;
            int gamesPlayed = dataController.GetGamesPlayed(nameForStats);
            int gamesWon = dataController.GetGamesWon(nameForStats);
            int overTimesPlayed = dataController.GetOverTimesPlayed(nameForStats);
            int overTimesWon = dataController.GetOverTimesWon(nameForStats);
            int shots = dataController.GetShots(nameForStats);
            int lobShots = dataController.GetLobShots(nameForStats);
            int throwShots = dataController.GetThrowShots(nameForStats);
            int bounceShots = dataController.GetBounceShots(nameForStats);
            int lobSuccessShots = dataController.GetLobSuccessShots(nameForStats);
            int throwSuccessShots = dataController.GetThrowSuccessShots(nameForStats);
            int bounceSuccessShots = dataController.GetBounceSuccessShots(nameForStats);
            // Successful shots are the sum of the three shot kinds, and successRate divides that
            // sum by the total shot count. Example: lob 3, throw 1 and bounce 0 successes over 10
            // shots gives 4 successful shots and a 40% rate.
            int successfulShots = (lobSuccessShots + throwSuccessShots + bounceSuccessShots);
            float lobSuccessRate = ToPercentage(lobSuccessShots, lobShots);
            float throwSuccessRate = ToPercentage(throwSuccessShots, throwShots);
            float bounceSuccessRate = ToPercentage(bounceSuccessShots, bounceShots);
            float successRate = ToPercentage((lobSuccessShots + throwSuccessShots + bounceSuccessShots), shots);
            // Rates with a zero denominator, such as a player with no games played, come out as 0
            // through ToPercentage.
            float winRate = ToPercentage(gamesWon, gamesPlayed);
            float overtimeWinRate = ToPercentage(overTimesWon, overTimesPlayed);
            int greatShots = dataController.GetGreatShots(nameForStats);
            int excellentShots = dataController.GetExcellentShots(nameForStats);
            int points = dataController.GetScore(nameForStats);

            toReturn = "Statistics for: " + nameForStats + "\n\n";

            if (extended)
            {
                int currentShots = dataController.GetCurrentShots(nameForStats);
                int currentLobShots = dataController.GetCurrentLobShots(nameForStats);
                int currentThrowShots = dataController.GetCurrentThrowShots(nameForStats);
                int currentBounceShots = dataController.GetCurrentBounceShots(nameForStats);

                int currentLobSuccessShots = dataController.GetCurrentLobSuccessShots(nameForStats);
                int currentThrowSuccessShots = dataController.GetCurrentThrowSuccessShots(nameForStats);
                int currentBounceSuccessShots = dataController.GetCurrentBounceSuccessShots(nameForStats);
                int currentSuccessfulShots = (currentLobSuccessShots + currentThrowSuccessShots + currentBounceSuccessShots);

                int currentGreatShots = dataController.GetCurrentGreatShots(nameForStats);
                int currentExcellentShots = dataController.GetCurrentExcellentShots(nameForStats);

                // Current game rates are cast to int, which truncates: 2 successes in 3 shots
                // gives 66.67, shown as 66. All-time rates stay float and are printed with their
                // fractional part.
                int currentLobSuccessRate = (int)ToPercentage(currentLobSuccessShots, currentLobShots);
                int currentThrowSuccessRate = (int)ToPercentage(currentThrowSuccessShots, currentThrowShots);
                int currentBounceSuccessRate = (int)ToPercentage(currentBounceSuccessShots, currentBounceShots);
                int currentSuccessRate = (int)ToPercentage((currentLobSuccessShots + currentThrowSuccessShots + currentBounceSuccessShots), currentShots);

                int currentPoints = dataController.GetCurrentScore(nameForStats);

                toReturn = toReturn +
                           "-----------------------------------\n" +
                           "CURRENT GAME\n" +
                           "-----------------------------------\n" +
                           "\n" +
                           "\nPoints Earned: " + currentPoints +
                            "\n" +
                            "\n" +
                           "\nTotal Success Rate: " + currentSuccessRate + "%" +
                           "\n  Lob Success Rate: " + currentLobSuccessRate + "%" +
                           "\n  Throw Success Rate: " + currentThrowSuccessRate + "%" +
                           "\n  Bounce Success Rate: " + currentBounceSuccessRate + "%" +
                           "\n" +
                           "\nTotal Shots: " + currentShots +
                           "\n  Lob Shots: " + currentLobShots +
                           "\n  Throw Shots: " + currentThrowShots +
                           "\n  Bounce Shots: " + currentBounceShots +
                           "\n" +
                           "\nTotal Success Shots: " + currentSuccessfulShots +
                           "\n  Lob Success Shots: " + currentLobSuccessShots +
                           "\n  Throw Success Shots: " + currentThrowSuccessShots +
                           "\n  Bounce Success Shots: " + currentBounceSuccessShots +
                            "\n" +
                           "\nGreat Shots: " + currentGreatShots +
                           "\nExcellent Shots: " + currentExcellentShots +
                           "\n" +
                           "\n";
            }

            if (!isAcrossNetwork)
            {
                toReturn = toReturn +
                           "-----------------------------------\n" +
                           "ALL GAMES\n" +
                           "-----------------------------------\n" +
                           "\n" +
                           "Total Points: " + points +
                           "\n" +
                           "\n" +
                           "\nWin Rate: " + winRate + "%" +
                           "\nOvertime Win Rate: " + overtimeWinRate + "%" +
                           "\n" +
                           "\nGames Won: " + gamesWon +
                           "\nGames Played: " + gamesPlayed +
                           "\n" +
                           "\nOvertimes Won: " + overTimesWon +
                           "\nOvertimes Played: " + overTimesPlayed +
                           "\n" +
                           "\nTotal Success Rate: " + successRate + "%" +
                           "\n  Lob Success Rate: " + lobSuccessRate + "%" +
                           "\n  Throw Success Rate: " + throwSuccessRate + "%" +
                           "\n  Bounce Success Rate: " + bounceSuccessRate + "%" +
                           "\n" +
                           "\nTotal Shots: " + shots +
                           "\n  Lob Shots: " + lobShots +
                           "\n  Throw Shots: " + throwShots +
                           "\n  Bounce Shots: " + bounceShots +
                           "\n" +
                           "\nTotal Successful Shots: " + successfulShots +
                           "\n  Successful Lob Shots: " + lobSuccessShots +
                           "\n  Successful Throw Shots: " + throwSuccessShots +
                           "\n  Successful Bounce Shots: " + bounceSuccessShots +
                           "\n" +
                           "\nGreat Shots!: " + greatShots +
                           "\nExcellent Shots!: " + excellentShots +
                           "\n";
            }

            return toReturn;
        }else{
            return "No Data";
        }
    }

    /// <summary>
    /// Converts both counts to float first so the division is not integer division; 1 of 4 gives
    /// 0.25 times 100, that is 25. A total of 0 returns 0 instead of dividing by zero.
    /// </summary>
    public virtual float ToPercentage(int success, int total)
    {
        float _success = success;
        float _total = total;

        return (((total != 0)) ? (_success / _total) * 100f : 0f);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        AddGameInfo("View Your Stats!", true);
        statsFor = 0;
        lastStatsFor = -1;
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Main()
    {
       
    }

}
