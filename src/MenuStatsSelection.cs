/*
 * Draws the stats selection screen: a title and four buttons that lead to the profile, the
 * player's own stats, online scores, or back to the last game state. Positions come from
 * per-resolution rectangle arrays indexed by menuController.GetResolutionIndex(), and every
 * element slides in from the bottom according to animationFrame.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu ("Scripts/Menus/SubClasses/StatsSelection")]
public class MenuStatsSelection : Menu
{
	/// <summary>
	/// Five rectangles per button, one per resolution index, so the index must lie in 0 to 4.
	/// </summary>
	private Rect[] statsSelectionProfile = new [] { new Rect (6.0f, 45f, 108.75f, 37.5f), new Rect (8.0f, 60.0f, 145, 60.0f), new Rect (10.0f, 75.0f, 181.25f, 62.5f), new Rect (15.0f, 112.5f, 271.875f, 93.75f), new Rect (5.0f, 180.0f, 181.25f, 62.5f) };
	private Rect[] statsSelectionMyStats = new [] { new Rect (6.0f, 82.5f, 108.75f, 37.5f), new Rect (8.0f, 110.0f, 145, 60.0f), new Rect (10.0f, 137.5f, 181.25f, 62.5f), new Rect (15.0f, 206.25f, 271.875f, 93.75f), new Rect (5.0f, 235.0f, 181.25f, 62.5f) };
	private Rect[] statsSelectionOnlineScores = new [] { new Rect (6.0f, 120f, 108.75f, 37.5f), new Rect (8.0f, 160, 145, 60.0f), new Rect (10.0f, 200.0f, 181.25f, 62.5f), new Rect (15.0f, 300.0f, 271.875f, 93.75f), new Rect (5.0f, 285.0f, 181.25f, 62.5f) };

    public override void OnGUI()
    {
        base.OnGUI();

        menuController.BeginGroup();
        // Fonts are assigned to the shared skin just before the elements that use them, so the
        // title gets the title font and the buttons and later labels get their own sizes for the
        // current resolution.
        menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromBottom(genericTitle[menuController.GetResolutionIndex()], animationFrame), "View Stats", menuData.guiSkin.label);

        menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
        // customStyles[2] is the same style index MenuStats draws its report box with.
        menuData.guiSkin.customStyles[2].font = menuData.textFont[menuController.GetResolutionIndex()];
		
        if (GUI.Button(Animations.SineInFromBottom(statsSelectionProfile[menuController.GetResolutionIndex()], animationFrame), "Profile", menuData.guiSkin.button))
        {
            menuController.PlayClick();
			menuController.SetMenu("Profile");                
        }

        if (GUI.Button(Animations.SineInFromBottom(statsSelectionMyStats[menuController.GetResolutionIndex()], animationFrame), "My Stats", menuData.guiSkin.button))
        {
            menuController.PlayClick();
            menuController.SetMenu("MyStats");
            
        }
        if (GUI.Button(Animations.SineInFromBottom(statsSelectionOnlineScores[menuController.GetResolutionIndex()], animationFrame), "Online Scores", menuData.guiSkin.button))
        {
            menuController.SetMenu("OnlineScores");
            menuController.PlayClick();
        }
        if (GUI.Button(Animations.SineInFromBottom(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button))
        {
            // Back returns to whatever menu name GetLastGameState reports rather than a fixed
            // menu.
            menuController.SetMenu(menuController.GetLastGameState());
            menuController.PlayClick();
        }

        menuController.EndGroup();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        AddGameInfo("Stats Selection.", true);
    }

  
    public override void Main()
    {
    }
}
