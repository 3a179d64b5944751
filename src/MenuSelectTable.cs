/*
 * Lets the player cycle through five table textures, previewing each through
 * GameRules.SelectTable, then commit the choice or revert it. OnEnable loads the saved index from
 * the PlayerPrefs key "CustomizedTable" into both originalTable and currentTable. It also saves
 * the main camera's background color before switching it to black. Continue saves currentTable and
 * moves on to "GameStyle". Back reapplies originalTable and returns to whichever menu the gathered
 * menu values point to. Both exits restore the camera color saved in OnEnable.
 */
using UnityEngine;
using System.Collections;

[ AddComponentMenu( "Scripts/Menus/SubClasses/MenuTableSelector" ) ]
public class MenuSelectTable : Menu
{
#region Internal Variables

	string[] tableTextureNames;
	int currentTable;
	int originalTable;

	Color originalColor;
	Color backgroundColor;

	/// <summary>
	/// Each button rect array is indexed by GetResolutionIndex and holds five entries.
	/// </summary>
	Rect[] previousButton;
	Rect[] nextButton;
	Rect[] purchaseButton;

	GameRules gameRules;

#endregion

#region Runtime Methods

	public MenuSelectTable()
	{
		tableTextureNames = new string[] { "Tables/Table1", "Tables/Table2", "Tables/Table3", "Tables/Table4", "Tables/Table5" };

		backgroundColor = Color.black;

		previousButton = new Rect[] {
										new Rect( 0, 127.5f, 22.5f, 37.5f ),
										new Rect( 15, 170f, 60, 60 ),
										new Rect( 15f, 210, 70f, 70f ),
										new Rect( 0, 318.75f, 80f, 93.75f ),
										new Rect( 0f, 408f, 72f, 120f ) };

		nextButton = new Rect[] {
									new Rect( 217.5f, 127.5f, 22.5f, 37.5f ),
									new Rect( 250, 170f, 60, 60 ),
									new Rect( 340f, 210, 70f, 70f ),
									new Rect( 520.75f, 318.75f, 80f, 93.75f ),
									new Rect( 696f, 408f, 72f, 120f ) };

		purchaseButton = new Rect[] {
										new Rect( 75, 165, 75f, 37.5f ),
										new Rect( 100, 220, 100, 50 ),
										new Rect( 125f, 275f, 125f, 62.5f ),
										new Rect( 187.5f, 412.5f, 187.5f, 93.75f ),
										new Rect( 240f, 528f, 240f, 120f ) };
	}

	public override void Awake()
	{
		base.Awake();
		useValues = false;
		gameRules = GameObject.Find( "GameRules" ).GetComponent( typeof( GameRules ) ) as GameRules;
	}

	/// <summary>
	/// Unity runs Start after the first OnEnable, so on the first activation this clears the flag
	/// that OnEnable just set.
	/// </summary>
	public override void Start()
	{
		useValues = false;
	}

	public override void OnGUI()
	{
		base.OnGUI();

		Camera mainCamera = null;
	
		menuController.BeginGroup();

		menuData.guiSkin.label.font = menuData.titleFont[ menuController.GetResolutionIndex() ];
		GUI.Label( Animations.SineInFromRight( genericTitle[ menuController.GetResolutionIndex() ], animationFrame ), "Select Your Table", menuData.guiSkin.label );

		menuData.guiSkin.button.font = menuData.buttonFont[ menuController.GetResolutionIndex() ];
		menuData.guiSkin.label.font = menuData.labelFont[ menuController.GetResolutionIndex() ];
		menuData.guiSkin.textField.font = menuData.smallButtonFont[ menuController.GetResolutionIndex() ];

		if ( GUI.Button( Animations.SineInFromRight( previousButton[ menuController.GetResolutionIndex() ], animationFrame ), "<", menuData.guiSkin.button ) )
		{
			// Wraps below zero: from index 0, "<" lands on 4, which is "Tables/Table5".
			currentTable--;
			if ( currentTable < 0 )
				currentTable = tableTextureNames.Length - 1;

			gameRules.SelectTable( tableTextureNames[ currentTable ] );
		}

		if ( GUI.Button( Animations.SineInFromRight( nextButton[ menuController.GetResolutionIndex() ], animationFrame ), ">", menuData.guiSkin.button ) )
		{
			// Wraps past the end: from index 4, ">" returns to 0.
			currentTable++;

			if ( currentTable >= tableTextureNames.Length )
				currentTable = 0;

			gameRules.SelectTable( tableTextureNames[ currentTable ] );
		}	

		if ( GUI.Button( Animations.SineInFromRight( genericForward[ menuController.GetResolutionIndex() ], animationFrame ), "Continue", menuData.guiSkin.button ) )
		{
			PlayerPrefs.SetInt( "CustomizedTable", currentTable );

			// Committing the choice here means a later Back in the same visit reapplies this table
			// rather than the earlier one.
			originalTable = currentTable;
			useValues = true;

			menuController.PlayClick();
			menuController.SetMenu( "GameStyle" );

			mainCamera = GameObject.Find( "Main Camera" ).GetComponent( typeof( Camera ) ) as Camera;
			mainCamera.backgroundColor = originalColor;
		}

		//Back Arrow
		if ( GUI.Button( Animations.SineInFromRight( genericBack[ menuController.GetResolutionIndex() ], animationFrame ), "Back", menuData.guiSkin.button ) )
		{
			// RetrieveValuesFromMenus gathers the values, and Equals compares boxed values. A
			// missing key reads as null and never matches, so it falls through to "1Player".
			// Branches are checked in order, so findOrCreateServer 4 wins over any typeOfTwoPlayer
			// value.
			Hashtable values = menuController.RetrieveValuesFromMenus();

			gameRules.SelectTable( tableTextureNames[ originalTable ] );

			useValues = false;

			if ( Equals( values[ "findOrCreateServer" ], 4 ) )
				menuController.SetMenu( "Nearby" );
			else if ( Equals( values[ "findOrCreateServer" ], 3 ) && Equals( values[ "typeOfTwoPlayer" ], 2 ) )
				menuController.SetMenu( "Online" );
			else if ( Equals( values[ "typeOfTwoPlayer" ], 3 ) )
				menuController.SetMenu( "Lobby" );
			else if ( Equals( values[ "typeOfTwoPlayer" ], -2 ) )
				menuController.SetMenu( "PassNPlay" );
			else
				menuController.SetMenu( "1Player" );
			menuController.PlayClick();

			mainCamera = GameObject.Find( "Main Camera" ).GetComponent( typeof( Camera ) ) as Camera;
			mainCamera.backgroundColor = originalColor;
		}
	
		menuController.EndGroup();		
	}

	public override void OnEnable()
	{
		base.OnEnable();
		useValues = true;
		AddGameInfo( "Customize Your Table", true );

		if ( PlayerPrefs.HasKey( "CustomizedTable" ) )
		{
			// The stored index is used unchecked as an array index, so it must be 0 to 4.
			originalTable = PlayerPrefs.GetInt( "CustomizedTable" );
			currentTable = originalTable;
		}
		else
		{
			originalTable = 0;
			currentTable = 0;
		}

		// The camera is found by the name "Main Camera". originalColor must be captured here,
		// before the black background replaces it.
		Camera mainCamera = GameObject.Find( "Main Camera" ).GetComponent( typeof( Camera ) ) as Camera;
		originalColor = mainCamera.backgroundColor;
		mainCamera.backgroundColor = backgroundColor;
	}

	public override void Flush()
	{
		useValues = false;
	}

	public override bool UseValues()
	{
		return useValues;
	}

#endregion
}
