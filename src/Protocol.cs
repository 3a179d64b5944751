/*
 * Defines the abstract interface a transport must implement to carry gameplay and lobby messages
 * between players. Subclasses supply a name and one Message method for each game event, such as
 * throws, swats, sunk cups, turn changes, match setup and game over. They also supply the
 * connection steps: creating a server, reading its error, checking the connection and joining a
 * lobby. As a MonoBehaviour it offers overridable, empty Awake, Start and Main hooks, and reports
 * a single device by default.
 */
using UnityEngine;

public abstract class Protocol : MonoBehaviour {
	public abstract string GetName();

	public abstract void MessageCreateOverTimeGame(string winnerName, string loserName);
	public abstract void MessagePlayerReceive(bool isDone, bool isThrown, bool wasSwatted, bool didBounce, Vector3 position);
	public abstract void MessageUpdateBallPosition(Vector3 position, Quaternion rotation, Vector3 velocity, Vector3 angularVelocity, float time);
	public abstract void MessageHolding(Vector3 position);
	public abstract void MessageThrowBall(string playerName, Vector3 force, Vector3 position, float time);
	public abstract void MessageSwatBall(Vector3 force);
	public abstract void MessageSinkCup(string throwerName, string opponentName, string cupName, bool wasFromThrow);
	/// <summary>
	/// Match setup carries four fixed player slots, each with a rerack count, an AI difficulty and
	/// a human flag, alongside the cup style and the number of players.
	/// </summary>
	public abstract void MessageSetUpMatch(	int cupStyle, int numberOfPlayers,
		int playerReracks1, int playerReracks2, int playerReracks3, int playerReracks4, 
		int playerAIDifficulty1, int playerAIDifficulty2, int playerAIDifficulty3, int playerAIDifficulty4, 
		bool playerIsHuman1, bool playerIsHuman2, bool playerIsHuman3, bool playerIsHuman4);
	public abstract void MessageLostTheGame(string target);
	public abstract void MessageWonTheGame(string target);
	public abstract void MessageEndTurn(string target);
	public abstract void MessageStartTurn(string target);
	public abstract void MessageShootRebuttleShots(string target);
	public abstract void MessageResetShotCount(string target);
	public abstract void MessageGotBounceTableShot(string target);
	public abstract void MessageIgnoreCupsWithTag(string target);
	public abstract void MessageResetForTurn(Vector3 target);
	public abstract void MessageRerack(string target);
	public abstract void MessageSetState(string state);
	public abstract void MessageSetWinnerAndLoser(string winnerName, string loserName);
	public abstract void MessageAddGameInfo(string message, bool immediate);
	public abstract void MessageSetPlayerNameAndScore(string gameObjectName, string playerName, int score);
	/// <summary>
	/// Game over sends the same sixteen statistics first for the right player and then for the left
	/// player, in matching order.
	/// </summary>
	public abstract void MessageSetGameOver(int rightPlayer1score, int rightPlayer1gamesPlayed, int rightPlayer1gamesWon, int rightPlayer1overTimesPlayed, int rightPlayer1overTimesWon, int rightPlayer1lastComputerVS, bool rightPlayer1lastComputerWin, int rightPlayer1shots, int rightPlayer1lobShots, int rightPlayer1lobSuccessShots, int rightPlayer1throwShots, int rightPlayer1throwSuccessShots, int rightPlayer1bounceShots, int rightPlayer1bounceSuccessShots, int rightPlayer1greatShots, int rightPlayer1excellentShots, 
		int leftPlayer1score, int leftPlayer1gamesPlayed, int leftPlayer1gamesWon, int leftPlayer1overTimesPlayed, int leftPlayer1overTimesWon, int leftPlayer1lastComputerVS, bool leftPlayer1lastComputerWin, int leftPlayer1shots, int leftPlayer1lobShots, int leftPlayer1lobSuccessShots, int leftPlayer1throwShots, int leftPlayer1throwSuccessShots, int leftPlayer1bounceShots, int leftPlayer1bounceSuccessShots, int leftPlayer1greatShots, int leftPlayer1excellentShots);
	public abstract void MessageForfeit();
	public abstract void MessageDisconnect();
	public abstract void MessageDisconnected();
	/// <summary>
	/// The @ prefix lets the C# keywords is and object serve as parameter names here and in the
	/// next declarations.
	/// </summary>
	public abstract void MessageSetOpponentIsServer(bool @is, float time);
	public abstract void MessageChangeTexture(string @object, string texture);

	public abstract string GetFriendlyName();
	public abstract void SetIsConnected(bool @is);
	public abstract void CreateServer(string name, string password);
	public abstract string GetCreateServerError();
	public abstract bool IsConnected();
	public abstract void JoinLobby();

	/// <summary>
	/// Empty virtual hooks let subclasses override Unity's Awake and Start; an override needs no
	/// base call because these do nothing.
	/// </summary>
	public virtual void Awake() {}
	public virtual void Start() {}
	/// <summary>
	/// Returns false unless a subclass overrides it.
	/// </summary>
	public virtual bool UsesMoreThanOneDevice() { return false; }
	public virtual void Main() {}
}
