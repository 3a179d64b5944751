using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu ("Scripts/Menus/SubClasses/WaitingForPlayers")]
public class MenuWaitingForPlayers : Menu, ReceiveNetworkStates {

	// This will allow us to resume the connection to the master server,
	// or return back to Online menu, if we are not connected to the
	// internet.
	
	private bool isConnectedToInternet = true;

	/// <summary>
	/// One rectangle per resolution index, so this array must have as many entries as
	/// menuController.GetResolutionIndex can return.
	/// </summary>
	private Rect[] waitingForPlayers = new Rect[] {
											new Rect (7.5f, 45, 225, 26.25f),		 
											new Rect (10, 60, 300, 35),			
											new Rect (12.5f, 75, 375, 43.75f),	 
											new Rect (18.75f, 112.5f, 562.5f, 65.62f), 
											new Rect (24, 144, 720, 84)		 
										};
	
	private string title = "Create Game";
	private string errorMessage = "Creating Server.";
	private int numberOfPeriods;
	private int maxPeriods = 3;
	private string periods = string.Empty;
	
	private float timeInc = 0.5f;
	private float currentTime;
	
	// boolean to stop multiple servers from being created
	
	private bool createdServer;
	
	// Variables provided by references
	
	private GameRules gameRules;
	
	public override void Awake () {
	
		base.Awake ();
		
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		
	}
	
	// ================================================================================
	
	public override void Update () {

		currentTime += Time.deltaTime;
		
		if ( currentTime > timeInc ) {

			currentTime = 0;

			++numberOfPeriods;
			periods += "..";

			// Runs about every 2 seconds: 4 ticks of 0.5s each, since the counter must pass
			// maxPeriods (3) before the block runs and is then reset to 0.
			if ( numberOfPeriods > maxPeriods ) {
				
				// create server if required

				if ( !createdServer && gameRules.IsServer() ) {
						
					Hashtable values = menuController.RetrieveValuesFromMenus();
					
					if ( gameRules.GetCurrentProtocol().GetName() == "Networked") {
						
						gameRules.GetCurrentProtocol().CreateServer(values["serverName"] as string, values["serverPassword"] as string);
						
						// Set right after the call so later ticks do not create a second server.
						// OnEnable and OnFailedToConnectToMasterServer clear it again to allow a
						// retry.
						createdServer = true;
						
					} else {
						
						string serverNameString = values["serverName"] as string;
						
						// Five separate digits 0-9, so the code is always five characters and may
						// start with zero, for example "04719".
						string randomDigits = Random.Range(0, 10).ToString() + Random.Range(0, 10).ToString() + Random.Range(0, 10).ToString() + Random.Range(0, 10).ToString() + Random.Range(0, 10).ToString();
						
						// Equals is used because the hashtable holds the cup style as a boxed
						// object. A cupStyle outside 0-2, or missing, leaves the name without a
						// prefix or code.
						if ( Equals(values["cupStyle"], 0) ) {
							
							serverNameString = "[10/6] " + serverNameString + randomDigits;
							
						} else if ( Equals(values["cupStyle"], 1) ) {
							
							serverNameString = "[10/3] " + serverNameString + randomDigits;
							
						} else if ( Equals(values["cupStyle"], 2) ) {
							
							serverNameString = "[6/3] " + serverNameString + randomDigits;
							
						}
						
						gameRules.GetCurrentProtocol().CreateServer(serverNameString, values["serverPassword"] as string);
						
						createdServer = true;
						
					}

				}
					
					
				// Refreshed on every tick, even when this client is not the server, so the label
				// follows the protocol's current create-server error text.
				errorMessage = gameRules.GetCurrentProtocol().GetCreateServerError();
				
				numberOfPeriods = 0;
				periods = string.Empty;

				
			}
			
		}
		
	}
	
	// ================================================================================
	
	public override void OnGUI () {
		
		base.OnGUI();
		
		// if not connected to the internet ( set variable through SetNetworkState( bool isOn ) which we
		// set inside the MasterServerStateManager script on each online menu which is triggered when we
		// unity_master_server_manager.SetMenuState() is called ) then return back to Multiplayer() menu.
		if ( !isConnectedToInternet ) {
			// OnGUI keeps drawing after the switch, so the rest of this frame still renders this
			// menu.
			menuController.SetMenu("Multiplayer");
		}
		
		menuController.BeginGroup();
		
			menuData.guiSkin.label.font = 
			menuData.titleFont[menuController.GetResolutionIndex()];
			
			GUI.Label(
				Animations.SineInFromLeft(genericTitle[menuController.GetResolutionIndex()], animationFrame), 
				title, menuData.guiSkin.label
			);
			
			menuData.guiSkin.label.font = 
			menuData.labelFont[menuController.GetResolutionIndex()];
			menuData.guiSkin.button.font = 
			menuData.buttonFont[menuController.GetResolutionIndex()];		
		
			
			// The animated dots are only appended once a server has been requested. Before that,
			// the plain status text is shown.
			if ( createdServer ) {	
				GUI.Label (
				Animations.SineInFromLeft(waitingForPlayers[menuController.GetResolutionIndex()], animationFrame), 
				errorMessage + periods, menuData.guiSkin.label
				);
			} else {
				GUI.Label (
				Animations.SineInFromLeft(waitingForPlayers[menuController.GetResolutionIndex()], animationFrame), 
				errorMessage, menuData.guiSkin.label
				);
			}
			
			if ( GUI.Button(
				Animations.SineInFromLeft(genericBack[menuController.GetResolutionIndex()], animationFrame), 
				"Cancel", menuData.guiSkin.button)
			) {
				
				// Each protocol backs out to a different menu. The networked flag is only cleared
				// for "Networked", and any other protocol name does nothing on Cancel.
				if ( gameRules.GetCurrentProtocol().GetName() == "Networked" ) {
				
					gameRules.SetIsNetworkedGame(false);
				
					gameRules.GetCurrentProtocol().MessageDisconnect();
				
					menuController.SetMenu("Online");
				
				}
				
				if ( gameRules.GetCurrentProtocol().GetName() == "SmartFoxServer" ) {
				
					gameRules.GetCurrentProtocol().MessageDisconnect();
				
					menuController.SetMenu("Lobby");
				
				}
			}
			
		menuController.EndGroup();
		
	}
	
	// ================================================================================
	
	public override void OnEnable () {
	
		base.OnEnable();
		
		// Set on every entry because Cancel on the "Networked" path clears it.
		gameRules.SetIsNetworkedGame(true);
	
		if ( gameRules.IsServer() ) {
		
			errorMessage = "Creating Server.";
			title = "New Game";
			
		} else {
		
			errorMessage = "Joining Server.";
			title = "Join Game";
		
		}
		
		// reset so only one server is created
		
		createdServer = false;
		
	}

	// ================================================================================
	
	// Called whenever an error occurs while trying to connect to the master server.

	public virtual void OnFailedToConnectToMasterServer(NetworkConnectionError error) {
	
		createdServer = false;
		
	}
	
	// ================================================================================
	
	// Called by ReceiveNetworkStates called from MasterServerStateManager so this object
	// always knows if we are connected to internet or not.
	
	public override void SetNetworkState(bool isOn) {

		// The disconnect and menu change happen only while this menu is active. The flag is stored
		// in every case so OnGUI can react later.
		if ( isOn == false && enabled ) {
		
			gameRules.GetCurrentProtocol().MessageDisconnect();
		
			menuController.SetMenu("Multiplayer");
	
		}
		
		isConnectedToInternet = isOn;
		
	}	
	
	// ================================================================================

	public override void Main() {
		
	}
	
}
