/*
 * Draws the pause screen: a title and five stacked buttons, each of which switches the menu
 * controller to another named menu and plays a click. Rects are picked from five-entry arrays by
 * resolution index and animated in from the top by animationFrame. Retry calls the controller's
 * Retry before going to "Playing", while Resume goes back to "Playing" directly. Enabling the menu
 * posts the "Paused." message and records the last game type from dataController.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/Paused")]

public class MenuPaused : Menu {

private string lastGameTypeCreated;

// default 
private Rect[] pausedMainMenu = new Rect[] {new Rect(7.5f, 45, 90, 37.5f),
									new Rect(10, 60, 120, 50),
									new Rect(12.5f, 75, 150, 62.5f),
									new Rect(18.75f, 112.5f, 225, 93.75f),
									new Rect(10, 190, 145, 50)};

/// <summary>
/// Buttons step down by 30, 40, 50 and 75 units in the four scaled layouts and by 50 in the fifth,
/// in the order they are drawn.
/// </summary>
private Rect[] pausedOptions = new Rect[] {new Rect(7.5f, 75, 90, 37.5f),
									new Rect(10, 100, 120, 50),
									new Rect(12.5f, 125, 150, 62.5f),
									new Rect(18.75f, 187.5f, 225, 93.75f),
									new Rect(10, 240, 145, 50)};

private Rect[] pausedHelp = new Rect[] {new Rect(7.5f, 105, 90, 37.5f),
									new Rect(10, 140, 120, 50),
									new Rect(12.5f, 175, 150, 62.5f),
									new Rect(18.75f, 262.5f, 225, 93.75f),
									new Rect(10, 290, 145, 50)};

private Rect[] pausedNewGame = new Rect[] {new Rect(7.5f, 135, 90, 37.5f),
									new Rect(10, 180, 120, 50),
									new Rect(12.5f, 225, 150, 62.5f),
									new Rect(18.75f, 337.5f, 225, 93.75f),
									new Rect(10, 340, 145, 50)};
														
/// <summary>
/// In the four scaled layouts Resume sits a step and a half below Retry (45 instead of 30 in the
/// first), which sets it apart from the buttons above.
/// </summary>
private Rect[] pausedResume = new Rect[] {new Rect(7.5f, 180, 90, 37.5f),
									new Rect(10, 240, 120, 50), 
									new Rect(12.5f, 300, 150, 62.5f), 
									new Rect(18.75f, 450, 225, 93.75f), 
									new Rect(10, 390, 145, 50)};

public override void OnGUI() {
	base.OnGUI();
	
	menuController.BeginGroup();
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		GUI.Label(Animations.SineInFromTop(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Paused", menuData.guiSkin.label);
		
		// Menus
		menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		
		// main menu
		if (GUI.Button(Animations.SineInFromTop(pausedMainMenu[menuController.GetResolutionIndex()], animationFrame), "Main Menu", menuData.guiSkin.button)) {
			menuController.SetMenu("Splash");
			menuController.PlayClick();
		}	
					
		// options
		if (GUI.Button(Animations.SineInFromTop(pausedOptions[menuController.GetResolutionIndex()], animationFrame), "Options", menuData.guiSkin.button)) {
			menuController.SetMenu("Options");
			menuController.PlayClick();
		}
		
		// help
		if (GUI.Button(Animations.SineInFromTop(pausedHelp[menuController.GetResolutionIndex()], animationFrame), "Help", menuData.guiSkin.button)) {
			menuController.SetMenu("Help");
			menuController.PlayClick();
		}
		
		// retry game
			if (GUI.Button(Animations.SineInFromTop(pausedNewGame[menuController.GetResolutionIndex()], animationFrame), "Retry", menuData.guiSkin.button)) {
			// Go to the game
			
			menuController.Retry();
			// Unlike Resume, this path calls menuController.Retry() before showing "Playing".
			menuController.SetMenu("Playing");
			menuController.PlayClick();
		}
		
		// resume
		if (GUI.Button(Animations.SineInFromTop(pausedResume[menuController.GetResolutionIndex()], animationFrame), "Resume", menuData.guiSkin.button)) {
			// Go to the game
			AddGameInfo("", true);
			menuController.SetMenu("Playing");
			menuController.PlayClick();
		}
		

	menuController.EndGroup();

}

public override void OnEnable() {
	base.OnEnable();
	
	AddGameInfo("Paused.", true);
	// Read on each enable, so it holds the game type dataController reports at the moment the
	// pause screen opens.
	lastGameTypeCreated = dataController.GetLastGameTypePlayed();
}

public override void Main() {}
}
