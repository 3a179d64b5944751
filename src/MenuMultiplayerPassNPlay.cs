/*
 * Drives the pass-and-play setup screen, where two players share one device. It shows two name
 * fields and Back and Continue buttons. Continue saves both names (the left slot from Player 2,
 * the right from Player 1), marks the values for use and opens "SelectTable". GetValues reports
 * typeOfTwoPlayer −2, fixed zero server settings and the same four-slot player defaults as the
 * online menu.
 */
using System.Collections;
using UnityEngine;

[System.Serializable, AddComponentMenu("Scripts/Menus/SubClasses/MenuMultiplayerPassNPlay")]
public class MenuMultiplayerPassNPlay : Menu
{
    public override void Awake()
    {
        base.Awake();
        gameRules = ((GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules)));
        useValues = false;
    }

    /// <summary>
    /// Player 1 edits the "RightPlayer1" name and Player 2 the "LeftPlayer1" name, and Continue
    /// writes them back under those same keys.
    /// </summary>
    public override void Start()
    {
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1");
        defaultPlayer2Name = dataController.GetDefaultName("LeftPlayer1");
    }

    public override void OnGUI()
    {
        base.OnGUI();
        menuController.BeginGroup();
        menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromRight(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Pass N' Play", menuData.guiSkin.label);
        menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.textField.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.customStyles[0].font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "Player 1", menuData.guiSkin.label);
        defaultPlayer1Name = GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        GUI.Label(Animations.SineInFromRight(generic2PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "Player 2", menuData.guiSkin.label);
        defaultPlayer2Name = GUI.TextField(Animations.SineInFromRight(generic2PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer2Name, 25, menuData.guiSkin.textField);
        if (GUI.Button(Animations.SineInFromRight(genericForward[menuController.GetResolutionIndex()], animationFrame), "Continue", menuData.guiSkin.button))
        {
            useValues = true;
            menuController.PlayClick();
            dataController.SetDefaultName("LeftPlayer1", defaultPlayer2Name);
            dataController.SetDefaultName("RightPlayer1", defaultPlayer1Name);
            menuController.SetMenu("SelectTable");
        }
        if (GUI.Button(Animations.SineInFromRight(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button))
        {
            useValues = false;
            menuController.SetMenu("Multiplayer");
            menuController.PlayClick();
        }
        menuController.EndGroup();
    }

    /// <summary>
    /// Runs each time the menu is shown. It marks this side as server, sets useValues true and
    /// reloads both saved names, so any unsaved edits are dropped.
    /// </summary>
    public override void OnEnable()
    {
        var gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
        gameRules.SetIsServer(true);
        Menu.AddGameInfo("Select How To Play.", true);
        useValues = true;
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1");
        defaultPlayer2Name = dataController.GetDefaultName("LeftPlayer1");
    }

    public override void OnDisable()
    {
    }

    /// <summary>
    /// The server entries are fixed, 0 for the tab and the string "0" for title and password. The
    /// per-player keys are 1-based, as in "playerIsHuman1", and reracks is 2 for each of the four
    /// slots.
    /// </summary>
    public override Hashtable GetValues()
    {
        // The base result is discarded and a new table is returned.
        base.GetValues();
        Hashtable values = new Hashtable();
        values.Add("typeOfTwoPlayer", -2);
        values.Add("findOrCreateServer", 0);
        values.Add("serverName", "0");
        values.Add("serverPassword", "0");
        int i;
        for (i = 0; i < playerAIDifficulty.Length; i++)
        {
            values.Add("playerAIDifficulty" + (i+1), playerAIDifficulty[i]);
        }
        for (i = 0; i < playerIsHuman.Length; i++)
        {
            values.Add("playerIsHuman" + (i+1), playerIsHuman[i]);
        }
        for (i = 0; i < playerIsHuman.Length; i++)
        {
            values.Add("playerReracks" + (i+1), 2);
        }
        values.Add("numberOfPlayers", 2);
        return values;
    }

    /// <summary>
    /// Clearing useValues makes UseValues return false until OnEnable or Continue sets it again.
    /// </summary>
    public override void Flush()
    {
        useValues = false;
    }

    public override bool UseValues()
    {
        return useValues;
    }

    public override void Main()
    {
    }

    private string defaultPlayer1Name;

    private string defaultPlayer2Name;

    private int[] playerAIDifficulty;

    private bool[] playerIsHuman;

    private GameRules gameRules;

    public MenuMultiplayerPassNPlay()
    {
        // Four player slots, of which only the first two are human.
        playerAIDifficulty = new int[]{ 0, 0, 0, 0 };
        playerIsHuman = new bool[]{ true, true, false, false };
    }
}
