/*
 * Shows the end-of-match screen for a two-player game. When enabled it reads the winner and loser
 * from the GameRules object and posts a cups-sank summary; each GUI pass then draws a result
 * title, the stats table and navigation buttons. Every button that leaves the screen first runs
 * CleanUp, which destroys both player objects and deletes the profiles of networked players, and
 * then switches menu through the shared menu controller. Retry is offered only when both players
 * are local, and otherwise Back returns to the multiplayer menu chosen earlier. Leaving for the
 * main menu, or disabling the screen, stops and clears every firework emitter.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/GameOver")]
public class MenuGameOver : MenuStats
{
    /// <summary>
    /// Looked up by the WebControl object's name in Awake; OnEnable reads its auto-upload setting.
    /// </summary>
    private WebController webController;

    /// <summary>
    /// Both players are reassigned from GameRules each time the screen is enabled, so they describe
    /// the latest finished match.
    /// </summary>
    private Player winner;

    private Player loser;

    /// <summary>
    /// Cleared in Start and set true on the first OnGUI pass that gets past the null check.
    /// </summary>
    private bool hasPlayedGameOverSound;

    public MenuGameOver() { }

    public override void Awake()
    {
        base.Awake();
        // GetComponent is called directly on the Find result, so a scene without an object named
        // WebControl throws here.
        this.webController = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
    }

    public override void Start()
    {
        this.hasPlayedGameOverSound = false;
    }

    public override void OnGUI()
    {
        base.OnGUI();
        // winner and loser are filled in OnEnable; without them nothing is drawn here.
        if (this.winner == null || this.loser == null)
        {
            return;
        }
        this.menuController.BeginGroup();
        Hashtable values;
        // The title depends on who is human. A human winner against a computer gives "You Win!",
        // two humans give the winner's name, and a non-human winner gives "You Lose!". Each branch
        // swaps in the title font for the label and then restores the button and label fonts for
        // the controls drawn after it.
        if (this.winner.IsHuman())
        {
            if (!this.loser.IsHuman())
            {
                this.menuData.guiSkin.label.font = this.menuData.titleFont[this.menuController.GetResolutionIndex()];
                GUI.Label(Animations.SineInFromBottom(this.genericTitle[this.menuController.GetResolutionIndex()], this.animationFrame), "You Win!", this.menuData.guiSkin.label);
                this.menuData.guiSkin.button.font = this.menuData.buttonFont[this.menuController.GetResolutionIndex()];
                this.menuData.guiSkin.label.font = this.menuData.labelFont[this.menuController.GetResolutionIndex()];
            }
            else
            {
                this.menuData.guiSkin.label.font = this.menuData.titleFont[this.menuController.GetResolutionIndex()];
                GUI.Label(Animations.SineInFromBottom(this.genericTitle[this.menuController.GetResolutionIndex()], this.animationFrame), this.winner.GetName() + " Wins!", this.menuData.guiSkin.label);
                this.menuData.guiSkin.button.font = this.menuData.buttonFont[this.menuController.GetResolutionIndex()];
                this.menuData.guiSkin.label.font = this.menuData.labelFont[this.menuController.GetResolutionIndex()];
            }
            if (!this.hasPlayedGameOverSound)
            {
                this.hasPlayedGameOverSound = true;
            }
        }
        else
        {
            if (!this.winner.IsHuman())
            {
                this.menuData.guiSkin.label.font = this.menuData.titleFont[this.menuController.GetResolutionIndex()];
                GUI.Label(Animations.SineInFromBottom(this.genericTitle[this.menuController.GetResolutionIndex()], this.animationFrame), "You Lose!", this.menuData.guiSkin.label);
                this.menuData.guiSkin.button.font = this.menuData.buttonFont[this.menuController.GetResolutionIndex()];
                this.menuData.guiSkin.label.font = this.menuData.labelFont[this.menuController.GetResolutionIndex()];
            }
            if (!this.hasPlayedGameOverSound)
            {
                this.hasPlayedGameOverSound = true;
            }
        }
        this.menuData.guiSkin.customStyles[2].font = this.menuData.textFont[this.menuController.GetResolutionIndex()];
        // The stats table lists the human on this device first: the winner if they are local and
        // human, else the loser if they are, else the winner. For example, a networked human
        // winner against a local human loser puts the loser's name in the first column.
        if (this.winner.IsHuman() && !this.winner.IsAcrossNetwork())
        {
            this.DrawStats(new string[] { this.winner.GetName(), this.loser.GetName() }, new bool[] { this.winner.IsAcrossNetwork(), this.loser.IsAcrossNetwork() }, true);
        }
        else
        {
            if (this.loser.IsHuman() && !this.loser.IsAcrossNetwork())
            {
                this.DrawStats(new string[] { this.loser.GetName(), this.winner.GetName() }, new bool[] { this.loser.IsAcrossNetwork(), this.winner.IsAcrossNetwork() }, true);
            }
            else
            {
                this.DrawStats(new string[] { this.winner.GetName(), this.loser.GetName() }, new bool[] { this.winner.IsAcrossNetwork(), this.loser.IsAcrossNetwork() }, true);
            }
        }
        // Retry restarts in place only when neither player is across the network. A networked
        // match offers Back instead, to the menu it was started from.
        if (!this.winner.IsAcrossNetwork() && !this.loser.IsAcrossNetwork())
        {
            if (GUI.Button(Animations.SineInFromBottom(this.genericForward[this.menuController.GetResolutionIndex()], this.animationFrame), "Retry", this.menuData.guiSkin.button))
            {
                this.CleanUp();
                this.menuController.SetMenu("Playing");
                this.menuController.Retry();
                this.menuController.PlayClick();
            }
        }
        else
        {
            if (GUI.Button(Animations.SineInFromBottom(this.genericForward[this.menuController.GetResolutionIndex()], this.animationFrame), "Back", this.menuData.guiSkin.button))
            {
                this.CleanUp();
                // typeOfTwoPlayer comes from the values stored by earlier menus. 3 leads to Lobby,
                // 2 to Online and 1 to Nearby, and any other value selects no new menu.
                values = this.menuController.RetrieveValuesFromMenus();
                if (RuntimeServices.EqualityOperator(values["typeOfTwoPlayer"], 3))
                {
                    this.menuController.SetMenu("Lobby");
                }
                if (RuntimeServices.EqualityOperator(values["typeOfTwoPlayer"], 2))
                {
                    this.menuController.SetMenu("Online");
                }
                if (RuntimeServices.EqualityOperator(values["typeOfTwoPlayer"], 1))
                {
                    this.menuController.SetMenu("Nearby");
                }
                this.menuController.PlayClick();
            }
        }
        if (GUI.Button(Animations.SineInFromBottom(this.genericBack[this.menuController.GetResolutionIndex()], this.animationFrame), "Menu", this.menuData.guiSkin.button))
        {
            this.CleanUp();
            this.menuController.SetMenu("Splash");
            // Fireworks are found by tag at click time, so every emitter present in the scene is
            // stopped and its live particles are removed at once.
            GameObject[] fireworks = GameObject.FindGameObjectsWithTag("Firework");
            {
                int index = 0;
                for (; index < fireworks.Length; index = checked(index + 1))
                {
                    fireworks[index].particleEmitter.emit = false;
                    fireworks[index].particleEmitter.ClearParticles();
                }
            }
            this.menuController.PlayClick();
        }
        this.menuController.EndGroup();
    }

    /// <summary>
    /// Destroys the two player objects found by the scene names LeftPlayer1 and RightPlayer1. A
    /// player across the network first has its profile removed by name through the data controller,
    /// while the name can still be read. Both objects must exist, because the Find results are used
    /// without a check.
    /// </summary>
    public virtual void CleanUp()
    {
        Player leftPlayer = GameObject.Find("LeftPlayer1").GetComponent(typeof(Player)) as Player;
        if (leftPlayer.IsAcrossNetwork())
        {
            this.dataController.DeleteProfile(leftPlayer.GetName());
        }
        UnityEngine.Object.Destroy(leftPlayer.gameObject, 0);
        Player rightPlayer = GameObject.Find("RightPlayer1").GetComponent(typeof(Player)) as Player;
        if (rightPlayer.IsAcrossNetwork())
        {
            this.dataController.DeleteProfile(rightPlayer.GetName());
        }
        UnityEngine.Object.Destroy(rightPlayer.gameObject, 0);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // This runs on every enable, so the winner and loser are refreshed from GameRules for each
        // finished match.
        GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
        this.winner = gameRules.GetWinner();
        this.loser = gameRules.GetLoser();
        if (this.winner != null && this.loser != null)
        {
            // The summary reads, for example, "A with 6 cups sank, B with 3 cups sank". Without a
            // winner and loser it shows "Game Over!" instead.
            Menu.AddGameInfo(this.winner.GetName() + " with " + this.winner.GetCupsSank() + " cups sank, " + this.loser.GetName() + " with " + this.loser.GetCupsSank() + " cups sank", true);
        }
        else
        {
            Menu.AddGameInfo("Game Over!", true);
        }
        bool shouldAutoUploadHighScores = this.webController.GetAutoUpload();
    }

    public override void OnDisable()
    {
        // Repeats the firework stop from the Menu button, so any other way of leaving this screen
        // also ends the effect.
        GameObject[] fireworks = GameObject.FindGameObjectsWithTag("Firework");
        {
            int index = 0;
            for (; index < fireworks.Length; index = checked(index + 1))
            {
                fireworks[index].particleEmitter.emit = false;
                fireworks[index].particleEmitter.ClearParticles();
            }
        }
    }

    public override void Main()
    {
    }
}
