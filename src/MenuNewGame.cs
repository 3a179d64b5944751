/*
 * Draws the New game menu and records which kind of game the player picked. Each OnGUI pass opens
 * the controller's group and draws a title, four game-type buttons with description labels and a
 * Back button, then closes the group. Every rectangle comes from a five-entry table picked by the
 * controller's resolution index, and is passed through the slide-in animation with the current
 * animationFrame. The 1 Player and 2 Player buttons switch to their own menus, while both Quick
 * Play buttons set up a match and go straight to Playing. The chosen type is kept in
 * gameTypeCreated and handed out through GetValues.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Menus/SubClasses/NewGame")]
[System.Serializable]
public class MenuNewGame : Menu {
	/// <summary>
	/// Each table holds one rectangle per resolution index 0 to 4, all scaled from the 128 by 64
	/// entry at index 1: index 0 is 0.75 times it and index 4 is 2.4 times it, so index 0 here
	/// gives (-5.25, 45, 96, 48).
	/// </summary>
	private Rect[] newGame1Player = new Rect[] { new Rect(-5.25f, 45f, 96f, 48f), new Rect(-7f, 60f, 128f, 64f), new Rect(-8.75f, 75f, 160f, 80f), new Rect(-13.125f, 112.5f, 240f, 120f), new Rect(-16.8f, 144f, 307.2f, 153.6f) };
	private Rect[] newGame1PlayerDesc = new Rect[] { new Rect(7.5f, 82.5f, 96f, 48f), new Rect(10f, 110f, 128f, 64f), new Rect(12.5f, 137.5f, 160f, 80f), new Rect(18.75f, 206.25f, 240f, 120f), new Rect(24f, 264f, 307.2f, 153.6f) };
	private Rect[] newGame2Player = new Rect[] { new Rect(-5.25f, 120f, 96f, 48f), new Rect(-7f, 160f, 128f, 64f), new Rect(-8.75f, 200f, 160f, 80f), new Rect(-13.125f, 300f, 240f, 120f), new Rect(-16.8f, 384f, 307.2f, 153.6f) };
	private Rect[] newGame2PlayerDesc = new Rect[] { new Rect(7.5f, 157.5f, 96f, 48f), new Rect(10f, 210f, 128f, 64f), new Rect(12.5f, 262.5f, 160f, 80f), new Rect(18.75f, 393.75f, 240f, 120f), new Rect(24f, 504f, 307.2f, 153.6f) };
	private Rect[] newGameQuickPlay1 = new Rect[] { new Rect(112.5f, 45f, 96f, 48f), new Rect(150f, 60f, 128f, 64f), new Rect(187.5f, 75f, 160f, 80f), new Rect(281.25f, 112.5f, 240f, 120f), new Rect(360f, 144f, 307.2f, 153.6f) };
	private Rect[] newGameQuickPlay1Desc = new Rect[] { new Rect(126f, 82.5f, 96f, 48f), new Rect(168f, 110f, 128f, 64f), new Rect(210f, 137.5f, 160f, 80f), new Rect(315f, 206.25f, 240f, 120f), new Rect(403.2f, 264f, 307.2f, 153.6f) };
	private Rect[] newGameQuickPlay2 = new Rect[] { new Rect(112.5f, 120f, 96f, 48f), new Rect(150f, 160f, 128f, 64f), new Rect(187.5f, 200f, 160f, 80f), new Rect(281.25f, 300f, 240f, 120f), new Rect(360f, 384f, 307.2f, 153.6f) };
	private Rect[] newGameQuickPlay2Desc = new Rect[] { new Rect(126f, 157.5f, 96f, 48f), new Rect(168f, 210f, 128f, 64f), new Rect(210f, 262.5f, 160f, 80f), new Rect(315f, 393.75f, 240f, 120f), new Rect(403.2f, 504f, 307.2f, 153.6f) };
	/// <summary>
	/// Stays null until one of the four game buttons is clicked, after which it holds Custom, Old
	/// School or New School.
	/// </summary>
	private string gameTypeCreated;

	public override void OnGUI() {
		base.OnGUI();
		
		menuController.BeginGroup();

		// The skin is shared, so fonts are swapped in just before drawing. The title font is set
		// for the title label and then replaced with the label font for everything drawn after it.
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		GUI.Label(Animations.SineInFromLeft(genericTitle[menuController.GetResolutionIndex()], animationFrame), "New game", menuData.guiSkin.label);
		
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		
		menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
		// Custom style 1 is the small description style used by every description label below.
		menuData.guiSkin.customStyles[1].font = menuData.smallDescriptionFont[menuController.GetResolutionIndex()];
		
		if(GUI.Button(Animations.SineInFromLeft(newGame1Player[menuController.GetResolutionIndex()], animationFrame), "1 Player", menuData.guiSkin.button)) {
			gameTypeCreated = "Custom";
			menuController.PlayClick();
			menuController.SetMenu("1Player");
		}

		GUI.Label(Animations.SineInFromLeft(newGame1PlayerDesc[menuController.GetResolutionIndex()], animationFrame), "Play against the CPU- See\nif you can beat a level 10 \nCPU by swatting whenever\nhe bounce shots!", menuData.guiSkin.customStyles[1]);

		if(GUI.Button(Animations.SineInFromLeft(newGame2Player[menuController.GetResolutionIndex()], animationFrame), "2 Player", menuData.guiSkin.button)) {
			gameTypeCreated = "Custom";
			menuController.SetMenu("2Player");
			menuController.PlayClick();
		}
		GUI.Label(Animations.SineInFromLeft(newGame2PlayerDesc[menuController.GetResolutionIndex()], animationFrame), "Play against a friend on\na one on one head to\nhead game.", menuData.guiSkin.customStyles[1]);
		
		// Unlike the 1 and 2 Player buttons, which only open their own menus, Quick Play calls
		// SetUpMatch before switching straight to Playing.
		if(GUI.Button(Animations.SineInFromLeft(newGameQuickPlay1[menuController.GetResolutionIndex()], animationFrame), "Quick Play 1", menuData.guiSkin.button)) {
			gameTypeCreated = "Old School";
			menuController.SetUpMatch();
			menuController.SetMenu("Playing");
			menuController.PlayClick();
		}
		GUI.Label(Animations.SineInFromLeft(newGameQuickPlay1Desc[menuController.GetResolutionIndex()], animationFrame), "This version is like the old\nbeer pong game- each player\ngets one throw per turn.\n6 Cups, and no overtime.", menuData.guiSkin.customStyles[1]);

		if(GUI.Button(Animations.SineInFromLeft(newGameQuickPlay2[menuController.GetResolutionIndex()], animationFrame), "Quick Play 2", menuData.guiSkin.button)) {
			gameTypeCreated = "New School";
			menuController.SetUpMatch();
			menuController.SetMenu("Playing");
			menuController.PlayClick();
		}
		GUI.Label(Animations.SineInFromLeft(newGameQuickPlay1Desc[menuController.GetResolutionIndex()], animationFrame), "This version is like the old\nbeer pong game- each player\ngets one throw per turn.\n6 Cups, and no rebuttles.", menuData.guiSkin.customStyles[1]);
		GUI.Label(Animations.SineInFromLeft(newGameQuickPlay2Desc[menuController.GetResolutionIndex()], animationFrame), "This is the new version of  \nbeer pong- if you sink a cup\nyou can keep throwing.\n10 cups, 3 cup overtime.", menuData.guiSkin.customStyles[1]);
		
		if(GUI.Button(Animations.SineInFromLeft(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button)) {
			// Back returns to whatever state the controller reports as the last one, not to a
			// fixed menu.
			menuController.SetMenu(menuController.GetLastGameState());
			menuController.PlayClick();
		}
		menuController.EndGroup();
	}
	
	public override void OnEnable() {
		base.OnEnable();
		
		AddGameInfo("Set up a match.", true);
	}
	
	/// <summary>
	/// Builds a new table holding only the gameTypeCreated key, whose value is null if no game
	/// button has been clicked yet.
	/// </summary>
	public override Hashtable GetValues() {
		base.GetValues();
		
		Hashtable h = new Hashtable();
		h.Add("gameTypeCreated", gameTypeCreated);
		
		return h;
	}
}
