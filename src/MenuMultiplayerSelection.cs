/*
 * Draws the multiplayer choice menu: a title, an Online button, a warning when offline, and Back,
 * all placed from per-resolution Rect tables and slid in by animationFrame. Nothing is drawn until
 * OnEnable sets shouldDraw, and OnEnable also switches GameRules to the "SingleDevice" protocol
 * each time the menu opens. The connection flag comes only from SetNetworkState and gates both the
 * Online button and the warning. Choosing Online records typeOfTwoPlayer 3 and gameTypeCreated
 * "Custom", sets useValues and opens "Lobby", and GetValues later hands those two values out in a
 * Hashtable.
 */
using UnityEngine;
using System.Collections;
[ System.Serializable] [ AddComponentMenu("Scripts/Menus/SubClasses/MenuMultiplayerSelection")]
public class MenuMultiplayerSelection : Menu, ReceiveNetworkStates
{
	/// <summary>
	/// Stays false until the first OnEnable, so OnGUI returns before drawing anything until then;
	/// no shown code sets it back to false.
	/// </summary>
	private bool shouldDraw;
	/// <summary>
	/// Each slot and error array holds five Rects, one per value of
	/// menuController.GetResolutionIndex() from 0 to 4.
	/// </summary>
	private Rect[] slot1 = new Rect[] { new Rect(37.5f, 45, 96, 48), new Rect(50, 60, 128, 64), new Rect(62.5f, 75, 160, 80), new Rect(93.75f, 112.5f, 240, 120), new Rect(62.5f, 150, 160, 80) };
	private Rect[] slot2 = new Rect[] { new Rect(37.5f, 82.5f, 96, 48), new Rect(50, 110, 128, 64), new Rect(62.5f, 137.5f, 160, 80), new Rect(93.75f, 206.25f, 240, 120), new Rect(62.5f, 200.5f, 160, 80) };
	private Rect[] slot3 = new Rect[] { new Rect(37.5f, 120, 96, 48), new Rect(50, 160, 128, 64), new Rect(62.5f, 200, 160, 80), new Rect(93.75f, 300, 240, 120), new Rect(62.5f, 250, 160, 80) };
	private Rect[] slot4 = new Rect[] { new Rect(37.5f, 157.5f, 96, 48), new Rect(50, 210, 128, 64), new Rect(62.5f, 262.5f, 160, 80), new Rect(93.75f, 393.75f, 240, 120), new Rect(120, 384, 307.2f, 153.6f) };
	private Rect[] error = new Rect[] { new Rect(3.75f, 39, 225, 225), new Rect(5, 52, 300, 300), new Rect(6.25f, 65, 375, 375), new Rect(9.375f, 97.5f, 562.5f, 562.5f), new Rect(12, 124.8f, 720, 720) };
	private string gameTypeCreated;
	private int typeOfTwoPlayer;
	private bool isConnectedToInternet;

	public override void Awake()
	{
		base.Awake();
		// Starts false and becomes true only when Online is picked; Back clears it again, so
		// values count only for an Online choice.
		useValues = false;
	}

	public override void OnGUI()
	{
		if(!shouldDraw)
		{
			return;
		}
		base.OnGUI();
		menuController.BeginGroup();
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		GUI.Label(Animations.SineInFromLeft(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Multiplayer", menuData.guiSkin.label);
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.customStyles[1].font = menuData.smallDescriptionFont[menuController.GetResolutionIndex()];
		// The connection gate applies only once animationFrame reaches 1, so during the slide-in
		// the Online button is not disabled.
		if(animationFrame >= 1)
		{
			GUI.enabled = isConnectedToInternet;
		}
		if(GUI.Button(Animations.SineInFromLeft(slot2[menuController.GetResolutionIndex()], animationFrame), "Online", menuData.guiSkin.button))
		{
			typeOfTwoPlayer = 3;
			useValues = true;
			gameTypeCreated = "Custom";
			menuController.SetMenu("Lobby");
			menuController.PlayClick();
		}
		// Turning GUI back on here keeps the warning and the Back button active when offline.
		if(animationFrame >= 1)
		{
			GUI.enabled = true;
		}
		// The warning, and the disabled Online button, depend on the last state pushed through
		// SetNetworkState. It stays false, and so shows, until the first report arrives.
		if(!isConnectedToInternet)
		{
			GUI.Label(Animations.SineInFromLeft(error[menuController.GetResolutionIndex()], animationFrame), "Can not connect to internet. Online Play Disabled.", menuData.guiSkin.label);
		}
		if(GUI.Button(Animations.SineInFromLeft(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button))
		{
			useValues = false;
			// Back returns to whatever state the controller reports as last, not to a fixed menu.
			menuController.SetMenu(menuController.GetLastGameState());
			menuController.PlayClick();
		}
		menuController.EndGroup();

	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		shouldDraw = true;
		((GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules))).SetProtocol("SingleDevice");
		AddGameInfo("MultiPlayer", true);
	}

	public override Hashtable GetValues()
	{
		// The base result is dropped; only these two keys are returned to the caller.
		base.GetValues();
		var hash = new Hashtable();
		hash.Add("typeOfTwoPlayer", typeOfTwoPlayer);
		hash.Add("gameTypeCreated", gameTypeCreated);
		return hash;
	}
	
	public override void SetNetworkState(bool on)
	{
		// Only stores the flag; the next OnGUI pass reads it to enable Online or show the warning.
		isConnectedToInternet = on;
	}

	public override void Main()
	{
	}
}
