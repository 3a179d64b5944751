/*
 * Implements the Protocol for play on one device by calling the matching GameRules method
 * directly, with no network traffic. Awake finds GameRules and GameController by their scene
 * object names, and both must exist before any message is sent. The connection and server methods
 * do nothing, IsConnected always reports true and GetCreateServerError returns an empty string, so
 * a caller checking them sees a connected, error-free protocol. Only two methods do more than
 * plain forwarding: MessageAddGameInfo filters by game state, and MessageSetOpponentIsServer
 * always passes false.
 */
using UnityEngine;

public class SingleDevice : Protocol {
	
	private string myName;
	private NetworkView nv;
	private GameRules gameRules;
	private GameController gameController; //for grabbing the current state.
	
	public override void Awake() 
	{
		myName = gameObject.name;
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		// The GameController is kept so that MessageAddGameInfo can read the current game state; a
		// missing "GameControl" object makes GetComponent throw here.
		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
	}
	
	public override string GetName()  //return the name of this component.
	{
		return myName;
	}
	
	public override void Start() 
	{
		nv = gameRules.networkView;
	}
	
	public override void MessageCreateOverTimeGame(string winnerName, string loserName) 
	{
		// The call is synchronous, so the GameRules changes are already made when this method
		// returns.
		gameRules.CreateOverTimeGame(winnerName, loserName);
	}
	
	public override void MessagePlayerReceive(bool isDone, bool isThrown, bool wasSwatted, 
														   bool didBounce, Vector3 position) 
	{
        gameRules.PlayerReceive(isDone, isThrown, wasSwatted, didBounce, position);
	}
	
	public override void MessageUpdateBallPosition(Vector3 position, Quaternion rotation, 
										  Vector3 velocity, Vector3 angularVelocity, float time) 
	{
        gameRules.UpdateBallPosition(position, rotation, velocity, angularVelocity, time);
	}
	
	public override void MessageHolding(Vector3 position) 
	{
		gameRules.Holding(position);
	}
	
	public override void MessageThrowBall(string playerName, Vector3 force, Vector3 position, 
																					float time) 
	{
		gameRules.ThrowBall(playerName, force, position, time);
	}
	
	public override void MessageSwatBall(Vector3 force) 
	{
		gameRules.SwatBall(force);
	}
	
	public override void MessageSinkCup(string throwerName, string opponentName,
							string cupName, bool wasFromThrow) 
	{
		gameRules.SinkCup(throwerName, opponentName, cupName, wasFromThrow);
	}
	
	public override void MessageSetUpMatch(int cupStyle, int numberOfPlayers, 
								int playerReracks1, int playerReracks2, int playerReracks3, int playerReracks4, 
								int playerAIDifficulty1, int playerAIDifficulty2, int playerAIDifficulty3, int playerAIDifficulty4,
								bool playerIsHuman1, bool playerIsHuman2, bool playerIsHuman3, bool playerIsHuman4) 
	{
		Debug.Log ("SENDINGSingle!");
		// The argument order matches MessageSetUpMatch: cup style, player count, then per-player
		// reracks, AI difficulty and human flags for players 1 to 4.
		gameRules.SetUpMatch(cupStyle, numberOfPlayers, playerReracks1, 
								playerReracks2, playerReracks3, playerReracks4, 
								playerAIDifficulty1, playerAIDifficulty2, playerAIDifficulty3, playerAIDifficulty4,
								playerIsHuman1, playerIsHuman2, playerIsHuman3, playerIsHuman4);
	}
	
	public override void MessageLostTheGame(string target) 
	{
		gameRules.LostTheGame(target);
	}
	
	public override void MessageWonTheGame(string target) 
	{
		gameRules.WonTheGame(target);
	}
	
	public override void MessageEndTurn(string target) 
	{
		gameRules.EndTurn(target);
	}
	
	public override void MessageStartTurn(string target) 
	{
		gameRules.StartTurn(target);
	}
	
	public override void MessageShootRebuttleShots(string target) 
	{
		gameRules.ShootRebuttleShots(target);
	}
	
	public override void MessageResetShotCount(string target) 
	{
		gameRules.ResetShotCount(target);
	}
	
	public override void MessageGotBounceTableShot(string target) 
	{
		gameRules.GotBounceTableShot(target);
	}
	
	public override void MessageIgnoreCupsWithTag(string target) 
	{
		gameRules.IgnoreCupsWithTag(target);
	}
	
	public override void MessageResetForTurn(Vector3 target) 
	{
		gameRules.ResetForTurn(target);
	}
	
	public override void MessageRerack(string target) 
	{
		gameRules.Rerack(target);
	}
	
	public override void MessageSetState(string state) 
	{
		gameRules.SetState(state);
	}
	
	public override void MessageSetWinnerAndLoser(string winnerName, string loserName) 
	{
		gameRules.SetWinnerAndLoser(winnerName, loserName);
	}
	
	public override void MessageAddGameInfo(string message, bool immediate) 
	{
		// Game info is added whenever the state is not "Playing". During "Playing" it is added
		// only when GameRules reports that the game is not networked. For example, a networked
		// game in "Playing" drops the message, while the same game in any other state shows it.
		if(gameController.GetGameState() == "Playing" && !gameRules.IsNetworked())
		{
			gameRules.AddGameInfo(message, immediate);	
		}
		else if(gameController.GetGameState() != "Playing")
		{
			gameRules.AddGameInfo(message, immediate);
		}
	}
	
	public override void MessageChangeTexture(string @object, string texture)
	{
		gameRules.ChangeTexture(@object, texture);
	}
	
	public override void MessageSetPlayerNameAndScore(string gameObjectName, string playerName, int score)
	{
		gameRules.SetPlayerNameAndScore(gameObjectName, playerName, score);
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
		// Passes the 32 statistics straight through in the same right-then-left order that the
		// networked version sends.
		gameRules.SetGameOver(rightPlayer1score,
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
							leftPlayer1excellentShots);	
	}
	
	public override void MessageSetOpponentIsServer(bool @is, float time) 
	{
		// The @is argument is ignored and false is always passed; time is forwarded unchanged.
		gameRules.SetOpponentIsServer(false, time);
	}
	
	public override bool UsesMoreThanOneDevice()
	{
		// False because every event is handled on this device.
		return false;
	}
	
	/// <summary>
	/// There is no connection to tear down, so the disconnect, forfeit and connection-flag methods
	/// below have empty bodies.
	/// </summary>
	public override void MessageDisconnected() 
	{
	}
	
	public override void MessageForfeit() 
	{
	}
	
	public override void MessageDisconnect() 
	{
	}
	
	public override void SetIsConnected(bool @is) 
	{
	}
	
	public override bool IsConnected() 
	{
		// Always true, whatever SetIsConnected was given, since that method stores nothing.
		return true;	
	}
	
	public override string GetFriendlyName() 
	{
		return "Direct Calls To GameRules";	
	}
	
	/// <summary>
	/// No server is created here, and the name and password are ignored.
	/// </summary>
	public override void CreateServer(string name, string password) 
	{
	}
	
	public override void JoinLobby() 
	{	
	}
	
	public override string GetCreateServerError() 
	{
		// Always empty because there is no server creation step that could fail.
		return string.Empty;	
	}
	
	public override void	Main() 
	{
	}
	
}
