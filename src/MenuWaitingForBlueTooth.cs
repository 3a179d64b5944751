/*
 * Shows a waiting screen while a Bluetooth game is set up. OnEnable switches the shared GameRules
 * object to the Bluetooth protocol and marks the game as networked, Update animates trailing dots
 * on the message, and the Cancel button sends a disconnect, clears the networked flag and returns
 * to the Nearby menu.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu ("Scripts/Menus/SubClasses/WaitingForPlayers")]
public class MenuWaitingForBlueTooth : Menu
{
    private Rect[] waitingForPlayers = new [] { new Rect (7.5f, 45f, 225, 26.25f), new Rect (10f, 60f, 300, 35), new Rect (12.5f, 75.0f, 375, 43.75f), new Rect (18.75f, 112.5f, 562.5f, 65.62f), new Rect (24f, 144f, 720f, 84) };
    private string waitingMessage = "Waiting For Bluetooth.";

    private int numberOfPeriods;
    private int maxPeriods = 3;
    private string periods = string.Empty;
    private float timeInc = 0.5f;
    private float currentTime = 0;

	private bool didSuccessfullyCreateServer;

	public override void Start(){
	}

    public override void Update()
    {
        this.currentTime += Time.deltaTime;

        if (this.currentTime > timeInc)
        {
            currentTime = 0;
            numberOfPeriods++;
            // Every half second two dots are added; once numberOfPeriods passes maxPeriods the
            // dots clear, so the message cycles through 0, 2, 4 and 6 dots.
            periods = periods + "..";

            if (numberOfPeriods > maxPeriods)
            {
                numberOfPeriods = 0;
                periods = string.Empty;
            }
        }
    }

    public override void OnGUI()
	{
        
		base.OnGUI();
	
		menuController.BeginGroup();
        menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromLeft(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Nearby", menuData.guiSkin.label);
        
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];			
		menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];		
        GUI.Label(Animations.SineInFromLeft(waitingForPlayers[menuController.GetResolutionIndex()], animationFrame), waitingMessage + periods, menuData.guiSkin.label);

        if (GUI.Button(Animations.SineInFromLeft(genericBack[menuController.GetResolutionIndex()], animationFrame), "Cancel", menuData.guiSkin.button))
        {
			// Cancel looks up GameRules again rather than keeping the reference from OnEnable.
			GameRules gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
			//Let the other player know you are leaving
			gameRules.GetCurrentProtocol().MessageDisconnect() ;
			//Just set it back so we dont create another thing now
			gameRules.SetIsNetworkedGame(false);
            menuController.SetMenu("Nearby");

        }	
		menuController.EndGroup();
	}

	
	public override void OnEnable(){
		// GameObject.Find looks the object up by name, so a scene without an object named
		// GameRules makes this throw a null reference before base.OnEnable runs.
		GameRules gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
		//Set the protocol
		gameRules.SetProtocol("BlueTooth");
		gameRules.SetIsNetworkedGame(true);
		base.OnEnable();
	}
	
	
	public override void Main()
	{
	}
}
