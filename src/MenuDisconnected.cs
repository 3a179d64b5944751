/*
 * Shows a "Disconnected!" screen. On enable it removes both player objects and switches GameRules
 * to the "SingleDevice" protocol. Its Continue button clears the networked flag and goes to the
 * Lobby, Online, Nearby or Splash menu according to the merged menu value "typeOfTwoPlayer".
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("Scripts/Menus/SubClasses/MenuDisconnected")]
public class MenuDisconnected : Menu
{	
	/// <summary>
	/// One rectangle per resolution index, each the same proportion of its square group, e.g. 225
	/// of 240 and 300 of 320.
	/// </summary>
	private Rect[] reasonLabel = new Rect[] {
		new Rect(7.5f, 45, 225, 26.25f),
		new Rect(10, 60, 300, 35),
		new Rect(12.5f, 75, 375, 43.75f),
		new Rect(18.75f, 112.5f, 562.5f, 65.62f),
		new Rect(24, 144, 720, 84)
	};
	private int numberOfPeriods;
	private int maxPeriods = 3;
	private string periods = string.Empty;
	private float timeInc = 0.5f;
	private float currentTime;

	public void Start ()
	{
	}
	
	/// <summary>
	/// Every half second adds two dots; the fourth tick resets the string to empty, so it cycles
	/// through 0, 2, 4 and 6 dots.
	/// </summary>
	public void Update () 
	{	
		currentTime += Time.deltaTime;
		
		if(currentTime > timeInc)
		{
			currentTime = 0;
			numberOfPeriods++;
			periods += "..";
			
			if(numberOfPeriods > maxPeriods)
			{
				numberOfPeriods = 0;
				periods = string.Empty;
			}
		}
	}
	
	public override void OnGUI () 
	{
		base.OnGUI();
		menuController.BeginGroup();
		
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		GUI.Label(Animations.SineInFromLeft(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Disconnected!", menuData.guiSkin.label);
		
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];

		GUI.Label(Animations.SineInFromLeft(reasonLabel[menuController.GetResolutionIndex()], animationFrame), "The other player might not have Wi-Fi enabled.", menuData.guiSkin.label);
		
		if(GUI.Button(Animations.SineInFromLeft(genericBack[menuController.GetResolutionIndex()], animationFrame), "Continue", menuData.guiSkin.button))
		{
			GameRules gameRules = GameObject.Find("GameRules").GetComponent<GameRules>();
			gameRules.SetIsNetworkedGame(false);
			Hashtable val = menuController.RetrieveValuesFromMenus();
			
			// object.Equals is true only for a boxed int 3 under this key; a missing key, a string
			// or another numeric type falls through to Splash.
			if(Equals(val["typeOfTwoPlayer"], 3))
				menuController.SetMenu("Lobby");
			else if(Equals(val["typeOfTwoPlayer"], 2))
				menuController.SetMenu("Online");
			else if(Equals(val["typeOfTwoPlayer"], 1))
				menuController.SetMenu("Nearby");
			else
				menuController.SetMenu("Splash");
		}
		
		menuController.EndGroup();
	}
	
	public override void OnEnable () 
	{
		Utilities.DestroyIfExists("RightPlayer1");
		Utilities.DestroyIfExists("LeftPlayer1");
		
		GameRules gameRules = GameObject.Find("GameRules").GetComponent<GameRules>();
		gameRules.SetProtocol("SingleDevice");

		base.OnEnable();
	}
}
