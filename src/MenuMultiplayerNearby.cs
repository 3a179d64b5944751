/*
 * Draws the "Nearby" multiplayer menu, where the player edits their name and chooses to create or
 * find a BlueTooth match. OnEnable sets the shared GameRules object to server mode with the
 * "BlueTooth" protocol and resets this menu's state. "Find Match" switches GameRules to client
 * mode. Each button sets useValues and moves to another menu by name. GetValues then builds a
 * table of fixed two-player settings plus findOrCreateServer, and UseValues reports whether the
 * menu system should read it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/MenuMultiplayerNearby")]
public class MenuMultiplayerNearby : Menu
{
    /// <summary>
    /// Per-player settings indexed 0 to 3; GetValues writes them under keys numbered 1 to 4.
    /// </summary>
    private int[] playerAIDifficulty = new int[]{0, 0, 0, 0};

    private bool[] playerIsHuman = new bool[]{true, true, false, false};

    private GameRules gameRules;

    private int findOrCreateServer;

    private string defaultPlayer1Name;

    /// <summary>
    /// Stored in findOrCreateServer only when "Create Match" is pressed; otherwise it stays 0.
    /// </summary>
    private int BLUETOOTHCREATEMATCH = 4;

    /// <summary>
    /// Holds one rectangle per resolution index, so GetResolutionIndex must return 0 to 4 or the
    /// lookup throws.
    /// </summary>
    private Rect[] createMatch = new Rect[]{new Rect(37.5f, 82.5f, 112.5f, 48), new Rect(50, 110, 150, 64), new Rect(62.5f, 137.5f, 187.5f, 80), new Rect(93.75f, 206.25f, 281.25f, 120), new Rect(120, 264, 360, 153.6f)};

    private Rect[] findMatch = new Rect[]{new Rect(37.5f, 120, 112.5f, 48), new Rect(50, 160, 150, 64), new Rect(62.5f, 200, 187.5f, 80), new Rect(93.75f, 300, 281.25f, 120), new Rect(120, 384, 360, 153.6f)};

    public override void Awake()
    {
        base.Awake();
        this.gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
        useValues = false;
    }

    public override void Start()
    {
        findOrCreateServer = 0;
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1");
    }

    public override void OnGUI()
    {
        base.OnGUI();
        menuController.BeginGroup();
        menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromRight(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Nearby", menuData.guiSkin.label);
        menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.textField.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.customStyles[0].font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "My Name", menuData.guiSkin.label);
        // Writing the result back keeps the typed text across GUI frames, with a limit of 25
        // characters.
        defaultPlayer1Name = GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        if (GUI.Button(Animations.SineInFromRight(createMatch[menuController.GetResolutionIndex()], animationFrame), "Create Match", menuData.guiSkin.button))
        {
            useValues = true;
            // Server mode was already set in OnEnable, so creating a match only records the
            // choice.
            findOrCreateServer = BLUETOOTHCREATEMATCH;
            menuController.SetMenu("GameStyle");
        }

        if (GUI.Button(Animations.SineInFromRight(findMatch[menuController.GetResolutionIndex()], animationFrame), "Find Match", menuData.guiSkin.button))
        {
            useValues = true;
            GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
            // Finding a match joins as a client, which overrides the server flag set in OnEnable.
            gameRules.SetIsServer(false);
            menuController.SetMenu("WaitingForBlueTooth");
        }

        if (GUI.Button(Animations.SineInFromRight(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button))
        {
            // Clearing useValues makes UseValues report false, so the caller is told not to take
            // these settings.
            useValues = false;
            menuController.SetMenu("Multiplayer");
            menuController.PlayClick();
        }

        menuController.EndGroup();
    }

    public override void OnEnable()
    {
        GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
        gameRules.SetIsServer(true);
        gameRules.SetProtocol("BlueTooth");
        // Runs every time the menu is enabled, so findOrCreateServer goes back to 0 and the name
        // is reloaded, dropping earlier edits.
        AddGameInfo("Select How To Play.", true);
        useValues = true;
        findOrCreateServer = 0;
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1");
    }

    public override void OnDisable()
    {
    }

    public override Hashtable GetValues()
    {
        // The base table is discarded and a new one is built here.
        base.GetValues();
        Hashtable values = new Hashtable();
        values.Add("typeOfTwoPlayer", 1);
        values.Add("findOrCreateServer", findOrCreateServer);
        int i = 0;
        for (i = 0; i < playerAIDifficulty.Length; i++)
        {
            values.Add("playerAIDifficulty" + (i + 1).ToString(), playerAIDifficulty[i]);
        }

        for (i = 0; i < playerIsHuman.Length; i++)
        {
            values.Add("playerIsHuman" + (i + 1).ToString(), playerIsHuman[i]);
        }

        // Uses the length of playerIsHuman, giving four reracks keys, each set to 2.
        for (i = 0; i < playerIsHuman.Length; i++)
        {
            values.Add("playerReracks" + (i + 1).ToString(), 2);
        }

        // Stays 2 even though four per-player entries are written above.
        values.Add("numberOfPlayers", 2);
        return values;
    }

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
}
