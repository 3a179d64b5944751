/*
 * Lets the player pick one of three cup and rebuttal rules, then starts the match along the path
 * chosen in earlier menus. On Start it reads the shared menu values. A findOrCreateServer of 4
 * returns to the previous menu. Otherwise, findOrCreateServer 3 with typeOfTwoPlayer 2, or a
 * typeOfTwoPlayer of 3, sets a network protocol on GameRules and waits for players, and anything
 * else sets up a local match. The chosen index is handed out through GetValues, guarded by the
 * useValues flag that OnEnable sets and that Back and Flush clear.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/GameStyle")]
public class MenuGameStyle : Menu
{
    /// <summary>
    /// Selected grid row: 0 is 10 Cup / 6 Rebuttal, 1 is 10 Cup / 3 Rebuttal and 2 is 6 Cup / 3
    /// Rebuttal. It starts at 0 and keeps the last choice across visits.
    /// </summary>
    private int cupStyle;

    private int numberOfPlayers;

    /// <summary>
    /// One grid rectangle per resolution index. The first four are the same rectangle scaled by
    /// 0.75, 1, 1.25 and 1.875 (for example 50 × 1.875 = 93.75), while the fifth has its own
    /// layout.
    /// </summary>
    private Rect[] gameStyleStyles = new Rect[] { new Rect(37.5f, 45, 150, 157.5f), new Rect(50, 60, 200, 210), new Rect(62.5f, 75, 250, 262.5f), new Rect(93.75f, 112.5f, 375, 393.75f), new Rect(30, 190, 280, 210) };

    public GameRules gameRules;

    public MenuGameStyle() { }

    public override void Awake()
    {
        // GameRules is fetched before base.Awake runs, and useValues is cleared after it, so the
        // flag starts false whatever the base setup does.
        this.gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
        base.Awake();
        this.useValues = false;
    }

    public override void OnGUI()
    {
        base.OnGUI();
        this.menuController.BeginGroup();
        this.menuData.guiSkin.label.font = this.menuData.titleFont[this.menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromLeft(this.genericTitle[this.menuController.GetResolutionIndex()], this.animationFrame), "game style", this.menuData.guiSkin.label);
        this.menuData.guiSkin.button.font = this.menuData.buttonFont[this.menuController.GetResolutionIndex()];
        this.menuData.guiSkin.label.font = this.menuData.labelFont[this.menuController.GetResolutionIndex()];
        this.menuData.guiSkin.customStyles[0].font = this.menuData.buttonFont[this.menuController.GetResolutionIndex()];
        // SelectionGrid returns the clicked row, or the value passed in when nothing is clicked,
        // so cupStyle holds its choice from frame to frame.
        this.cupStyle = GUI.SelectionGrid(Animations.SineInFromLeft(this.gameStyleStyles[this.menuController.GetResolutionIndex()], this.animationFrame), this.cupStyle, new string[] { "10 Cup / 6 Rebuttal", "10 Cup / 3 Rebuttal", "6 Cup / 3 Rebuttal" }, 1, this.menuData.guiSkin.customStyles[0]);
        if (GUI.Button(Animations.SineInFromLeft(this.genericForward[this.menuController.GetResolutionIndex()], this.animationFrame), "Start", this.menuData.guiSkin.button))
        {
            // For example, findOrCreateServer 3 with typeOfTwoPlayer 2 picks the Networked
            // protocol, while a typeOfTwoPlayer of 3 picks SmartFoxServer whatever
            // findOrCreateServer holds, unless that value is 4.
            Hashtable values = this.menuController.RetrieveValuesFromMenus();
            if (RuntimeServices.EqualityOperator(values["findOrCreateServer"], 4))
            {
                this.gameRules.SetIsNetworkedGame(false);
                this.menuController.SetMenu(this.menuController.GetLastMenuState());
            }
            else
            {
                if (RuntimeServices.EqualityOperator(values["findOrCreateServer"], 3) && RuntimeServices.EqualityOperator(values["typeOfTwoPlayer"], 2))
                {
                    this.gameRules.SetProtocol("Networked");
                    this.useValues = true;
                    this.gameRules.SetIsNetworkedGame(true);
                    this.menuController.SetMenu("WaitingForPlayers");
                }
                else
                {
                    if (RuntimeServices.EqualityOperator(values["typeOfTwoPlayer"], 3))
                    {
                        this.gameRules.SetProtocol("SmartFoxServer");
                        this.useValues = true;
                        this.gameRules.SetIsNetworkedGame(true);
                        this.menuController.SetMenu("WaitingForPlayers");
                    }
                    else
                    {
                        GameRules gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
                        gameRules.SetIsNetworkedGame(false);
                        this.useValues = true;
                        // A local match is set up with both flags false before the menu switches
                        // to Playing.
                        this.menuController.SetUpMatch(false, false);
                        this.menuController.SetMenu("Playing");
                    }
                }
            }
            this.menuController.PlayClick();
        }
        if (GUI.Button(Animations.SineInFromLeft(this.genericBack[this.menuController.GetResolutionIndex()], this.animationFrame), "Back", this.menuData.guiSkin.button))
        {
            this.useValues = false;
            this.menuController.SetMenu(this.menuController.GetLastMenuState());
            this.menuController.PlayClick();
        }
        this.menuController.EndGroup();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        this.useValues = true;
        Menu.AddGameInfo("How many cups do you want?", true);
    }

    /// <summary>
    /// Returns a new table holding only cupStyle under the key cupStyle.
    /// </summary>
    public override Hashtable GetValues()
    {
        base.GetValues();
        Hashtable values = new Hashtable();
        values.Add("cupStyle", cupStyle);
        return values;
    }

    public override void Flush()
    {
        this.useValues = false;
    }

    public override bool UseValues()
    {
        return this.useValues;
    }

    public override void Main()
    {
    }
}
