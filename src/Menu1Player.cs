/*
 * Single-player setup menu: it lets the player type a name and pick the computer opponent's
 * difficulty, then hands those choices on through the menu controller. OnEnable reloads the last
 * saved name. OnGUI draws the sliding widgets and saves the name before switching to table
 * selection. GetValues turns the fixed four-slot player arrays into the settings table. useValues
 * tells the controller whether that table should be used; Back and Flush clear it.
 */
using System;
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Menus/SubClasses/1Player")]
[System.Serializable]
public class Menu1Player : Menu
{
    string defaultPlayer1Name = "";
    /// <summary>
    /// Slot 0 is marked human in Start, and slot 1 holds the only difficulty the slider edits.
    /// </summary>
    int[] playerAIDifficulty = {0, 0, 0, 0};
    bool[] playerIsHuman = {false, false, false, false};


    Rect[] onePlayerCPUDifficultyDesc1 = {new Rect(15/2f, 158, 150/2, 75/2f), new Rect(30, 170, 100, 50), new Rect(25/2f, 262, 250/2, 125/2f), 
                                          new Rect(75/4f, 394, 750/2f/2, 375/4f), new Rect(24, 400, 240, 120)}; //1366x768
    Rect[] onePlayerCPUDifficultyDesc2 = {new Rect(195/2f, 158, 150/2, 75/2f), new Rect(150, 170, 100, 50), new Rect(325/2f, 262, 250/2, 125/2f), 
                                          new Rect(975/4f, 394, 750/2f/2, 375/4f), new Rect(342, 400, 240, 120)}; //1366x768
    Rect[] onePlayerCPUDifficultyDesc3 = {new Rect(120/2, 158, 150/2, 75/2f), new Rect(100, 170, 100, 50), new Rect(200/2, 262, 250/2, 125/2f), 
                                          new Rect(300/2, 394, 750/2f/2, 375/4f), new Rect(200, 400, 240, 120)}; //1366x768
    Rect[] onePlayerCPUDifficulty = {new Rect(15/2f, 142, 225/2f, 30/2), new Rect(30, 150, 150, 20), new Rect(25/2f, 237, 375/2f, 50/2), 
                                     new Rect(75/4f, 357, 1125/2f/2, 150/4f), new Rect(24, 375, 360, 48)}; //1366x768

    public override void Awake()
    {
        base.Awake();
        // Cleared after base.Awake, which sets it true, so the values count only once OnEnable or
        // Continue sets it again.
        useValues = false;
    }
    public virtual void Start()
    {
        useValues = false;
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1"); //default name to the last player 1 name
        // The opponent starts at difficulty 5, the middle of the slider's 0 to 10 range.
        playerAIDifficulty[1] = 5;
        playerIsHuman[0] = true; //Human plays for player 1

    }

    public override void OnGUI()
    {
        base.OnGUI();
        menuController.BeginGroup();

        menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromRight(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Single Player", menuData.guiSkin.label);

        menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.textField.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];

        GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "Player Name", menuData.guiSkin.label);
        GUI.Label(Animations.SineInFromRight(generic2PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "CPU Difficulty", menuData.guiSkin.label);

        // The text field caps the name at 25 characters; the edited name is kept in this field and
        // saved only by Continue.
        defaultPlayer1Name = GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        // The slider returns a float that the cast truncates, so a thumb at 7.8 stores 7; the
        // number label below redraws the stored value on each call.
        playerAIDifficulty[1] = (int)GUI.HorizontalSlider(Animations.SineInFromRight(onePlayerCPUDifficulty[menuController.GetResolutionIndex()], animationFrame), playerAIDifficulty[1], 0.0f, 10.0f, menuData.guiSkin.horizontalSlider, menuData.guiSkin.horizontalSliderThumb);
        GUI.Label(Animations.SineInFromRight(onePlayerCPUDifficultyDesc1[menuController.GetResolutionIndex()], animationFrame), "Easy", menuData.guiSkin.label);
        GUI.Label(Animations.SineInFromRight(onePlayerCPUDifficultyDesc3[menuController.GetResolutionIndex()], animationFrame), Convert.ToString(playerAIDifficulty[1]), menuData.guiSkin.label);
        GUI.Label(Animations.SineInFromRight(onePlayerCPUDifficultyDesc2[menuController.GetResolutionIndex()], animationFrame), "Hard", menuData.guiSkin.label);

        // Continue saves the name under the same key that Start and OnEnable read, then switches
        // to the table menu.
        if (GUI.Button(Animations.SineInFromRight(genericForward[menuController.GetResolutionIndex()], animationFrame), "Continue", menuData.guiSkin.button))
        {
            useValues = true;
            menuController.PlayClick();
            dataController.SetDefaultName("RightPlayer1", defaultPlayer1Name);
            menuController.SetMenu("SelectTable");
        }
        // Back discards the choices by clearing useValues and does not save the name.
        if (GUI.Button(Animations.SineInFromRight(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button))
        {
            useValues = false;
            menuController.SetMenu("Splash");
            menuController.PlayClick();
        }
        menuController.EndGroup();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        useValues = true;
        AddGameInfo("Enter your name, and select your difficulty.", true);
        // The name is reloaded each time the menu opens, so an unsaved edit from an earlier visit
        // is replaced.
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1");
    }
    public override Hashtable GetValues()
    {
        base.GetValues();
        // A new table is built on each call, so Add never meets a duplicate key.
        Hashtable values = new Hashtable();

        int i = 0;

        // Keys are numbered from 1, so slot 1 becomes playerAIDifficulty2. With the Start defaults
        // the table holds playerIsHuman1 true and playerAIDifficulty2 5, and all four players get
        // playerReracks 2.
        for (i = 0; i < playerAIDifficulty.Length; i++)
            values.Add("playerAIDifficulty" + (i + 1), playerAIDifficulty[i]);
        for (i = 0; i < playerIsHuman.Length; i++)
            values.Add("playerIsHuman" + (i + 1), playerIsHuman[i]);
        for (i = 0; i < playerIsHuman.Length; i++)
            values.Add("playerReracks" + (i + 1), 2);

        // The remaining fixed entries mark a custom two-player game, and the connection-related
        // keys get -1 or empty strings.
        values.Add("gameTypeCreated", "custom");
        values.Add("numberOfPlayers", 2);
        values.Add("typeOfTwoPlayer", -1);
        values.Add("findOrCreateServer", -1);
        values.Add("connectToIPAddress", "");
        values.Add("connectToPassword", "");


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
