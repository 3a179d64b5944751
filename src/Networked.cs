/*
 * Implements the multi-device Protocol by turning each game event into a legacy Unity networking
 * RPC, sent through the NetworkView owned by the scene's GameRules object so that the handler of
 * the same name runs on the peers. Awake finds GameRules by its scene name and Start caches its
 * networkView, so the Message methods depend on Start having run first. Nearly every message uses
 * RPCMode.All, which also runs the handler on the sending device; only the opponent-is-server
 * message skips the sender. CreateServer starts a one-connection server and keeps a status or
 * error text for GetCreateServerError, and disconnects wait a second so the last RPCs can go out.
 */
using UnityEngine;
using System.Collections;

public class Networked : Protocol 
{
	private string myName;
	private bool isConnected;
	private NetworkView nv;
	private string errorMessage;
	private GameRules gameRules;
	private bool isServer;
	
	/// <summary>
	/// Resolves GameRules once by its scene object name "GameRules"; if no such object exists, Find
	/// returns null and the GetComponent call throws here.
	/// </summary>
	public override void Awake() 
	{
		myName = gameObject.name;
		isConnected = false;
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
	}
	
	public override string GetName()  //return the name of this component.
	{
		return myName;
	}
	
	public override void Start() 
	{
		// nv is assigned only here, so a Message call made before Start finds it null. Legacy RPCs
		// run the named method on the scripts attached to this NetworkView's GameObject, so every
		// RPC name below must match a method on the GameRules object.
		nv = gameRules.networkView;
	}
	
	public override void MessageCreateOverTimeGame(string winnerName, string loserName) 
	{
		// RPCMode.All runs CreateOverTimeGame on every peer including this one, so the sender gets
		// the same call as the remote side without a separate local call.
		nv.RPC("CreateOverTimeGame", RPCMode.All, winnerName, loserName);
	}
	
	public override void MessagePlayerReceive(bool isDone, bool isThrown, bool wasSwatted, 
														   bool didBounce, Vector3 position) 
	{
        nv.RPC("PlayerReceive", RPCMode.All, isDone, isThrown, wasSwatted, didBounce, position);
	}
	
	public override void MessageUpdateBallPosition(Vector3 position, Quaternion rotation, 
										  Vector3 velocity, Vector3 angularVelocity, float time) 
	{
        // Legacy RPC arguments bind by position, so this order must match the parameter order of
        // the UpdateBallPosition handler.
        nv.RPC("UpdateBallPosition", RPCMode.All, position, rotation, velocity, angularVelocity, time);
	}
	
	public override void MessageHolding(Vector3 position) 
	{
		nv.RPC("Holding", RPCMode.All, position);
	}
	
	public override void MessageThrowBall(string playerName, Vector3 force, Vector3 position, 
																					float time) 
	{
		nv.RPC("ThrowBall", RPCMode.All, playerName, force, position, time);
	}
	
	public override void MessageSwatBall(Vector3 force) 
	{
		nv.RPC("SwatBall", RPCMode.All, force);
	}
	
	public override void MessageSinkCup(string throwerName, string opponentName,
							string cupName, bool wasFromThrow) 
	{
		nv.RPC("SinkCup", RPCMode.All, throwerName, opponentName, cupName, wasFromThrow);
	}
	
	public override void MessageSetUpMatch(int cupStyle, int numberOfPlayers, 
								int playerReracks1, int playerReracks2, int playerReracks3, int playerReracks4,
								int playerAIDifficulty1, int playerAIDifficulty2, int playerAIDifficulty3, int playerAIDifficulty4,
								bool playerIsHuman1, bool playerIsHuman2, bool playerIsHuman3, bool playerIsHuman4) 
	{
		Debug.Log ("SENDINGNetworked!");
		// Fourteen values go in the handler's positional order: cup style, player count, then
		// reracks, AI difficulty and human flags, each for players 1 to 4.
		nv.RPC("SetUpMatch", RPCMode.All, cupStyle, numberOfPlayers, 
								playerReracks1, playerReracks2, playerReracks3, playerReracks4, 
								playerAIDifficulty1, playerAIDifficulty2, playerAIDifficulty3, playerAIDifficulty4,
								playerIsHuman1, playerIsHuman2, playerIsHuman3, playerIsHuman4);
	}
	
	public override void MessageLostTheGame(string target) 
	{
		nv.RPC("LostTheGame", RPCMode.All, target);
	}
	
	public override void MessageWonTheGame(string target) 
	{
		nv.RPC("WonTheGame", RPCMode.All, target);
	}
	
	public override void MessageEndTurn(string target) 
	{
		nv.RPC("EndTurn", RPCMode.All, target);
	}
	
	public override void MessageStartTurn(string target) 
	{
		nv.RPC("StartTurn", RPCMode.All, target);
	}
	
	public override void MessageShootRebuttleShots(string target) 
	{
		nv.RPC("ShootRebuttleShots", RPCMode.All, target);
	}
	
	public override void MessageResetShotCount(string target) 
	{
		nv.RPC("ResetShotCount", RPCMode.All, target);
	}
	
	public override void MessageGotBounceTableShot(string target) 
	{
		nv.RPC("GotBounceTableShot", RPCMode.All, target);
	}
	
	public override void MessageIgnoreCupsWithTag(string target) 
	{
		nv.RPC("IgnoreCupsWithTag", RPCMode.All, target);
	}
	
	public override void MessageResetForTurn(Vector3 target) 
	{
		nv.RPC("ResetForTurn", RPCMode.All, target);
	}
	
	public override void MessageRerack(string target) 
	{
		nv.RPC("Rerack", RPCMode.All, target);
	}
	
	public override void MessageSetState(string state) 
	{
		nv.RPC("SetState", RPCMode.All, state);
	}
	
	public override void MessageSetWinnerAndLoser(string winnerName, string loserName) 
	{
		nv.RPC("SetWinnerAndLoser", RPCMode.All, winnerName, loserName);
	}
	
	public override void MessageAddGameInfo(string message, bool immediate) 
	{
		nv.RPC("AddGameInfo", RPCMode.All, message, immediate);
	}
	
	public override void MessageChangeTexture(string @object, string texture)
	{
		nv.RPC("ChangeTexture", RPCMode.All, @object, texture);
	}
	
	public override void MessageSetPlayerNameAndScore(string gameObjectName, string playerName, int score)
	{
		nv.RPC("SetPlayerNameAndScore", RPCMode.All, gameObjectName, playerName, score);
	}
	
	public override void MessageSetGameOver(
				int rightPlayer1score, 
				int rightPlayer1gamesPlayed, 
				int rightPlayer1gamesWon, 
				int rightPlayer1overTimesPlayed, 
				int rightPlayer1overTimesWon,
				int rightPlayer1lastComputerVS,
				bool rightPlayer1lastComputerWin,
				
				int rightPlayer1shots,
				int rightPlayer1lobShots,
				int rightPlayer1lobSuccessShots,
				int rightPlayer1throwShots,
				int rightPlayer1throwSuccessShots,
				int rightPlayer1bounceShots,
				int rightPlayer1bounceSuccessShots,
				int rightPlayer1greatShots,
				int rightPlayer1excellentShots,
				
				int leftPlayer1score, 
				int leftPlayer1gamesPlayed, 
				int leftPlayer1gamesWon, 
				int leftPlayer1overTimesPlayed, 
				int leftPlayer1overTimesWon, 
				int leftPlayer1lastComputerVS,
				bool leftPlayer1lastComputerWin,
				
				int leftPlayer1shots,
				int leftPlayer1lobShots,
				int leftPlayer1lobSuccessShots,
				int leftPlayer1throwShots,
				int leftPlayer1throwSuccessShots,
				int leftPlayer1bounceShots,
				int leftPlayer1bounceSuccessShots,
				int leftPlayer1greatShots,
				int leftPlayer1excellentShots
	)
	{
		// Sends 32 values in a fixed order: 16 for the right player, then 16 for the left. Each
		// block holds the score, the game and overtime counts, the last-computer pair, then nine
		// shot counters, and the SetGameOver handler must take them in exactly this order.
		nv.RPC("SetGameOver", RPCMode.All, 
				rightPlayer1score, 
				rightPlayer1gamesPlayed,
				rightPlayer1gamesWon,
				rightPlayer1overTimesPlayed,
				rightPlayer1overTimesWon,
				rightPlayer1lastComputerVS,
				rightPlayer1lastComputerWin,
				
				rightPlayer1shots,
				rightPlayer1lobShots,
				rightPlayer1lobSuccessShots,
				rightPlayer1throwShots,
				rightPlayer1throwSuccessShots,
				rightPlayer1bounceShots,
				rightPlayer1bounceSuccessShots,
				rightPlayer1greatShots,
				rightPlayer1excellentShots,
				
				leftPlayer1score, 
				leftPlayer1gamesPlayed,
				leftPlayer1gamesWon,
				leftPlayer1overTimesPlayed,
				leftPlayer1overTimesWon,
				leftPlayer1lastComputerVS,
				leftPlayer1lastComputerWin,
				
				leftPlayer1shots,
				leftPlayer1lobShots,
				leftPlayer1lobSuccessShots,
				leftPlayer1throwShots,
				leftPlayer1throwSuccessShots,
				leftPlayer1bounceShots,
				leftPlayer1bounceSuccessShots,
				leftPlayer1greatShots,
				leftPlayer1excellentShots		
		);
	}
	
	public override void MessageSetOpponentIsServer(bool @is, float time) 
	{
		// Unlike every other message this uses RPCMode.Others, so the sending device does not run
		// SetOpponentIsServer itself.
		nv.RPC("SetOpponentIsServer", RPCMode.Others, @is, time);
	}
	
	public override bool UsesMoreThanOneDevice()
	{
		// True because events are relayed to another device over the network.
		return true;
	}
	
	public override void MessageForfeit() //for players who leave the game early
	{
		// Forfeiting sends no message of its own; it only starts the same delayed disconnect.
		MessageDisconnect();
	}
	
	public override void MessageDisconnect() 
	{
		// Runs as a coroutine so the delay in DelayedDisconnect does not block the frame that sent the
		// last message.
		StartCoroutine(DelayedDisconnect());
	}
	
	public virtual IEnumerator DelayedDisconnect() {
		yield return new WaitForSeconds(1); //give the other machine time to process the above message.
		// The connection may have dropped during the wait, so the disconnect runs only if the peer
		// is still a server, a client or connecting.
		if(Network.peerType != NetworkPeerType.Disconnected) 
		{
			Debug.Log ("Disconnecting!!!");
			// A server removes its master-server listing before it disconnects, so the listing
			// does not outlive the game.
			if(Network.isServer) MasterServer.UnregisterHost();
			Network.Disconnect(); //have this device disconnect.
		}
	}
	
	/// <summary>
	/// Handles a dropped connection. If the peer is not yet marked disconnected, a server
	/// unregisters from the master server, and the GameController found by the scene name
	/// "GameControl" is set to the "Disconnected" state. A peer that is already disconnected does
	/// nothing.
	/// </summary>
	public override void MessageDisconnected() 
	{
		if(Network.peerType != NetworkPeerType.Disconnected) 
		{
			Debug.Log ("Disconnected");
			if(Network.isServer) 
			{
				Debug.Log("Local server connection disconnected");
				MasterServer.UnregisterHost();
			}
			GameController gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
			gameController.SetGameState("Disconnected");
		}
	}
	
	public override void SetIsConnected(bool @is) 
	{
		isConnected = @is;	
	}
	
	public override bool IsConnected() 
	{
		// Reports only the flag set through SetIsConnected; it does not query Network state.
		return isConnected;
	}
	
	public override void CreateServer(string serverName, string password) 
	{
		NetworkConnectionError networkError;
		Network.incomingPassword = password; 
		// Accepts one incoming connection on port 27015 and turns on NAT punch-through only when
		// this machine has no public address. The password is set first so that it applies to the
		// server being created.
		networkError = Network.InitializeServer(1, 27015, !Network.HavePublicAddress());
		if(networkError == NetworkConnectionError.NoError) 
		{
			// The product name serves as the master-server game type and serverName as both the
			// game name and the comment, so clients have to search under the same product name.
			MasterServer.RegisterHost(GameController.GetProductName(), serverName, serverName); // register host with the master server.
			Debug.Log ("Created Server:" + GameController.GetProductName() + " " + serverName + " " + serverName + "::" + 27015 + "," + !Network.HavePublicAddress());
			// Every GameObject in the scene gets OnNetworkLoadedLevel; DontRequireReceiver keeps
			// objects without that method from raising errors.
			foreach (GameObject go in FindObjectsOfType(typeof(GameObject))) go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
			// On success errorMessage holds a status line rather than an error, and
			// GetCreateServerError returns it either way.
			errorMessage = "Waiting For Players.";
		} 
		else if (networkError == NetworkConnectionError.RSAPublicKeyMismatch)
		{
			// Each listed failure code maps to a display text. A code not listed here leaves
			// errorMessage at its previous value, which is null if CreateServer has never set it.
			errorMessage = "RSA Mismatch!";
		}
		else if(networkError == NetworkConnectionError.InvalidPassword)
		{
			errorMessage = "Invalid Password!";
		}
		else if(networkError == NetworkConnectionError.ConnectionFailed)
		{
			errorMessage = "Connection Failed!";
		}
		else if(networkError == NetworkConnectionError.TooManyConnectedPlayers)
		{
			errorMessage = "Server Is Full!";
		}
		else if(networkError == NetworkConnectionError.ConnectionBanned)
		{
			errorMessage = "Connection Banned!";
		}
		else if(networkError == NetworkConnectionError.AlreadyConnectedToAnotherServer)
		{
			errorMessage = "Already Connected To Another Server!";
		}
		else if(networkError == NetworkConnectionError.CreateSocketOrThreadFailure)
		{
			errorMessage = "Socket / Thread Creation Failure";
		}
		else if(networkError == NetworkConnectionError.IncorrectParameters)
		{
			errorMessage = "Incorrect Parameters";
		}
		else if(networkError == NetworkConnectionError.EmptyConnectTarget)
		{
			errorMessage = "No Host Given";
		}
		else if(networkError == NetworkConnectionError.InternalDirectConnectFailed)
		{
			errorMessage = "Client could not connect internally to same network NAT enabled server.";
		}
		else if(networkError == NetworkConnectionError.NATTargetNotConnected)
		{
			errorMessage = "The NAT target we are trying to connect to is not connected to the facilitator server.";
		}
		else if(networkError == NetworkConnectionError.NATTargetConnectionLost)
		{
			errorMessage = "Connection lost while attempting to connect to NAT target.";
		}
	}
	
	public override void	JoinLobby() 
	{
		
	}
	
	public override string GetFriendlyName() 
	{
		return "IP4";	
	}
	
	public override string GetCreateServerError() 
	{
		// Null until CreateServer has set a message.
		return errorMessage;
	}
	
	public override void	Main() 
	{
			
	}
	
}
