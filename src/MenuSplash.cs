/*
 * Draws the main menu: a splash image, buttons that hand control to other menus through
 * menuController.SetMenu, an optional message fetched from the web, and an auto-upload status
 * line. Awake finds the WebControl object and loads the "Splash" texture. Start launches the
 * WebController fetch coroutine and reads the auto-upload setting from dataController. OnGUI polls
 * GetMessageFromDevelopers on every pass, so the message appears once the fetch has stored text.
 * When GameController.isOnKongregate is set, Start calls into the hosting page and OnGUI leaves
 * out the statistics button.
 */
using UnityEngine;

[ AddComponentMenu( "Scripts/Menus/SubClasses/Splash" ) ]
public class MenuSplash : Menu
{
#region Internal Variables
	bool autoUpload;

	/// <summary>
	/// Each rect array has five entries, one per value of GetResolutionIndex.
	/// </summary>
	Rect[] mainMenuImage;
	Rect[] mainMenuNewGame;
	Rect[] mainMenuHighScores;
	Rect[] mainMenuMultiplayer;
	Rect[] mainMenuHowToPlay;
	Rect[] mainMenuOptions;	
	Rect[] mainMenuAutoUpload;
	Rect[] mainMenuDeveloperMessage;
	Rect[] mainMenuQuit;

	WebController webController;
	string messageFromDevs;
	Texture image;
#endregion

#region Runtime Methods

	public MenuSplash()
	{
		mainMenuImage = new Rect[] {
										new Rect( 47.25f, -30, 150, 150 ),
										new Rect( 50, -50, 225, 225 ),
										new Rect( 78.75f, -50, 256, 256 ),
										new Rect( 118.125f, -75, 375, 375 ),
										new Rect( 250f, 130f, 256, 256 ) };

		mainMenuNewGame = new Rect[] {
										new Rect( 30f, 82.5f, 99.75f, 48 ),
										new Rect( 40, 110, 133, 64 ),
										new Rect( 50f, 137.5f, 176, 80 ),
										new Rect( 75f, 206.25f, 249.375f, 120 ),
										new Rect( 220, 337.5f, 174, 80 ) };

		mainMenuHighScores = new Rect[] {
											new Rect( 41.25f, 157.5f, 157.5f, 48 ),
											new Rect( 55f, 210, 210, 64 ),
											new Rect( 68.75f, 262.5f, 262.5f, 80 ),
											new Rect( 120, 393.75f, 350, 120 ),
											new Rect( 238.75f, 462.5f, 262.5f, 80 ) };

		mainMenuMultiplayer = new Rect[] {
										new Rect( 30f, 120, 99.75f, 48 ),
										new Rect( 40, 160, 133, 64 ),
										new Rect( 50f, 200, 166.25f, 80 ),
										new Rect( 75f, 300, 249.375f, 120 ),
										new Rect( 220, 400, 174, 80 ) };

		mainMenuHowToPlay = new Rect[] {
										new Rect( 112.5f, 82.5f, 99.75f, 48 ),
										new Rect( 150, 110, 133, 64 ),
										new Rect( 187.5f, 137.5f, 166.25f, 80 ),
										new Rect( 281.25f, 206.25f, 249.375f, 120 ),
										new Rect( 357.5f, 337.5f, 174, 80 ) };

		mainMenuOptions = new Rect[] {
										new Rect( 112.5f, 120, 99.75f, 48 ),
										new Rect( 150, 160, 133, 64 ),
										new Rect( 187.5f, 200, 166.25f, 80 ),
										new Rect( 281.25f, 300, 249.375f, 120 ),
										new Rect( 357.5f, 400, 174, 80 ) };

		mainMenuAutoUpload = new Rect[] {
											new Rect( 1875, 2250, 240, 45 ),
											new Rect( 2500, 3000, 320f, 60 ),
											new Rect( 3125, 3750, 400, 75 ),
											new Rect( 4687.5f, 5625, 600, 112.5f ),
											new Rect( 6000, 7200, 768, 144 ) };

		mainMenuDeveloperMessage = new Rect[]{
												new Rect( 10, 210, 240, 30 ),
												new Rect( 10, 280, 320, 40 ),
												new Rect( 10, 350, 400, 50 ),
												new Rect( 10, 525, 600, 75 ),
												new Rect( 10, 672, 768, 96 ) };

		mainMenuQuit = new Rect[] {
									new Rect( 0, 10, 75, 37.5f ),
									new Rect( 0, 10, 100, 50 ),
									new Rect( 0, 10, 125, 62.5f ),
									new Rect( 0, 10, 187.5f, 93.75f ),
									new Rect( 0, 50, 125, 62 ) };
	}

	public override void Awake()
	{
		base.Awake();
		autoUpload = false;
		// GameObject.Find returns null when no object is named "WebControl", and the GetComponent
		// call would then throw. That object must therefore exist before this menu wakes.
		webController = GameObject.Find( "WebControl" ).GetComponent( typeof ( WebController ) ) as WebController;

		image = Resources.Load( "Splash", typeof( Texture ) ) as Texture;
	}

	public override void Start()
	{
		StartCoroutine( webController.RetrieveMessageFromDevelopers() );
		autoUpload = true;
		autoUpload = dataController.GetAutoUpload();

		// Application.ExternalEval runs the script in the page hosting the web player. The typeof
		// guard makes it do nothing when the page lacks the support object. Otherwise it starts
		// that API and names the object and method to call back.
		if ( GameController.isOnKongregate )
		{
			Application.ExternalEval(
				"if(typeof(kongregateUnitySupport) != 'undefined'){" +
				" kongregateUnitySupport.initAPI('MyUnityObject', 'OnKongregateAPILoaded');" +
				"}" );
		}
	}

	public override void OnGUI()
	{
		base.OnGUI();

		menuController.BeginGroup();

		// The image slides in from the top, while the buttons come from the left, right and
		// bottom; all are driven by the same animationFrame.
		GUI.DrawTexture( Animations.SineInFromTop( mainMenuImage[ menuController.GetResolutionIndex() ], animationFrame ), image, ScaleMode.StretchToFill, true, 0 );

		menuData.guiSkin.label.font = menuData.labelFont[ menuController.GetResolutionIndex() ];
		menuData.guiSkin.button.font = menuData.buttonFont[ menuController.GetResolutionIndex() ];

		if ( GUI.Button( Animations.SineInFromLeft( mainMenuNewGame[ menuController.GetResolutionIndex() ], animationFrame ), "SinglePlayer", menuData.guiSkin.button ) )
		{
			menuController.PlayClick();
			menuController.SetMenu( "1Player" );
		}

		if ( GUI.Button( Animations.SineInFromLeft( mainMenuMultiplayer[ menuController.GetResolutionIndex() ], animationFrame ), "Multiplayer", menuData.guiSkin.button ) )
		{
			menuController.PlayClick();
			menuController.SetMenu( "Multiplayer" );
		}

		if ( GUI.Button( Animations.SineInFromRight( mainMenuOptions[ menuController.GetResolutionIndex() ], animationFrame ), "Options", menuData.guiSkin.button ) )
		{
			menuController.PlayClick();
			menuController.SetMenu( "Options" );
		}

		if ( GUI.Button( Animations.SineInFromRight( mainMenuHowToPlay[ menuController.GetResolutionIndex() ], animationFrame ), "How To Play", menuData.guiSkin.button ) )
		{
			menuController.PlayClick();
			menuController.SetMenu( "Help" );
		}

		// The && short-circuits, so with isOnKongregate set GUI.Button is never called and the
		// button is neither drawn nor clickable.
		if ( !GameController.isOnKongregate && GUI.Button( Animations.SineInFromBottom( mainMenuHighScores[ menuController.GetResolutionIndex() ], animationFrame ), "Statistics & Scores", menuData.guiSkin.button ) )
		{
			menuController.PlayClick();
			menuController.SetMenu( "StatsSelection" );
		}

		// Read on every OnGUI pass because the fetch started in Start finishes later. Until it
		// returns text, the label is skipped.
		messageFromDevs = webController.GetMessageFromDevelopers();
		if ( messageFromDevs != null && messageFromDevs != string.Empty )
		{
			GUI.Label( Animations.SineInFromBottom( mainMenuDeveloperMessage[ menuController.GetResolutionIndex() ], animationFrame ),
				"Message From Northwind Studio:\n" + messageFromDevs, menuData.guiSkin.label );
		}

		// Both branches draw at the same rect with the default label style, since no style is
		// passed.
		if ( autoUpload )
			GUI.Label( Animations.SineInFromBottom( mainMenuAutoUpload[ menuController.GetResolutionIndex() ], animationFrame ),  "Auto Upload ON" );
		else
			GUI.Label( Animations.SineInFromBottom( mainMenuAutoUpload[ menuController.GetResolutionIndex() ], animationFrame ),  "Auto Upload OFF" );

		menuController.EndGroup();
	}

	public override void OnEnable()
	{
		base.OnEnable();
		AddGameInfo( "Welcome To Beer Pong!", true );
		// Re-read on each enable, so the label reflects changes made while this menu was inactive.
		autoUpload = dataController.GetAutoUpload();
	}

#endregion
}
