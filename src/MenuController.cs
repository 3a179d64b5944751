/*
 * Drives the menu layer. Each GUI pass it enables only the Menu components whose draw state
 * matches the current game state or "All", and it sizes a centred square GUI group from the screen
 * resolution. Menus switch screens through SetMenu. To start a match, SetUpMatch merges every
 * menu's option values, or takes the table stored by SetValuesFromNetwork, and turns them into
 * per-player arrays and settings for GameRules.CreateNewGame. Awake must run first, because it
 * looks up every scene object the other methods use.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Menus/MenuController")]
public class MenuController : MonoBehaviour, ReceiveGameStates
{
	/// <summary>
	/// Order matters: RetrieveValuesFromMenus merges in this order, so a later menu overwrites an
	/// earlier one's value for the same key.
	/// </summary>
	public Menu[] menus;
	private Hashtable networkValues;
	
	// Controls menu states
	private string currentGameState;
	private string lastGameState;
	
	// Controls Menu data
	private int resolutionIndex = 1;
	/// <summary>
	/// Holds the game state read in Start, before RefreshMenus first toggles any menu.
	/// </summary>
	private string originalState;
	private SettingsController settingsController;
	private MenuData menuData;
	
	// Controls game objects
	private CameraController gameCamera;
	private GameController gameController;
	private BallController ball;
	private DataController dataController;
	private GameQualityController qualityController;
	
	// Gameplay utilities
	private int throwStyle = 0;
	private string gameUpdates;
	private bool hasPlayedGameOverSound = false;
	private bool shouldPlayMusic;
	private int numOfPlayers;
	private string lastMenuState;
	private string lastMenuStateSpecial = string.Empty;
	private string lastGameTypeCreated;

	public void Awake () 
	{
		gameCamera = Camera.main.GetComponent<CameraController>();
		RecalculateScreen();
		hasPlayedGameOverSound = false;
		numOfPlayers = 1;
		// Each lookup throws NullReferenceException if the named object or its component is
		// missing from the scene.
		menuData = GameObject.Find("MenuData").GetComponent<MenuData>();
		settingsController = GameObject.Find("Settings").GetComponent<SettingsController>();
		gameController = GameObject.Find("GameControl").GetComponent<GameController>();
		dataController = GameObject.Find("GameControl").GetComponent<DataController>();
		qualityController = GameObject.Find("QualityControl").GetComponent<GameQualityController>();
		ball = GameObject.Find("Ball").GetComponent<BallController>();
		throwStyle = 0;
		lastGameTypeCreated = "Custom";
	}
	
	public void Start() {
		shouldPlayMusic = false;
		originalState = gameController.GetGameState();
		RefreshMenus();

	}
	
	public void OnGUI () 
	{
		// Runs on every GUI event, so menu enabling follows state changes even without a SetMenu
		// call.
		RefreshMenus();
	}

	public void PlayClick()
	{
		Utilities.PlaySound(menuData.menuClick);
	}
	
	public void SetUpMatch() {
		SetUpMatch(false, false);
	}
	
	/// <summary>
	/// The table must contain "gameTypeCreated"; custom matches also need every key read below, in
	/// a form int.Parse or bool.Parse accepts. A missing key throws NullReferenceException and a
	/// bad format throws FormatException. For network play, SetValuesFromNetwork must have been
	/// called first.
	/// </summary>
	public void SetUpMatch( bool isRetry, bool retrieveFromNetwork)
	{
		// Get the hashtable that contains all of the menu data.
		Hashtable val;
		
		if (retrieveFromNetwork == true)
			val = RetrieveValuesFromNetwork();
		else
			val = RetrieveValuesFromMenus();
			
		bool[] playerIsHuman = null;
		int[] aiDifficulty = null;
		int[] playerReracks = null;
		int numOfCups = 10; // (10 or 6)
		int numOfBalls = 6;// (6 or 3)
		int isTwoPlayer = 0;
		string[] playerOrder = null;
	
		// Read the type of match and set all of the game parameters appropriately.
		string typeOfMatch = val["gameTypeCreated"].ToString();
		
		int numOfPlayers = 0;
		int cupStyle = 0;		
		bool playerIsHuman1 = false;
		bool playerIsHuman2 = false;
		bool playerIsHuman3 = false;
		bool playerIsHuman4 = false;
		int playerAIDifficulty1 = 0;
		int playerAIDifficulty2 = 0;
		int playerAIDifficulty3 = 0;
		int playerAIDifficulty4 = 0;
		int playerReracks1 = 0;
		int playerReracks2 = 0;
		bool canOverTime = false;
		bool assistTracer = false;
		bool usePowerBar = true;
		bool useOscillation = true;
		int bonusShots = 2;
		
		// Old School and New School set every player setting in code, so these presets use nothing
		// from the table but the match type.
		if(typeOfMatch == "Old School")
		{
			numOfPlayers = 2;
			playerIsHuman1 = true;
			playerIsHuman2 = false;			
			// Get difficulty setting!
			playerAIDifficulty2 = GetComputerDifficultyAuto(dataController.GetDefaultName("RightPlayer1"));
			playerReracks1 = 0;
			playerReracks2 = 0;
			cupStyle = 2;	
			canOverTime = false;
			assistTracer = false;
			usePowerBar = false;
			useOscillation = false;
			bonusShots = 3;
			Menu.AddGameInfo("Old School Mode: " + numOfCups + " cups, No overtime", true);
		}
		else if(typeOfMatch == "New School")
		{
			canOverTime = true;		
			usePowerBar	 = true;
			assistTracer = dataController.GetUseTracer();
			useOscillation = true;
			Menu.AddGameInfo("Created new game of " + numOfCups + " cups, overtime mode " + numOfBalls + " cups", true);
			bonusShots = 2;	
			
			// Two player game
			numOfPlayers = 2;
			cupStyle = 1;			
			playerIsHuman1 = true;
			playerIsHuman2 = false;			
			playerIsHuman3 = false;
			playerIsHuman4 = false;
			playerAIDifficulty1 = 0;
			playerAIDifficulty2 = GetComputerDifficultyAuto(dataController.GetDefaultName("RightPlayer1"));
			playerAIDifficulty3 = 0;
			playerAIDifficulty4 = 0;
			playerReracks1 = 2;
			playerReracks2 = 2;
		}
		else
		{
			canOverTime = true;	
			usePowerBar	 = true;
			assistTracer = dataController.GetUseTracer();
			useOscillation = true;
			Menu.AddGameInfo("Created new game of " + numOfCups + " cups, overtime mode " + numOfBalls + " cups", true);
			bonusShots = 2;	
			
			// Custom match: player count, cup style and per-player settings all come from the
			// table; reracks are read only for players 1 and 2.
			numOfPlayers = int.Parse(val["numberOfPlayers"].ToString());
			cupStyle = int.Parse(val["cupStyle"].ToString());			
			playerIsHuman1 = bool.Parse(val["playerIsHuman1"].ToString());
			playerIsHuman2 = bool.Parse(val["playerIsHuman2"].ToString());
			playerIsHuman3 = bool.Parse(val["playerIsHuman3"].ToString());
			playerIsHuman4 = bool.Parse(val["playerIsHuman4"].ToString());
			playerAIDifficulty1 = int.Parse(val["playerAIDifficulty1"].ToString());
			playerAIDifficulty2 = int.Parse(val["playerAIDifficulty2"].ToString());
			playerAIDifficulty3 = int.Parse(val["playerAIDifficulty3"].ToString());
			playerAIDifficulty4 = int.Parse(val["playerAIDifficulty4"].ToString());
			playerReracks1 = int.Parse(val["playerReracks1"].ToString());
			playerReracks2 = int.Parse(val["playerReracks2"].ToString());	
		}
		
		// Runs after the branches, so these New School values hold whatever the branch above set.
		if(typeOfMatch == "New School")
		{
			numOfPlayers = 2;
			playerIsHuman1 = true;
			playerIsHuman2 = false;			
			playerAIDifficulty2 = GetComputerDifficultyAuto(dataController.GetDefaultName("RightPlayer1"));
			playerReracks1 = 2;
			playerReracks2 = 2;
			cupStyle = 1;
			useOscillation = true;		
			bonusShots = 2;
		}
		
		// A retry re-derives the second player's difficulty from the RightPlayer1 record,
		// replacing any value taken from the table.
		if(isRetry)
		{
			playerAIDifficulty2 = GetComputerDifficultyAuto(dataController.GetDefaultName("RightPlayer1"));
		}
		
		
		// cupStyle 0 keeps 10 cups and 6 balls, 1 gives 10 cups and 3 balls, and 2 or more gives 6
		// cups and 3 balls; Old School (style 2) ends with 6 and 3.
		if(cupStyle > 0)
		{
			if(cupStyle > 1)
				numOfCups = 6;
			
			numOfBalls = 3;
		}
		
		
		// Only a two-player match fills the order, human, difficulty and rerack arrays; for any
		// other count they are still null when passed to CreateNewGame.
		if(numOfPlayers == 2)
		{
			// Set out players
			dataController.NotifyNewGame(dataController.GetDefaultName("RightPlayer1"));
			dataController.NotifyNewGame(dataController.GetDefaultName("LeftPlayer1")); 
			
			if(isTwoPlayer == 0)
			{
			
				// Every array is indexed by turn position, so element 0 of each describes the
				// player named first in playerOrder.
				playerOrder = new string[] {
					"RightPlayer1",
					"LeftPlayer1",
				};
				// If the beginning team order is 0, first team is Right
				// If not, it is Left.
				playerIsHuman = new bool[] {
					playerIsHuman1,
					playerIsHuman2,
				};
			
				aiDifficulty = new int[] {
					playerAIDifficulty1,
					playerAIDifficulty2,
				};
				
				playerReracks = new int[] {
					playerReracks1,
					playerReracks2,
				};
			}
			else
			{
				playerOrder = new string[] {
					"LeftPlayer1",
					"RightPlayer1",
				};
				
				playerIsHuman = new bool[] {
					playerIsHuman2,
					playerIsHuman1,
				};
				
				aiDifficulty = new int[] {
					playerAIDifficulty2,
					playerAIDifficulty1,
				};
				playerReracks = new int[] {
					playerReracks2,
					playerReracks1,
				};
			}
		}
		else if(numOfPlayers == 4)
		{
		
		}
		
		GameRules gameRules = GameObject.Find("GameRules").GetComponent<GameRules>();
		gameRules.CreateNewGame(numOfPlayers, playerOrder, playerIsHuman, aiDifficulty, playerReracks, numOfCups, numOfBalls, "QuickPlay", canOverTime, assistTracer, usePowerBar, useOscillation, bonusShots, true, retrieveFromNetwork);
	}
	
	/// <summary>
	/// For a last opponent level of 0 to 10, a win moves one step up and a loss one step down, kept
	/// inside that range: 4 with a win gives 5, 10 with a win stays 10, and 0 with a loss stays 0.
	/// A level of -1 gives 5, and any other value gives 0.
	/// </summary>
	public int GetComputerDifficultyAuto(string playerName)
	{
		var lastVS = dataController.GetLastComputerVS(playerName);
		var lastWin = dataController.GetLastComputerWin(playerName);
		
		if(lastVS <= 10 && lastVS >= 0)
		{
			// All computers below 10 and above 0.
			// Slightly play computers who have beaten me last
			// and play people I have beaten last, slightly easier.
			if(lastWin == true && lastVS < 10)
				return lastVS + 1;
			else if(lastWin == false && lastVS > 0)
				return lastVS - 1;
			else
				return lastVS;
		}
		else if(lastVS == -1)
		{
			// This player just made an account.
			return 5;
		}
		
		return 0;
	}
	
	public int GetResolutionIndex() {
		return resolutionIndex;
	}
	
	/// <summary>
	/// Picks the largest square side (768, 600, 400, 320 or 240) that fits both dimensions, as
	/// index 4 down to 0; for example, 1024 by 700 gives 3. A screen under 240 in either direction
	/// keeps the previous index.
	/// </summary>
	public void RecalculateScreen()
	{
		
		if(Screen.width >= 768 && Screen.height >= 768)
			resolutionIndex = 4;
		else if(Screen.width >= 600 && Screen.height >= 600)
			resolutionIndex = 3;
		else if(Screen.width >= 400 && Screen.height >= 400)
			resolutionIndex = 2;
		else if(Screen.width >= 320 && Screen.height >= 320)
			resolutionIndex = 1;
		else if(Screen.width >= 240 && Screen.height >= 240)
			resolutionIndex = 0;
	}
	
	/// <summary>
	/// Centres a group of the chosen side, e.g. Rect(212, 50, 600, 600) at 1024 by 700. The index
	/// is always 0 to 4, so a group is always begun and must be closed by EndGroup in the same
	/// OnGUI pass.
	/// </summary>
	public void BeginGroup() 
	{
		RecalculateScreen();
		if(resolutionIndex == 4)
			GUI.BeginGroup(new Rect((Screen.width - 768)/2,(Screen.height-768)/2, 768, 768));
		else if(resolutionIndex == 3)
			GUI.BeginGroup(new Rect((Screen.width - 600)/2,(Screen.height-600)/2, 600, 600));
		else if(resolutionIndex == 2)
			GUI.BeginGroup(new Rect((Screen.width - 400)/2,(Screen.height-400)/2, 400, 400));
		else if(resolutionIndex == 1)
			GUI.BeginGroup(new Rect((Screen.width - 320)/2,(Screen.height-320)/2, 320, 320));
		else if(resolutionIndex == 0)
			GUI.BeginGroup(new Rect((Screen.width - 240)/2,(Screen.height-240)/2, 240, 240));
	}
	
	public void EndGroup()
	{
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Splash first calls Flush on every menu. The previous state is recorded before the game
	/// controller changes it, and menus are refreshed immediately.
	/// </summary>
	public void SetMenu( string menu )
	{
		if(menu == "Splash")
		{
			FlushMenus();
		}
		
		lastMenuState = currentGameState;
		gameController.SetGameState(menu);
		RefreshMenus();
	}
	
	
	/// <summary>
	/// Enables each menu whose draw state equals "All" or currentGameState (the value last pushed
	/// through SetGameState) and disables the rest; the controller's own state is only stored in
	/// lastMenuStateSpecial.
	/// </summary>
	public void RefreshMenus()
	{
		var state = gameController.GetGameState();
		var length = menus.Length;
		var i = 0;
		for(i = 0; i < length; i++)
		{
			if(menus[i].GetMenuStateToDrawOn() == currentGameState || menus[i].GetMenuStateToDrawOn() == "All")
				menus[i].SetEnabled(true);
			else
				menus[i].SetEnabled(false);
		}
		
		lastMenuStateSpecial = state;
	}
	
	
	public string GetLastMenuState()
	{
		return lastMenuState;
	}
	
	public string GetLastGameState()
	{
		return gameController.GetLastGameState();
	}
	
	public void FlushMenus()
	{
		var length = menus.Length;
		
		for(var i = 0; i < length; i++)
		{			
			menus[i].Flush();
		}
	}
	
	/// <summary>
	/// Builds a new table from the menus whose UseValues is true and skips any that return null;
	/// with no such menus the table is empty.
	/// </summary>
	public Hashtable RetrieveValuesFromMenus()
	{
		var length = menus.Length;
		var i = 0;
		Hashtable values = new Hashtable();
		for(i = 0; i < length; i++)
		{
			if(menus[i].UseValues() == true)
			{
				Hashtable currentValues = menus[i].GetValues();
				
				if(currentValues != null)
				{
					foreach(var value in currentValues.Keys)
					{
						values[value] = currentValues[value];
					}
				}
			}
		}
		
		return values;
	}
	
	public void SetValuesFromNetwork(Hashtable val)
	{
		networkValues = val;
	}
	
	public Hashtable RetrieveValuesFromNetwork()
	{
		return networkValues;
	}
	
	public void Retry()
	{	
		SetUpMatch(true, false);
	}
	
	/// <summary>
	/// currentGameState set here is the value RefreshMenus matches menus against.
	/// </summary>
	public void SetGameState( string current, string last ) 
	{
		currentGameState = current;
		lastGameState = last;
	}
}
