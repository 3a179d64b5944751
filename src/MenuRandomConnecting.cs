/*
 * Finds a random online match by tossing a coin between joining and hosting. OnEnable selects the
 * "Networked" protocol and starts RandomlyPickClientOrServer, which waits a second and then either
 * runs the ConnectToServer coroutine or calls CreateServer. Each of these leads into another toss:
 * finding no host, a failed connect, a server that cannot start, or a hosting attempt that
 * outlasts maxTimeAsServer. Cancel stops all coroutines and leaves. Update counts down the ETA,
 * cycles the dots that OnGUI shows and times the hosting attempt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ AddComponentMenu( "Scripts/Menus/SubClasses/MenuRandomConnecting" ) ]
public class MenuRandomConnecting : Menu, ReceiveNetworkStates
{
#region Input and Output Variables

	bool isConnectedToInternet;

#endregion

#region Internal Variables

	#region Network
	/// <summary>
	/// Both label rect arrays hold five entries, one per value of GetResolutionIndex.
	/// </summary>
	Rect[] lookingForMatchLabel;
	Rect[] etaLabel;

	/// <summary>
	/// Seconds a hosting attempt lasts before Update drops it. CreateServer zeroes timeAsServer,
	/// and attemptingServer marks an attempt as live.
	/// </summary>
	float maxTimeAsServer;
	float timeAsServer;
	bool attemptingServer;
	#endregion

	#region UI
	string lookingText;
	string etaText;

	int maxPeriods;
	int currentPeriods;
	float periodInc;
	float periodTime;
	string periods;
	#endregion

	#region ETA
	float startEtaTime;
	float etaTime;
	#endregion

	#region VersusMenu
	bool isConnecting;
	#endregion

	GameRules gameRules;

#endregion

#region Runtime Methods
	public MenuRandomConnecting()
	{
		isConnectedToInternet = true;

		lookingForMatchLabel = new Rect[] {
											new Rect( 7.5f, 45f, 225f, 26.25f ),
											new Rect( 10f, 60f, 300f, 35f),
											new Rect( 12.5f, 75f, 375f, 43.75f ),
											new Rect( 18.75f, 112.5f, 562.5f, 65.625f ),
											new Rect( 24.0f, 144.0f, 720.0f, 84.0f ) };

		etaLabel = new Rect[] {
								new Rect( 7.5f, 71.25f, 225f, 26.25f ),
								new Rect( 10f, 95f, 300f, 35f),
								new Rect( 12.5f, 118.75f, 375f, 43.75f ),
								new Rect( 18.75f, 178.125f, 562.5f, 65.625f ),
								new Rect( 24.0f, 228.0f, 720.0f, 84 ) };

		maxTimeAsServer = 11f;
		maxPeriods = 3;
		currentPeriods = 1;
		periodInc = 0.5f;
		startEtaTime = 20.0f;
		etaTime = 20.0f;
	}

	public override void Awake()
	{
		base.Awake();
		gameRules = GameObject.Find( "GameRules" ).GetComponent( typeof( GameRules ) ) as GameRules;

		useValues = false;
		isConnecting = false;
		currentPeriods = 0;
	}

	public override void Update()
	{
		if ( animationFrame >= 1 )
		{
			periods = string.Empty;
			periodTime += Time.deltaTime;
			timeAsServer += Time.deltaTime;
			etaTime -= Time.deltaTime;
			
			// With the limit at 11, a host started at timeAsServer 0 is dropped on the first frame
			// past 11 s. It is unregistered from the master server, the protocol disconnects and a
			// new toss begins.
			if ( timeAsServer > maxTimeAsServer && attemptingServer )
			{
				timeAsServer = 0;
				attemptingServer = false;
				MasterServer.UnregisterHost();

				gameRules.GetCurrentProtocol().MessageDisconnect();

				StartCoroutine( RandomlyPickClientOrServer() );
			}
		
			// Every 0.5 s the count steps 1, 2, 3 and then wraps to 1. Each step adds "..", so the
			// label shows 2, 4 or 6 dots.
			if ( periodTime > periodInc )
			{
				periodTime = 0;
				currentPeriods++;

				if ( currentPeriods > maxPeriods )
					currentPeriods = 1;
			}

			for ( int i = 0; i < currentPeriods; i++ )
				periods += "..";

			// Convert.ToInt32 rounds to nearest with ties to even, so 12.6 shows 13 and 12.5 shows
			// 12. Once the time drops below zero, the waiting message replaces the countdown.
			if ( etaTime >= 0 )
				etaText = "Estimated Time: " + System.Convert.ToInt32( etaTime ).ToString();
			else
				etaText = "All players are in a game. This will take longer than the estimated time.";
		}
	}

	public override void OnGUI()
	{
		base.OnGUI();

		if ( !isConnectedToInternet )
			menuController.SetMenu( "Multiplayer" );

		menuController.BeginGroup();
	
			menuData.guiSkin.button.font = menuData.buttonFont[ menuController.GetResolutionIndex() ];
			menuData.guiSkin.label.font = menuData.titleFont[ menuController.GetResolutionIndex() ];
			GUI.Label( Animations.SineInFromLeft( genericTitle[ menuController.GetResolutionIndex() ], animationFrame ), "Random Match", menuData.guiSkin.label );

			menuData.guiSkin.label.font = menuData.labelFont[ menuController.GetResolutionIndex() ];
			GUI.Label( Animations.SineInFromLeft( lookingForMatchLabel[ menuController.GetResolutionIndex() ], animationFrame ), "Looking For Players" + periods, menuData.guiSkin.label );
			GUI.Label( Animations.SineInFromLeft( etaLabel[ menuController.GetResolutionIndex() ], animationFrame ), etaText, menuData.guiSkin.label );

			useValues = true;

			if ( GUI.Button( Animations.SineInFromLeft( genericBack[ menuController.GetResolutionIndex() ], animationFrame ), "Cancel", menuData.guiSkin.button ) )
			{
				MasterServer.UnregisterHost();
				gameRules.GetCurrentProtocol().MessageDisconnect();
				gameRules.SetIsServer( false );

				// Stops any pending toss, host-list wait or delayed connect, so nothing reconnects
				// after leaving this menu.
				StopAllCoroutines();

				useValues = false;
				menuController.SetMenu( "Online" );
				menuController.PlayClick();
			}

		menuController.EndGroup();

	}

	/// <summary>
	/// Hosts with one allowed connection on port 27015, using NAT when there is no public address.
	/// On success it registers under the product name with serverName as the game name, which is
	/// the field ConnectToServer matches on. It then sends OnNetworkLoadedLevel to every
	/// GameObject; DontRequireReceiver lets objects without a handler ignore it. If the server
	/// cannot start, it tries joining instead.
	/// </summary>
	public virtual void CreateServer( string serverName, string password )
	{
		gameRules.SetIsServer( true );
		Network.incomingPassword = password;
		timeAsServer = 0;

		if ( Network.InitializeServer( 1, 27015, !Network.HavePublicAddress() ) == NetworkConnectionError.NoError )
		{
			MasterServer.RegisterHost( GameController.GetProductName(), serverName, serverName );	
			gameRules.SetIsNetworkedGame( true );

			foreach ( GameObject go in FindObjectsOfType( typeof( GameObject ) ) as GameObject[] )
				go.SendMessage( "OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver );
		}
		else
			StartCoroutine( ConnectToServer( "Random", string.Empty ) );
	}

	/// <summary>
	/// Requests hosts for the product name, waits 5 s, then polls. Hosts whose gameName equals
	/// serverName and that list an IP are gathered, and one is chosen at random. After another
	/// second it is joined at its first IP and port. A null list or no match starts a new toss.
	/// </summary>
	public virtual IEnumerator ConnectToServer( string serverName, string password )
	{
		isConnecting = true;

		gameRules = GameObject.Find( "GameRules" ).GetComponent( typeof( GameRules ) ) as GameRules;
		gameRules.SetIsServer( false );

		MasterServer.RequestHostList( GameController.GetProductName() );

		HostData[] allHosts = null;
		int selectedHost = -1;

		float pollingTime = 5.0f;

		List< string > ips = new List< string >();
		List< int > ports = new List< int >();
		List< bool > useNat = new List< bool >();

		yield return new WaitForSeconds( pollingTime );

		allHosts = MasterServer.PollHostList();
		if ( allHosts != null )
		{
			foreach ( HostData element in allHosts )
			{
				if ( element.gameName == serverName )
				{
					if ( element.ip.Length > 0 )
					{
						ips.Add( element.ip[0] );
						ports.Add( element.port );
						useNat.Add( element.useNat );
					}
				}
			}

			if ( ips.Count > 0 )
			{
				selectedHost = UnityEngine.Random.Range( 0, ips.Count );
				yield return new WaitForSeconds( 1 );
				
				Network.Connect( ips[ selectedHost ], ports[ selectedHost ], string.Empty );
				gameRules.SetIsNetworkedGame( true );
			}
			else
				StartCoroutine( RandomlyPickClientOrServer() );

		}
		else
			StartCoroutine( RandomlyPickClientOrServer() );
	}

	/// <summary>
	/// Unity calls this when Network.Connect fails; the error is logged and a new toss begins.
	/// </summary>
	public virtual void OnFailedToConnect( NetworkConnectionError error )
	{
		Debug.Log( "Could not connect to server: " + error );
		StartCoroutine( RandomlyPickClientOrServer() );
	}

	public override void OnEnable()
	{
		base.OnEnable();

		GameRules tempGameRules = GameObject.Find( "GameRules" ).GetComponent( typeof( GameRules ) ) as GameRules;
		tempGameRules.SetProtocol( "Networked" );

		useValues = true;

		etaTime = startEtaTime;

		StartCoroutine( RandomlyPickClientOrServer() );
	}

	public virtual bool CoinToss()
	{
		// Range(0, 2) on ints excludes 2, giving 0 or 1 with equal chance. True means join and
		// false means host.
		int coinToss = UnityEngine.Random.Range( 0, 2 );
		if ( coinToss == 0 )
			return true;
		else
			return false;
	}

	public virtual IEnumerator RandomlyPickClientOrServer()
	{
		yield return new WaitForSeconds( 1 );

		if ( CoinToss() )
		{
			attemptingServer = false;
			StartCoroutine( ConnectToServer( "Random", string.Empty ) );
		}
		else
		{
			attemptingServer = true;
			CreateServer( "Random", string.Empty );
		}
	}

	public override Hashtable GetValues()
	{
		base.GetValues();

		Hashtable values = new Hashtable();

		// The int Range excludes 3, so the cup style is 0, 1 or 2.
		values.Add( "cupStyle", UnityEngine.Random.Range( 0, 3 ) );

		return values;
	}

	public override void Flush()
	{
		useValues = false;
	}

	public override bool UseValues()
	{
		return useValues;
	}

	/// <summary>
	/// Reached through ReceiveNetworkStates. Losing the network while this menu is enabled
	/// disconnects and returns to "Multiplayer", and the stored flag also drives the redirect in
	/// OnGUI.
	/// </summary>
	public override void SetNetworkState( bool isOn )
	{
		if ( !isOn )
		{
			if ( enabled )
			{
				gameRules.GetCurrentProtocol().MessageDisconnect();
				menuController.SetMenu( "Multiplayer" );
			}
		}

		isConnectedToInternet = isOn;
	}
#endregion
}
