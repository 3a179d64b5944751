/*
 * Draws the options screen with immediate-mode GUI and carries the player's choices back to the
 * data controller, music manager, speed controller and quality controller. Toggle states are read
 * from dataController when the menu is enabled and in Start. OnGUI edits them as toolbar indices,
 * where 0 means on and 1 means off, and they are written back only when Back is pressed. Music is
 * the exception: it is pushed to the music manager on every GUI pass. Erasing data is a two-step
 * confirm whose outcome decides which menu Back opens. Every control rect is picked from a
 * five-entry array by the controller's resolution index and animated in from the bottom.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/Options")]

public class MenuOptions : Menu, ReceiveGameStates {
public AudioSource[] gameMusic;
/// <summary>
/// Set once the erase is confirmed and cleared in OnEnable; while true, Back leads to the
/// "QueryUpload" menu instead of the last game state.
/// </summary>
private bool didEraseData;
private string lastGameState;
/// <summary>
/// True between pressing "Erase All Data" and answering Yes or No; the Yes and No buttons are drawn
/// only while it is set.
/// </summary>
private bool isErasingData;
private int musicToPlay;
private float gameSpeed;
/// <summary>
/// These three hold GUI.Toolbar indices, 0 for "on" and 1 for "off", so stored booleans are
/// inverted when loaded and compared with 0 when saved.
/// </summary>
private int autoUpload;
private int useTracer;
private int useMusic;
private int qualitySettings;
private GameSpeedController gameSpeedController;
private MusicManager musicManager;

/// <summary>
/// Each Rect array has one entry per resolution index. The first four entries are one layout scaled
/// by 0.75, 1, 1.25 and 1.875 relative to the second (x of 7.5, 10, 12.5 and 18.75 here), and the
/// fifth entry carries its own positions.
/// </summary>
private Rect[] optionsQualitySettingsTitle = new Rect[] {new Rect(7.5f, 42, 150, 112.5f),
												new Rect(10, 56, 200, 150),
												new Rect(12.5f, 70, 250, 187.5f),
												new Rect(18.75f, 105, 375, 281.25f),
												new Rect(24, 155, 480, 360)};

private Rect[] optionsQualitySettingsSlider = new Rect[] {new Rect(7.5f, 60, 75, 15),
												new Rect(10, 80, 100, 20),
												new Rect(12.5f, 100, 125, 25),
												new Rect(18.75f, 150, 187.5f, 37.5f),
												new Rect(24, 192, 240, 48)};

private Rect[] optionsTracerTitle = new Rect[] {new Rect(142.5f, 37.5f, 150, 112.5f),
												new Rect(190, 50, 200, 150),
												new Rect(237.5f, 62.5f, 250, 187.5f),
												new Rect(356.25f, 93.75f, 375, 281.25f),
												new Rect(24, 220, 200, 150)};

private Rect[] optionsTracerToolbar = new Rect[] {new Rect(135, 45, 90, 37.5f),
												new Rect(180, 60, 120, 50),
												new Rect(225, 75, 150, 62.5f),
												new Rect(337.5f, 112.5f, 225, 93.75f),
												new Rect(15, 244, 120, 50)};

private Rect[] optionsMusicTitle = new Rect[] {new Rect(7.5f, 75, 150, 112.5f),
												new Rect(10, 100, 200, 150),
												new Rect(12.5f, 125, 250, 187.5f),
												new Rect(18.75f, 187.5f, 375, 281.25f),
												new Rect(24, 305, 200, 150)};



private Rect[] optionsMusicToolbar = new Rect[] {new Rect(0, 82.5f, 90, 37.5f),
												new Rect(0, 110, 120, 50),
												new Rect(0, 137.5f, 150, 62.5f),
												new Rect(0, 206.25f, 225, 93.75f),
												new Rect(15, 330, 120, 50)};

private Rect[] optionsAutoUploadTitle = new Rect[] {new Rect(7.5f, 123.75f, 150, 37.5f),
											new Rect(10, 165, 200, 50), 
											new Rect(12.5f, 206.25f, 250, 62.5f), 
											new Rect(18.75f, 309.375f, 375, 93.75f), 
											new Rect(24, 396, 200, 50)}; 

private Rect[] optionsAutoUploadToolbar = new Rect[] {new Rect(0, 131.25f, 90, 37.5f), 
											new Rect(0, 175, 120, 50), 
											new Rect(0, 218.75f, 150, 62.5f), 	
											new Rect(0, 328.125f, 225, 93.75f), 
											new Rect(15, 420, 120, 50)}; 

private Rect[] optionsErase = new Rect[] {new Rect(142.5f, 131.25f, 75, 37.5f), 
											new Rect(190, 175, 135, 50), 
											new Rect(237.5f, 218.75f, 170, 62.5f), 
											new Rect(356.25f, 328.125f, 240, 93.75f), 
											new Rect(420, 420, 160, 50)}; 

private Rect[] optionsEraseYes = new Rect[] {new Rect(116.25f, 172.5f, 60, 37.5f), 
											new Rect(155, 230, 80, 50), 
											new Rect(193.75f, 287.5f, 100, 62.5f), 
											new Rect(290.625f, 431.25f, 150, 93.75f), 
											new Rect(420, 450, 80, 50)}; 

private Rect[] optionsEraseNo = new Rect[] {new Rect(176.25f, 172.5f, 60, 37.5f), 
											new Rect(235, 230, 80, 50), 
											new Rect(293.75f, 287.5f, 100, 62.5f), 
											new Rect(440.625f, 431.25f, 150, 93.75f), 
											new Rect(500, 450, 80, 50)}; 

// Track Select
private Rect[] optionsTrackTitle = new Rect[] {new Rect(120, 75, 225, 112.5f), 
										new Rect(160, 100, 300, 150), 
										new Rect(200, 125, 375, 187.5f), 
										new Rect(300, 187.5f, 562.5f, 281.25f), 
										new Rect(384, 240, 300, 150)};

private Rect[] optionsTrackToolbar = new Rect[] {new Rect(112.5f, 82.5f, 112.5f, 37.5f), 
											new Rect(150, 110, 150, 50), 
											new Rect(187.5f, 137.5f, 187.5f, 62.5f),
											new Rect(281.25f, 206.25f, 281.25f, 93.75f),
											new Rect(360, 264, 150, 50)};

public override void Awake() {
	base.Awake();
	
	// GameObject.Find returns null when no object has this name, so the scene needs
	// "GameSpeedControl" and "MusicManager" objects with these components, or GetComponent throws
	// a NullReferenceException.
	gameSpeedController = GameObject.Find("GameSpeedControl").GetComponent<GameSpeedController>();
	
	gameSpeed = 2.0f;
	
	musicManager = GameObject.Find("MusicManager").GetComponent<MusicManager>();
}

public override void Start() {		
	musicToPlay = musicManager.gamePlayingMusicSetting;
	
	// A true ShouldPlayMusic maps to toolbar index 0 ("on"); the music toggle is read only here,
	// not in OnEnable.
	if(musicManager.ShouldPlayMusic())
		useMusic = 0;
	else
		useMusic = 1;
		
	useTracer = 0;
	
	qualitySettings = dataController.GetDefaultQuality();
	
	if(dataController.GetUseTracer()) 
		useTracer = 0;
	else
		useTracer = 1;
		
	if(dataController.GetAutoUpload())
		autoUpload = 0;
	else
		autoUpload = 1;
}

public override void OnGUI() {
	base.OnGUI();
		
	menuController.BeginGroup();
		// Fonts are reassigned on every GUI call so they match the current resolution index.
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		GUI.Label(Animations.SineInFromBottom(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Options", menuData.guiSkin.label);
		menuData.guiSkin.button.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];	
		menuData.guiSkin.customStyles[0].font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
		// The label font switches from titleFont to labelFont right after the title is drawn, so
		// the option captions below use the smaller font.
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.textField.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
		
		// Tracer
			GUI.Label(Animations.SineInFromBottom(optionsTracerTitle[menuController.GetResolutionIndex()], animationFrame), "Tracer (guide)", menuData.guiSkin.label);
			// GUI.Toolbar returns the selected index, and assigning it back keeps the choice
			// across GUI passes; nothing is saved until Back.
			useTracer = GUI.Toolbar(Animations.SineInFromBottom(optionsTracerToolbar[menuController.GetResolutionIndex()], animationFrame), useTracer, new string[] {"on", "off"}, menuData.guiSkin.customStyles[0]);
		
		// Music
			GUI.Label(Animations.SineInFromBottom(optionsMusicTitle[menuController.GetResolutionIndex()], animationFrame), "Music", menuData.guiSkin.label);
			useMusic = GUI.Toolbar(Animations.SineInFromBottom(optionsMusicToolbar[menuController.GetResolutionIndex()], animationFrame), useMusic, new string[] {"on", "off"}, menuData.guiSkin.customStyles[0]);
		
		// Leader Board Auto upload
			GUI.Label(Animations.SineInFromBottom(optionsAutoUploadTitle[menuController.GetResolutionIndex()], animationFrame), "Upload Score", menuData.guiSkin.label);
			autoUpload = GUI.Toolbar(Animations.SineInFromBottom(optionsAutoUploadToolbar[menuController.GetResolutionIndex()], animationFrame), autoUpload, new string[] {"on", "off"}, menuData.guiSkin.customStyles[0]);
		
		// Erase All Data
			if (GUI.Button(Animations.SineInFromBottom(optionsErase[menuController.GetResolutionIndex()], animationFrame), "Erase All Data", menuData.guiSkin.button)) {
				// This only arms the confirmation prompt; no data is touched until Yes is pressed.
				AddGameInfo("Erase All Game Data -- Are you sure?.", true);
				isErasingData = true;
				menuController.PlayClick();
			}
		
		if(isErasingData) { 
			if (GUI.Button(Animations.SineInFromBottom(optionsEraseYes[menuController.GetResolutionIndex()], animationFrame), "Yes", menuData.guiSkin.button)) {
				AddGameInfo("Game Data Erased.", true);
				isErasingData = false;
				didEraseData = true;
				// After the erase, the toggles on screen still hold their earlier values, and Back
				// writes them to dataController afterwards.
				dataController.EraseAllData();
				menuController.PlayClick();
			}
			
			if (GUI.Button(Animations.SineInFromBottom(optionsEraseNo[menuController.GetResolutionIndex()], animationFrame), "No", menuData.guiSkin.button)) {
				AddGameInfo("Change your options.", true);
				isErasingData = false;
				menuController.PlayClick();
			}
		}
		
		// Music takes effect at once. SetUseMusic is called every GUI pass with the current
		// toggle, and the track toolbar writes its index (0 to 2 for tracks "1" to "3") straight
		// into musicManager without waiting for Back.
		if(useMusic == 0) {
			GUI.Label(Animations.SineInFromBottom(optionsTrackTitle[menuController.GetResolutionIndex()], animationFrame), "Track Selection", menuData.guiSkin.label);
			musicManager.gamePlayingMusicSetting = GUI.Toolbar(Animations.SineInFromBottom(optionsTrackToolbar[menuController.GetResolutionIndex()], animationFrame), musicManager.gamePlayingMusicSetting, new string[] {"1", "2", "3"}, menuData.guiSkin.customStyles[0]);
			musicManager.SetUseMusic(true);
		} else {
			musicManager.SetUseMusic(false);
		}
		
		// Back Button
		menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
		// Back applies and saves everything. The speed loaded in OnEnable goes to the speed
		// controller, and quality is stored and then applied through the "QualityControl" object
		// found by name. The three toggles are saved as booleans, true when the index is 0.
		if (GUI.Button(Animations.SineInFromBottom(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button)) {
			
			// main speed
			gameSpeedController.SetRunSpeed(gameSpeed);
			dataController.SetDefaultQuality(qualitySettings);
			
			// set the actual quality settings
			GameQualityController qualityController = GameObject.Find("QualityControl").GetComponent<GameQualityController>();
			qualityController.SetQualities(qualitySettings);
			
			// save other options
			dataController.SetMusicOn(useMusic == 0);
			dataController.SetAutoUpload(autoUpload == 0);
			dataController.SetUseTracer(useTracer == 0);		
			
			// After a confirmed erase the flow continues to "QueryUpload"; otherwise control
			// returns to the state the menu controller reports as last.
			if(!didEraseData)
				menuController.SetMenu(menuController.GetLastGameState());
			else
				menuController.SetMenu("QueryUpload");
				
			menuController.PlayClick();
		}

	menuController.EndGroup();

}

public override void OnEnable() {
	
	// Speed, quality, tracer and upload are reloaded from dataController each time the menu
	// becomes active. Both erase flags are cleared, so an unanswered erase prompt does not
	// reappear on the next visit.
	qualitySettings = dataController.GetDefaultQuality();
	gameSpeed = dataController.GetGameSpeed();
	
	AddGameInfo("Change your options.", true);
	didEraseData = false;
	if(dataController.GetUseTracer()) 
		useTracer = 0;
	else
		useTracer = 1;
		
	if(dataController.GetAutoUpload())
		autoUpload = 0;
	else
		autoUpload = 1;
		
	isErasingData = false;
}

public virtual void SetGameState(string currentState, string lastState) {
	// Only the previous state is kept; currentState is ignored.
	lastGameState = lastState;
}

public override void Main() {}
}
