/*
 * Runs a two-player cup-toss match: it creates the players, referees each turn, and records the
 * results. Every rule decision is sent through the current Protocol's Message* calls. The matching
 * [RPC] methods here then apply each decision to the players, ball and camera, whether the game is
 * local or networked. Only the peer that holds the server role runs Update: it broadcasts the ball
 * state, tallies shot statistics and schedules NextTurn2. Once-per-event flags keep its checks
 * from repeating across frames. At game over, SetGameOver scores both players, saves their
 * records, and returns to the lobby.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using Hashtable = System.Collections.Hashtable;

[System.Serializable]
public class GameRules : MonoBehaviour, UsesInput, ReceiveGameStates, Resets 
{
	/// <summary>
	/// Public string set in the Inspector; this class never reads it.
	/// </summary>
	public string gameType = "BeerPongClassicXX.XX.XX";
	public CameraController gameCamera;
	
	public GameObject humanPrefab;
	public GameObject aiPrefab;
	public GameObject[] protocols;
	public int tempCounter;
	
	/// <summary>
	/// Pixel block in the table's main texture that SelectTable overwrites: it starts at x 512, y
	/// 512 and is 188 wide and 512 tall.
	/// </summary>
	private Rect tableRect= new Rect(512,512,188,512);
	
	/// <summary>
	/// Name of the last table texture passed to SelectTable; CreateNewGame sends it again so every
	/// peer shows the same table.
	/// </summary>
	private string myTable;
	private bool isProcessing= false;
	/// <summary>
	/// Realtime stamp taken whenever the server role is set. SetOpponentIsServer compares it with
	/// the other peer's stamp to decide which peer keeps the server role.
	/// </summary>
	private float timeOfServerCreation;
	private bool isServer;
	/// <summary>
	/// Every Message* call goes through this object. SetProtocol chooses it from the protocols
	/// array, and it falls back to element 0.
	/// </summary>
	private Protocol currentProtocol;
	/// <summary>
	/// Queue of game-info and chat lines, filled by AddGameInfo and drained by GetNextMessage.
	/// </summary>
	private Array messages;
	/// <summary>
	/// Last state given to SetGameState; the disconnect handlers only act when it is "Playing" or
	/// "GameOver".
	/// </summary>
	private string gameState;
	private bool isNetworkedGame;

	private bool canOverTime;
	private bool useTracer;
	private bool usePowerBar;
	private bool useOscillation;
	
	private int bonusShots;
	private int shootStyle;

	private int numberOfPlayers;
	
	private bool wantsToPlayAgain;
	private bool isStarted;
	private bool didNextTurn;
	/// <summary>
	/// Set once the game-over or overtime message has gone out, so Update sends it only once;
	/// CreateOverTimeGame and CreateNewGame clear it.
	/// </summary>
	private bool wasReset;
	
	private GameObject leftPlayer1Obj;
	private GameObject rightPlayer1Obj;
	
	private string leftPlayer1DefaultName = string.Empty;
	private string rightPlayer1DefaultName = string.Empty;
	private int leftPlayer1Score;
	private int rightPlayer1Score;

	private GameObject ballObj;
	private Player leftPlayer1;
	private Player rightPlayer1;
	private Player winner;
	private Player loser;
	private BallController ball;

	private Player originalWinner1;
	private Player originalLoser1;
	private bool wentIntoOverTime;

	/// <summary>
	/// True after the rebuttal (or immediate loss without overtime) has been started for the
	/// current win, so Update starts it only once.
	/// </summary>
	private bool setRebuttle;
	/// <summary>
	/// Cups a player must sink to win. CreateNewGame sets it to startCups, and CreateOverTimeGame
	/// replaces it with overTimeGameCups.
	/// </summary>
	private int startingCups;	
	private int overTimeGameCups;
	/// <summary>
	/// Set by CreateNewGame and SetUseTracer; this class never reads it.
	/// </summary>
	private bool tracerWasUsedThisGame;
	
	private AIPlayer aiPlayer;
	private DataController dataController;
	private GameController gameController;
	/// <summary>
	/// Scratch holder that HandleSend fills with the ball's flags and position before sending them,
	/// then clears.
	/// </summary>
	private SimpleBall simpleBall;
	
	private bool lastIsConnected = false; 
	private bool lastMessageIsChat = false;
	/// <summary>
	/// Read by Forfeit: when true, Forfeit goes to the lobby and clears the flag; when false, it
	/// sets the "Forfeited" state.
	/// </summary>
	private bool didIForfeit = false;

	public virtual void Awake() 
	{
		// Starts with protocols[0] and the server role; a network connection later switches to the
		// "Networked" protocol, and role negotiation may drop the server role.
		SetProtocol(0);
		SetIsServer(true);
		lastMessageIsChat = false;
		// GameControl must hold both GameController and DataController, and a "Ball" object with a
		// BallController must exist; later methods use these references without null checks.
		this.gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
		
		tracerWasUsedThisGame = false;
		
		canOverTime = true;
		shootStyle = 1;
		
		this.dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as DataController;
		ballObj = GameObject.Find("Ball"); 
		this.ball = ballObj.GetComponent(typeof(BallController)) as BallController;

		this.simpleBall = new SimpleBall();
		didIForfeit = false;
		isNetworkedGame = false;
	}
	
	public virtual void Update() 
	{
		// Only the peer holding the server role referees and broadcasts; other peers just apply
		// the RPCs it sends.
		if (!isServer)
		{
			return;
		}
		
		HandleSend();

		// Waits until both player objects exist, so nothing runs before CreateNewGame or the
		// network setup has created them.
		if (numberOfPlayers == 2 && rightPlayer1Obj != null  && leftPlayer1Obj != null )
		{
			string throwerName=null;

			Player thrower=null;
			Player opposingPlayer=null;

			if (rightPlayer1.IsTurn())
			{
				throwerName = rightPlayer1.GetName();
				thrower = rightPlayer1;
				opposingPlayer = leftPlayer1;
			}
		
			// Both IsTurn checks run, so if both report a turn, the left player is taken as the
			// thrower.
			if (leftPlayer1.IsTurn())
			{
				throwerName = leftPlayer1.GetName();
				thrower = leftPlayer1;
				opposingPlayer = rightPlayer1;
			}

			// A player who reaches startingCups is announced as the winner once, because IsWinner
			// becomes true when the WonTheGame RPC arrives. The outcome checks below then see the
			// new winner state.
			if (leftPlayer1.GetCupsSank() >= startingCups && !leftPlayer1.IsWinner())
			{
				currentProtocol.MessageWonTheGame(leftPlayer1.gameObject.name);
			}
			else if (rightPlayer1.GetCupsSank() >= startingCups && !rightPlayer1.IsWinner())
			{
				currentProtocol.MessageWonTheGame(rightPlayer1.gameObject.name);
			}
			
			// Both players are winners only when the rebuttal shooter also cleared every cup. That
			// forces overtime between the original winner and loser, and wasReset stops it from
			// being sent again.
			if (leftPlayer1.IsWinner() && rightPlayer1.IsWinner() && !wasReset)
			{
				wasReset = true;
				currentProtocol.MessageCreateOverTimeGame(originalWinner1.gameObject.name, originalLoser1.gameObject.name);	
			}
			else if (leftPlayer1.IsWinner() && rightPlayer1.IsLoser() && !wasReset)
			{	
				// Winner and loser are sent before the game-over message because SetGameOver reads
				// those fields when it scores the players.
				currentProtocol.MessageSetWinnerAndLoser(leftPlayer1.gameObject.name, rightPlayer1.gameObject.name);

				leftPlayer1.record.gamesPlayed += 1;
				rightPlayer1.record.gamesPlayed += 1;

				leftPlayer1.record.gamesWon += 1;
				// An overtime win counts only when an overtime game actually ran; wentIntoOverTime
				// is set in CreateOverTimeGame.
				if (wentIntoOverTime == true && originalWinner1 != null && originalLoser1 != null)
				{
					leftPlayer1.record.overTimesWon +=  1;
				}
				
				// In a human-versus-AI game the human's record stores the AI's difficulty and
				// whether the human won. For example, if the left human beats a level 4 AI,
				// lastComputerVS becomes 4 and lastComputerWin becomes true.
				if (leftPlayer1.IsHuman() && !rightPlayer1.IsHuman())
				{
					aiPlayer = rightPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
					leftPlayer1.record.lastComputerVS =  aiPlayer.GetAIDifficulty();
					leftPlayer1.record.lastComputerWin =  true;
				}
				else if (!leftPlayer1.IsHuman() && rightPlayer1.IsHuman())
				{
					aiPlayer = leftPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
					rightPlayer1.record.lastComputerVS =  aiPlayer.GetAIDifficulty();
					rightPlayer1.record.lastComputerWin =  false;
				}

				
				wasReset = true;
				// The argument order is the right player's sixteen record values followed by the
				// left player's sixteen; SetGameOver's parameter list must stay in the same order.
				currentProtocol.MessageSetGameOver(	
					rightPlayer1.record.score,
					rightPlayer1.record.gamesPlayed,
					rightPlayer1.record.gamesWon,
					rightPlayer1.record.overTimesPlayed,
					rightPlayer1.record.overTimesWon,
					rightPlayer1.record.lastComputerVS,
					rightPlayer1.record.lastComputerWin,
					rightPlayer1.record.shots,
					rightPlayer1.record.lobShots,
					rightPlayer1.record.lobSuccessShots,
					rightPlayer1.record.throwShots,
					rightPlayer1.record.throwSuccessShots,
					rightPlayer1.record.bounceShots,
					rightPlayer1.record.bounceSuccessShots,
					rightPlayer1.record.greatShots,
					rightPlayer1.record.excellentShots,
					leftPlayer1.record.score,
					leftPlayer1.record.gamesPlayed,
					leftPlayer1.record.gamesWon,
					leftPlayer1.record.overTimesPlayed,
					leftPlayer1.record.overTimesWon,
					leftPlayer1.record.lastComputerVS,
					leftPlayer1.record.lastComputerWin,
					leftPlayer1.record.shots,
					leftPlayer1.record.lobShots,
					leftPlayer1.record.lobSuccessShots,
					leftPlayer1.record.throwShots,
					leftPlayer1.record.throwSuccessShots,
					leftPlayer1.record.bounceShots,
					leftPlayer1.record.bounceSuccessShots,
					leftPlayer1.record.greatShots,
					leftPlayer1.record.excellentShots);

			}
			else if (rightPlayer1.IsWinner() && leftPlayer1.IsLoser() && !wasReset)
			{
				currentProtocol.MessageSetWinnerAndLoser(rightPlayer1.gameObject.name, leftPlayer1.gameObject.name);

				leftPlayer1.record.gamesPlayed += 1;
				rightPlayer1.record.gamesPlayed += 1;

				rightPlayer1.record.gamesWon += 1;
				if (wentIntoOverTime == true && originalWinner1 != null && originalLoser1 != null)
				{
					rightPlayer1.record.overTimesWon +=  1;
				}
				
				if (rightPlayer1.IsHuman() && !leftPlayer1.IsHuman())
				{
					aiPlayer = leftPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
					rightPlayer1.record.lastComputerVS =  aiPlayer.GetAIDifficulty();
					rightPlayer1.record.lastComputerWin =  true;
				}
				else if (!rightPlayer1.IsHuman() && leftPlayer1.IsHuman())
				{
					aiPlayer = rightPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
					leftPlayer1.record.lastComputerVS =  aiPlayer.GetAIDifficulty();
					leftPlayer1.record.lastComputerWin =  false;
				}

				
				wasReset = true;
				// Same payload as the left-win branch: right player's record first, left player's
				// second.
				currentProtocol.MessageSetGameOver(	
					rightPlayer1.record.score,
					rightPlayer1.record.gamesPlayed,
					rightPlayer1.record.gamesWon,
					rightPlayer1.record.overTimesPlayed,
					rightPlayer1.record.overTimesWon,
					rightPlayer1.record.lastComputerVS,
					rightPlayer1.record.lastComputerWin,
					rightPlayer1.record.shots,
					rightPlayer1.record.lobShots,
					rightPlayer1.record.lobSuccessShots,
					rightPlayer1.record.throwShots,
					rightPlayer1.record.throwSuccessShots,
					rightPlayer1.record.bounceShots,
					rightPlayer1.record.bounceSuccessShots,
					rightPlayer1.record.greatShots,
					rightPlayer1.record.excellentShots,
					leftPlayer1.record.score,
					leftPlayer1.record.gamesPlayed,
					leftPlayer1.record.gamesWon,
					leftPlayer1.record.overTimesPlayed,
					leftPlayer1.record.overTimesWon,
					leftPlayer1.record.lastComputerVS,
					leftPlayer1.record.lastComputerWin,
					leftPlayer1.record.shots,
					leftPlayer1.record.lobShots,
					leftPlayer1.record.lobSuccessShots,
					leftPlayer1.record.throwShots,
					leftPlayer1.record.throwSuccessShots,
					leftPlayer1.record.bounceShots,
					leftPlayer1.record.bounceSuccessShots,
					leftPlayer1.record.greatShots,
					leftPlayer1.record.excellentShots);


			}
			else if (leftPlayer1.IsWinner() && !rightPlayer1.HasHadRebuttle() && !setRebuttle)
			{
				originalWinner1 = leftPlayer1;
				originalLoser1 = rightPlayer1;
				
				if (canOverTime)
				{
					// With overtime allowed, NextTurn2 hands the turn to the opponent as a
					// rebuttal after its usual delay.
					StartCoroutine(NextTurn2(leftPlayer1.gameObject.name, rightPlayer1.gameObject.name, true));
				}
				didNextTurn = true;
				setRebuttle = true;
				// With overtime off, the opponent is marked as having shot the rebuttal and is
				// declared the loser at once. The next frame then finds winner and loser and ends
				// the game.
				if (!canOverTime)
				{
					currentProtocol.MessageShootRebuttleShots(rightPlayer1.gameObject.name);
					currentProtocol.MessageLostTheGame(rightPlayer1.gameObject.name);
					currentProtocol.MessageEndTurn(rightPlayer1.gameObject.name);
				}
			}
			else if (rightPlayer1.IsWinner() && !leftPlayer1.HasHadRebuttle() && !setRebuttle)
			{
				originalWinner1 = rightPlayer1;
				originalLoser1 = leftPlayer1;
				
				if (canOverTime)
				{
					StartCoroutine(NextTurn2(rightPlayer1.gameObject.name, leftPlayer1.gameObject.name, true));
				}
				didNextTurn = true;
				setRebuttle = true;
				if (!canOverTime)
				{
					currentProtocol.MessageShootRebuttleShots(leftPlayer1.gameObject.name);
					currentProtocol.MessageLostTheGame(leftPlayer1.gameObject.name);
					currentProtocol.MessageEndTurn(leftPlayer1.gameObject.name);
				}
			}
			else if (ball.IsDone() && !didNextTurn)
			{
				if (throwerName != null)
				{
					// Shots are sorted by type. An unbounced lob counts as a lob and an unbounced
					// throw as a throw, and any bounce counts as a bounce shot. A sink that never
					// touched a cup adds a great shot for a lob or throw, or an excellent shot for
					// a bounce.
					if (!ball.DidBounce() && ball.IsLob())
					{	
						thrower.record.shots += 1;
						thrower.record.lobShots += 1;
						if (ball.IsSank())
						{
							thrower.record.lobSuccessShots += 1;
							if (!ball.TouchedCup())
							{
								thrower.record.greatShots += 1;
							}
						}
					}
					else if (!ball.DidBounce() && ball.IsThrow())
					{
						thrower.record.shots += 1;
						thrower.record.throwShots += 1;
						if (ball.IsSank())
						{
							thrower.record.throwSuccessShots += 1;
							if (!ball.TouchedCup())
							{
								thrower.record.greatShots += 1;
							}
						}
					}
					else if (ball.DidBounce())
					{
						thrower.record.shots += 1;
						thrower.record.bounceShots += 1;
						if (ball.IsSank())
						{
							thrower.record.bounceSuccessShots += 1;	
							if (!ball.TouchedCup())
							{
								thrower.record.excellentShots += 1;
							}
						}
					}
				}

				// The right player is checked first here, the reverse of the thrower choice above.
				if (rightPlayer1.IsTurn())
				{
					StartCoroutine(NextTurn2(rightPlayer1.gameObject.name, leftPlayer1.gameObject.name, false));
				}
				else if (leftPlayer1.IsTurn())
				{
					StartCoroutine(NextTurn2(leftPlayer1.gameObject.name, rightPlayer1.gameObject.name, false));
				}
				didNextTurn = true;
			}
			
		}
	}
	
	/// <summary>
	/// Receives each state change from the game controller. The component stays enabled, so Update
	/// runs, only while the state is "Playing".
	/// </summary>
	public virtual void SetGameState(string currentState, string lastState)
	{
		gameState = currentState;
		if (currentState == "Disconnected")
		{
			rightPlayer1DefaultName = string.Empty;
			leftPlayer1DefaultName = string.Empty;
		}
		// Pending coroutines such as NextTurn2 survive "Playing", "Paused", and moving from Paused
		// to Options or Help. Every other state stops them, which drops a scheduled turn change.
		if (currentState != "Paused" && currentState != "Playing" &&
			!(lastState == "Paused" && currentState == "Options") && 
			!(lastState == "Paused" && currentState == "Help"))
		{
			StopAllCoroutines();
		}
		if (currentState == "Playing")
		{
			enabled = true;
		}
		else
		{
			enabled = false;
		}
	}

	/// <summary>
	/// Announces the cup the ball last sank. The cup's owner comes from its CupController. The
	/// message carries the cup's parent object name, because SinkCup finds the cup by that name and
	/// then searches its children.
	/// </summary>
	public virtual void HandleBallSink (Player thrower) 
	{
		CupController cupController = null;
		GameObject owner = null;
		Player ownerPlayer = null;
		
		GameObject cup = ball.GetLastCupSank();
		if (cup != null)
		{
			cupController = cup.GetComponent(typeof(CupController)) as CupController;	
			owner = cupController.GetOwnerObj();
			ownerPlayer = owner.GetComponent(typeof(Player)) as Player;	
		}
		else
		{
			// No cup sunk means nothing to announce; a miss goes through NextTurn2 without a sink
			// message.
			return;
		}

		currentProtocol.MessageSinkCup(thrower.gameObject.name, ownerPlayer.gameObject.name, cupController.transform.parent.gameObject.name, true);
		if (ball.DidBounce())
		{
			currentProtocol.MessageAddGameInfo(thrower.GetName() + " got a bounce shot!", false);
			currentProtocol.MessageGotBounceTableShot(thrower.gameObject.name);
		}
		else
		{
			currentProtocol.MessageAddGameInfo(thrower.GetName() + " sank a cup!", false);
		}
	}

	/// <summary>
	/// Builds a human or AI player from the matching prefab and names it objName. Only
	/// "LeftPlayer1" and "RightPlayer1" attach the player to a side, its stored name and score, and
	/// the cups with that side's tag. Other names leave cups null.
	/// </summary>
	public virtual Player CreatePlayer(string objName, bool isHuman, int aiDifficulty, int reracks, bool isAcrossNetwork)
	{
		GameObject playerObj = null;
		if (isHuman)
		{
			playerObj = Instantiate(humanPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}
		else
		{
			playerObj = Instantiate(aiPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}
		
		playerObj.name = objName;
		Player player = playerObj.GetComponent(typeof(Player)) as Player;

		GameObject[] cups = null;
		
		player.SetIsAcrossNetwork(isAcrossNetwork);
		
		if (playerObj.name == "LeftPlayer1")
		{
			leftPlayer1Obj = playerObj;
			leftPlayer1 = player;
			leftPlayer1.SetIsOnLeftSideOfTable(true);
			leftPlayer1.SetName(leftPlayer1DefaultName);
			leftPlayer1.record.score = leftPlayer1Score;
			cups = GameObject.FindGameObjectsWithTag("LeftSideCup");
		}
		else if (playerObj.name == "RightPlayer1")
		{
			rightPlayer1Obj = playerObj;
			rightPlayer1 = player;
			rightPlayer1.SetIsOnLeftSideOfTable(false);
			rightPlayer1.SetName(rightPlayer1DefaultName);
			rightPlayer1.record.score = rightPlayer1Score;
			cups = GameObject.FindGameObjectsWithTag("RightSideCup");
		}
		
		// Gives ownership of each tagged cup to this player, so HandleBallSink can find whose cup
		// was sunk.
		for (int i = 0; i < cups.Length; i++)
		{
			CupController cupController = cups[i].GetComponentInChildren(typeof(CupController)) as CupController;
			if (cupController != null)
			{
				cupController.SetOwner(playerObj);
			}
		}
		
		player.SetBonusAfterShots(bonusShots);
		
		if (isHuman)
		{
			HumanPlayer humanPlayer = player.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
			humanPlayer.SetUseOscillation(useOscillation);
		}
		else
		{
			// AI names are a per-difficulty prefix plus the number, with a space added for values
			// below 10. Difficulty 3 gives the prefix for 3 followed by " 3", and difficulty 10
			// gives its prefix followed by "10". Difficulties outside 0 to 10 keep only the number
			// text.
			string aiName = string.Empty;
			if (aiDifficulty < 10)
			{
				aiName += " ";
			}
			aiName += aiDifficulty + string.Empty;
			if (aiDifficulty == 0) {
		        aiName = "Bella" + aiName;
		    } else if (aiDifficulty == 1) {
		        aiName = "Sammy" + aiName;
		    } else if (aiDifficulty == 2) {
		        aiName = "Emcee Hao" + aiName;
		    } else if (aiDifficulty == 3) {
		        aiName = "Seraphine" + aiName;
		    } else if (aiDifficulty == 4) {
		        aiName = "Kenny" + aiName;
		    } else if (aiDifficulty == 5) {
		        aiName = "Jill" + aiName;
		    } else if (aiDifficulty == 6) {
		        aiName = "Jennie" + aiName;
		    } else if (aiDifficulty == 7) {
		        aiName = "Rob" + aiName;
		    } else if (aiDifficulty == 8) {
		        aiName = "Josh" + aiName;
		    } else if (aiDifficulty == 9) {
		        aiName = "Sarah" + aiName;
		    } else if (aiDifficulty == 10) {
		        aiName = "Corey" + aiName;
		    }
			
			player.SetName(aiName);
		}
		
		player.SetIsHuman(isHuman);
		player.SetReracks(reracks);

		if(!isHuman)
		{
		aiPlayer = player.GetComponent(typeof(AIPlayer)) as AIPlayer;
		aiPlayer.SetAIDifficulty(aiDifficulty);
		}
		
		return player;
	}

	[RPC]
	public virtual void CreateOverTimeGame(string winnerName, string loserName)
	{
		Player winner = GameObject.Find(winnerName).GetComponent(typeof(Player)) as Player;
		Player loser = GameObject.Find(loserName).GetComponent(typeof(Player)) as Player;

		
		winner.record.overTimesPlayed += 1;
		loser.record.overTimesPlayed += 1;
		wentIntoOverTime = true;
		// Changing startingCups makes Update's win check and NextTurn2 use the overtime cup count
		// from here on.
		startingCups = overTimeGameCups;
		
		winner.Reset(overTimeGameCups, false);
		loser.Reset(overTimeGameCups, false);
		
		// The camera follows the loser when the winner is a remote human, or when an AI winner
		// faces a human loser. In every other case it follows the winner.
		if ((winner.IsHuman() && winner.IsAcrossNetwork()) ||
			(!winner.IsHuman() && loser.IsHuman()))
		{
			gameCamera.SetViewer(loser);
			gameCamera.Reset();
		}
		else
		{
			gameCamera.SetViewer(winner);
			gameCamera.Reset();
		}
		// Both turns end first, so only the original winner has the turn when overtime starts; the
		// winner's own cups are then excluded from the ball.
		winner.EndTurn();
		loser.EndTurn();
		winner.StartTurn();
		
		currentProtocol.MessageResetForTurn(winner.GetThrowPosition());
		if (winner.IsOnLeftSideOfTable())
		{
			currentProtocol.MessageIgnoreCupsWithTag("LeftSideCup");	
		}
		else
		{
			currentProtocol.MessageIgnoreCupsWithTag("RightSideCup");
		}	
		// Clears the once-per-event flags and the original pair so Update can detect a new win,
		// rebuttal and game over.
		setRebuttle = false;
		originalWinner1 = null;
		originalLoser1 = null;
		wasReset = false;
		didNextTurn = false;
		wantsToPlayAgain = true;
		isStarted = true;
	}
	
	public virtual void CreateNewGame(
		int numOfPlayers, string[] players, bool[] isHumans, int[] aiDifficulties, int[] reracks, int startCups, int otCups, 
		string gameMode, bool canOT, bool canUseTracer, bool usePB, bool useOsc, int bs, bool isNewGame, bool isNetworkedGame)
	{
		// Moves the game controller to "Playing" before any player is created.
		gameController.SetGameState("Playing");

		SetIsNetworkedGame(isNetworkedGame);
		
		// Only a local game forces the single-device protocol and reads names and scores from
		// saved data. A networked game keeps the protocol and names that arrived through
		// SetPlayerNameAndScore.
		if (!isNetworkedGame)
		{
			SetProtocol("SingleDevice");
		}

		if (!isNetworkedGame)
		{
			leftPlayer1DefaultName = dataController.GetDefaultName("LeftPlayer1");
			rightPlayer1DefaultName = dataController.GetDefaultName("RightPlayer1");
			leftPlayer1Score = dataController.GetScore(leftPlayer1DefaultName);
			rightPlayer1Score = dataController.GetScore(rightPlayer1DefaultName);
		}
		
		winner = null;
		loser = null;
		canOverTime = canOT;
		
		usePowerBar = usePB;
		useOscillation = useOsc;
		bonusShots = bs;
		
		SetUseTracer(canUseTracer);

		// The first thrower is players[0], so right-side cups start out excluded from the ball;
		// this assumes players[0] is the left player.
		currentProtocol.MessageIgnoreCupsWithTag("RightSideCup");
		currentProtocol.MessageChangeTexture("Table", myTable);
		
		if (numOfPlayers == 2)
		{
			Utilities.DestroyIfExists("LeftPlayer1");
			Utilities.DestroyIfExists("RightPlayer1");
			Player player1;
			Player player2;
			// On the server, players[1] is marked as across the network; on a client, players[0]
			// is. So each peer treats the other's player as remote.
			if (isNetworkedGame)
			{
				player1 = CreatePlayer(players[0], isHumans[0], aiDifficulties[0], reracks[0], !isServer);
				player2 = CreatePlayer(players[1], isHumans[1], aiDifficulties[1], reracks[1], isServer);
			}
			else
			{
				player1 = CreatePlayer(players[0], isHumans[0], aiDifficulties[0], reracks[0], false);
				player2 = CreatePlayer(players[1], isHumans[1], aiDifficulties[1], reracks[1], false);
			}
			// Each turn allows two shots before NextTurn2 passes the turn on.
			player1.SetMaxNumOfShots(2);
			player2.SetMaxNumOfShots(2);
			
			if (useTracer)
			{
				tracerWasUsedThisGame = true;
			}
			else
			{
				tracerWasUsedThisGame = false;
			}
			numberOfPlayers = numOfPlayers;
			startingCups = startCups;
			overTimeGameCups = otCups;
			wentIntoOverTime = false;
			setRebuttle = false;
			startingCups = startCups;	
			
			// The order makes player1 the only one with the turn: it is reset, ended and then
			// started, while player2 is only reset and ended.
			player1.Reset(startingCups, isNewGame);
			player1.EndTurn();
			player1.StartTurn();

			player2.Reset(startingCups, isNewGame);
			player2.EndTurn();


			// The right name goes out whenever it is set. The left name goes out only locally,
			// because in a networked game the client sends its own name through HandleConnect.
			if (rightPlayer1DefaultName != string.Empty)
			{
				currentProtocol.MessageSetPlayerNameAndScore("RightPlayer1", rightPlayer1DefaultName, rightPlayer1Score);
			}
			if (leftPlayer1DefaultName != string.Empty && !isNetworkedGame)
			{
				currentProtocol.MessageSetPlayerNameAndScore("LeftPlayer1", leftPlayer1DefaultName, leftPlayer1Score);
			}
			
			originalWinner1 = null;
			originalLoser1 = null;
			wasReset = false;
			didNextTurn = false;
			wantsToPlayAgain = true;
			isStarted = true;
			// Locally, the camera follows player2 only when player2 is a human on this device and
			// player1 is an AI. In a networked game, the block below then moves it to whichever
			// player is local.
			if ((player2.IsHuman() && !player2.IsAcrossNetwork()) && !(player1.IsHuman()))
			{
				gameCamera.SetViewer(player2);
				gameCamera.Reset();
			}
			else
			{
				gameCamera.SetViewer(player1);
				gameCamera.Reset();
			}
			currentProtocol.MessageResetForTurn(player1.GetThrowPosition());
			

			if (isNetworkedGame)
			{
				if (!player1.IsAcrossNetwork())
				{
					gameCamera.SetViewer(player1);
					gameCamera.Reset();
				}
				else
				{
					gameCamera.SetViewer(player2);
					gameCamera.Reset();
				}
			}
		}

	}

	public virtual void NextTurn4()
	{
	}

	public virtual void SetNumOfPlayers(int players) 
	{
		numberOfPlayers = players;
	}

	public virtual void SetWantsToPlayAgain(bool playAgain)
	{
		wantsToPlayAgain = playAgain;
	}

	public virtual bool GetUsePowerBar()
	{
		return usePowerBar;
	}
	
	/// <summary>
	/// Turning the tracer on also marks that the tracer was used in this game; turning it off
	/// leaves that mark unchanged.
	/// </summary>
	public virtual void SetUseTracer(bool use)
	{
		if (use == true)
		{
			tracerWasUsedThisGame = true;
		}
		useTracer = use;
	}
	
	public virtual bool GetUseTracer()
	{
		// The tracer is offered only when overtime is allowed; in the mode IsOldSchool reports, it
		// stays off whatever the setting says.
		return (canOverTime && useTracer);
	}

	public virtual Player[] GetPlayers() 
	{
		return new Player[] { leftPlayer1, rightPlayer1 };
	}

	public virtual Player GetThrower() 
	{
		if (leftPlayer1 != null && leftPlayer1.IsTurn())
		{
			return leftPlayer1;
		}
		else if (rightPlayer1 != null && rightPlayer1.IsTurn())
		{
			return rightPlayer1;
		}
		else
		{
			return null;
		}
	}	

	public virtual int GetShootingStyle()
	{
		return shootStyle;
	}

	public virtual void SetThrowStyle(int style)
	{
		shootStyle = style;
	}

	public virtual GameObject GetBall()
	{
		return ballObj;
	}
	
	public virtual bool IsOldSchool()
	{
		return !canOverTime;
	}

	/// <summary>
	/// Resets both existing players to 10 cups as a new game; it does not change startingCups or
	/// the referee flags.
	/// </summary>
	public virtual void Reset () 
	{
		if (leftPlayer1 != null)
		{
			leftPlayer1.Reset(10, true);
		}
		if (rightPlayer1 != null)
		{
			rightPlayer1.Reset(10, true);
		}
	}
	
	/// <summary>
	/// Only human players on this device take local input; remote and AI players are skipped.
	/// </summary>
	public virtual void SetIsInputEnabled (bool use) 
	{
		HumanPlayer humPlayer = null;
		if (leftPlayer1 != null && leftPlayer1.IsHuman() && !leftPlayer1.IsAcrossNetwork())
		{
			humPlayer = leftPlayer1.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
			humPlayer.SetIsInputEnabled(use);
		}
		if (rightPlayer1 != null && rightPlayer1.IsHuman() && !rightPlayer1.IsAcrossNetwork())
		{
			humPlayer = rightPlayer1.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
			humPlayer.SetIsInputEnabled(use);
		}
	}

	public virtual Player GetWinner () 
	{
		return winner;
	}
	
	public virtual Player GetLoser () 
	{
		return loser;
	}
	
	/// <summary>
	/// Reads the saved tracer setting each time the component is enabled, which SetGameState does
	/// on entering "Playing".
	/// </summary>
	public virtual void OnEnable () 
	{
		SetUseTracer(dataController.GetUseTracer());
	}

	/// <summary>
	/// Called every server frame. It sends the ball's flags and position to each player's
	/// HandleNetworkReceive, and while the ball is in flight it also sends full physics with the
	/// level time. simpleBall is cleared afterwards so no stale values carry into the next frame.
	/// </summary>
	public virtual void HandleSend () 
	{
		simpleBall.SetIsDone(ball.IsDone());
		simpleBall.SetIsThrown(ball.IsThrown());
		simpleBall.SetWasSwatted(ball.WasSwatted());
		simpleBall.SetDidBounce(ball.DidBounce());
		simpleBall.SetPosition(ball.gameObject.transform.position);

		currentProtocol.MessagePlayerReceive(
			simpleBall.IsDone(),
			simpleBall.IsThrown(),
			simpleBall.WasSwatted(),
			simpleBall.DidBounce(),
			simpleBall.GetPosition());
		


		if (ball.IsThrown())
		{
			currentProtocol.MessageUpdateBallPosition(
				ball.transform.position, 
				ball.transform.rotation, 
				ball.rigidbody.velocity, 
				ball.rigidbody.angularVelocity, 
				Time.timeSinceLevelLoad);
		}
		simpleBall.Clean();

	}

	[RPC]
	public virtual void PlayerReceive (bool isDone, bool isThrown, bool wasSwatted, bool didBounce, Vector3 position) 
	{
		if (rightPlayer1 != null)
		{
			rightPlayer1.HandleNetworkReceive(isDone, isThrown, wasSwatted, didBounce, position);
		}
		if (leftPlayer1 != null)
		{
			leftPlayer1.HandleNetworkReceive(isDone, isThrown, wasSwatted, didBounce, position);
		}
	}

	[RPC]
	public virtual void Holding (Vector3 position) 
	{
		// The held ball is moved only before the throw, so a late hold update cannot teleport a
		// ball in flight.
		if (!ball.IsThrown())
		{
		ball.transform.position = position;
		}
	}

	[RPC]
	public virtual void UpdateBallPosition (Vector3 position, Quaternion rotation, Vector3 velocity, Vector3 angularVelocity, float time) 
	{
		ball.SetPhysics(position, rotation, velocity, angularVelocity, time);
	}

	[RPC]
	public virtual void ThrowBall (string playerName, Vector3 force, Vector3 position, float time) 
	{
		Player playerWhoThrewBall = GameObject.Find(playerName).GetComponent(typeof(Player)) as Player;

		isProcessing = false;
		playerWhoThrewBall.IncrementNumOfShots();
		if (!ball.IsThrown())
		{
			ball.Throw(force, position, time);
			Debug.Log("throwing Ball");
		}
	}

	[RPC]
	public virtual void SwatBall (Vector3 force) 
	{
		if (ball.IsThrown())
		{
			ball.Swat(force);
		}
	}

	[RPC]
	public virtual void SinkCup (string throwerName, string opponentName, string cupName, bool wasFromThrow) 
	{
		Player thrower = GameObject.Find(throwerName).GetComponent(typeof(Player)) as Player;
		Player opponent = GameObject.Find(opponentName).GetComponent(typeof(Player)) as Player;
		CupController cup = GameObject.Find(cupName).GetComponentInChildren(typeof(CupController)) as CupController;
		
		isProcessing = false;
		thrower.SankCup(wasFromThrow, cup.gameObject);
		cup.Sink();
		opponent.LostCup();
	}

	[RPC]
	public virtual void SetUpMatch (
		int cupStyle, 
		int numberOfPlayers, 
		int playerReracks1,
		int playerReracks2,
		int playerReracks3,
		int playerReracks4,
		int playerAIDifficulty1,
		int playerAIDifficulty2,
		int playerAIDifficulty3,
		int playerAIDifficulty4,
		bool playerIsHuman1,
		bool playerIsHuman2,
		bool playerIsHuman3,
		bool playerIsHuman4
		) 
	{
		Hashtable hash= new Hashtable();
		hash["cupStyle"] = cupStyle;
		hash["numberOfPlayers"] = numberOfPlayers;
		hash["playerReracks1"] = playerReracks1;
		hash["playerReracks2"] = playerReracks2;
		hash["playerReracks3"] = playerReracks3;
		hash["playerReracks4"] = playerReracks4;
		hash["playerAIDifficulty1"] = playerAIDifficulty1;
		hash["playerAIDifficulty2"] = playerAIDifficulty2;
		hash["playerAIDifficulty3"] = playerAIDifficulty3;
		hash["playerAIDifficulty4"] = playerAIDifficulty4;
		hash["playerIsHuman1"] = playerIsHuman1;
		hash["playerIsHuman2"] = playerIsHuman2;
		hash["playerIsHuman3"] = playerIsHuman3;
		hash["playerIsHuman4"] = playerIsHuman4;
		hash["gameTypeCreated"] = "Custom";
		
		MenuController menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;
		menuController.SetValuesFromNetwork(hash);
		menuController.SetUpMatch(false, true);
		menuController.SetMenu("Playing");
	}

	/// <summary>
	/// Decides what follows a finished throw, after a 2 second wait so the result can be seen.
	/// Every exit except an immediate win clears didNextTurn, which lets Update schedule the next
	/// one. Win exits leave it set, so no further turn is scheduled while the win is applied.
	/// </summary>
	public virtual IEnumerator NextTurn2 (
		string throwerName, string opponentName, bool isRebuttleShot) 
	{
		Player thrower = GameObject.Find(throwerName).GetComponent(typeof(Player)) as Player;
		Player opponent = GameObject.Find(opponentName).GetComponent(typeof(Player)) as Player;
		yield return new WaitForSeconds(2);
		
		gameController.IgnoreInput(0.5f);
		
		gameCamera.Reset();
		
		// The sink is announced only if the thrower still has the turn; a turn taken away during
		// the wait skips it.
		if (thrower.IsTurn())
		{
			HandleBallSink(thrower);	
		}
		
		// Rebuttal: the turn passes to the opponent, who is flagged to shoot rebuttal shots. The
		// camera moves to the opponent if that player is a human on this device or the thrower is
		// an AI.
		if (isRebuttleShot)
		{
			currentProtocol.MessageEndTurn(throwerName);
			currentProtocol.MessageStartTurn(opponentName);
			currentProtocol.MessageAddGameInfo(opponent.GetName() + " is taking rebuttle shots.", false);
			currentProtocol.MessageShootRebuttleShots(opponentName);
			if (opponent.IsHuman() && !opponent.IsAcrossNetwork() || !thrower.IsHuman())
			{
				gameCamera.SetViewer(opponent);
				gameCamera.Reset();
			}
			currentProtocol.MessageResetForTurn(opponent.GetThrowPosition());
		}
		else if (thrower.IsTurn() && thrower.HasHadRebuttle() && thrower.HasShotAll()) 
		{
			if (ball.IsSank() && thrower.GetCupsSank() >= startingCups)
			{
				currentProtocol.MessageWonTheGame(throwerName);
				yield break;
			}
			else if (thrower.HasBonus())
			{
				HandleBonusShot(thrower);
			}
			else
			{
				currentProtocol.MessageLostTheGame(throwerName);
				currentProtocol.MessageEndTurn(throwerName);
				yield return new WaitForSeconds(5);
			}
		}
		else if (thrower.IsTurn() && thrower.HasShotAll()) 
		{
			if (ball.IsSank() && thrower.GetCupsSank() >= startingCups)
			{
				currentProtocol.MessageWonTheGame(throwerName);
				yield break;
			}
			else if (thrower.HasBonus())
			{
				HandleBonusShot(thrower);
			}
			else
			{
				currentProtocol.MessageResetShotCount(throwerName);
				currentProtocol.MessageEndTurn(throwerName);
				currentProtocol.MessageStartTurn(opponentName);
				currentProtocol.MessageAddGameInfo(thrower.GetName() + "'s turn is over. " + opponent.GetName() + " can throw the ball.", false);
				if (opponent.IsHuman() && !opponent.IsAcrossNetwork() || !thrower.IsHuman())
				{
					gameCamera.SetViewer(opponent);
					gameCamera.Reset();
				}
				currentProtocol.MessageResetForTurn(opponent.GetThrowPosition());
			}
		}
		else if (thrower.IsTurn())
		{
			if (ball.IsSank() && thrower.GetCupsSank() >= startingCups)
			{
				currentProtocol.MessageWonTheGame(throwerName);
				yield break;
			}
			currentProtocol.MessageEndTurn(throwerName);
			currentProtocol.MessageStartTurn(throwerName);
			currentProtocol.MessageResetForTurn(thrower.GetThrowPosition());
		}
		
		didNextTurn = false;
	}
	
	/// <summary>
	/// Lets the thrower keep going. The turn is ended, the shot count reset and the turn restarted,
	/// so the thrower is back at the throw position with a full set of shots.
	/// </summary>
	public virtual void HandleBonusShot (Player thrower) 
	{
		currentProtocol.MessageEndTurn(thrower.gameObject.name);
		currentProtocol.MessageResetShotCount(thrower.gameObject.name);
		currentProtocol.MessageStartTurn(thrower.gameObject.name);
		currentProtocol.MessageResetForTurn(thrower.GetThrowPosition());
		currentProtocol.MessageAddGameInfo(thrower.GetName() + " can keep throwing!", false);
	}

	[RPC]
	public virtual void LostTheGame (string target) 
	{
		Player player = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		player.LostTheGame();
	}

	[RPC]
	public virtual void WonTheGame (string target) 
	{
		Player player = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		player.WonTheGame();
	}

	[RPC]
	public virtual void EndTurn (string target) 
	{
		Player player = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		player.EndTurn();
	}

	[RPC]
	public virtual void StartTurn (string target) 
	{
		// Starting a turn also excludes the thrower's own side of cups from the ball.
		Player player = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		player.StartTurn();
		if (player.IsOnLeftSideOfTable())
		{
			currentProtocol.MessageIgnoreCupsWithTag("LeftSideCup");	
		}
		else
		{
			currentProtocol.MessageIgnoreCupsWithTag("RightSideCup");
		}

	}

	[RPC]
	public virtual void ShootRebuttleShots (string target) 
	{
		Player player = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		player.ShootRebuttleShots();
	}

	[RPC]
	public virtual void ResetShotCount (string target) 
	{
		Player player = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		player.ResetShotCount();
	}

	[RPC]
	public virtual void GotBounceTableShot (string target) 
	{
		Player player = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		player.GotBounceTableShot();
	}

	[RPC]
	public virtual void IgnoreCupsWithTag (string target) 
	{
		ball.IgnoreCupsWithTag(target);
	}

	[RPC]
	public virtual void ResetForTurn (Vector3 target) 
	{
		ball.ResetForTurn(target);
		gameCamera.Reset();
	}

	[RPC]
	public virtual void Rerack (string target) 
	{
		Player player = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		player.Rerack();
	}
	
	[RPC]
	public virtual void SetState (string state)
	{
		gameController.SetMenu(state);
	}

	[RPC]
	public virtual void SetWinnerAndLoser (string winnerName, string loserName)
	{
		winner = GameObject.Find(winnerName).GetComponent(typeof(Player)) as Player;
		loser = GameObject.Find(loserName).GetComponent(typeof(Player)) as Player;	
	}

	public virtual void SetIsNetworkedGame(bool  @is) 
	{
		isNetworkedGame = @is;
	}

	public virtual bool IsNetworkedGame() 
	{
		return isNetworkedGame;
	}

	[RPC]
	public virtual void SetPlayerNameAndScore(string gameObjectName,string playerName, int score)
	{
		if (gameObjectName == "LeftPlayer1")
		{
			leftPlayer1DefaultName = playerName;
			leftPlayer1Score = score;
		}
		if (gameObjectName == "RightPlayer1")
		{
			rightPlayer1DefaultName = playerName;
			rightPlayer1Score = score;
		}
		
		GameObject gameObjectToChange = GameObject.Find(gameObjectName);
		
		if (gameObjectToChange != null)
		{
			Player playerToChange = gameObjectToChange.GetComponent(typeof(Player)) as Player;
			if (playerToChange != null && playerToChange.IsHuman())
			{
				playerToChange.SetName(playerName);
				playerToChange.record.score = score;
			}
		}
	}

	/// <summary>
	/// Rates one finished game for calculateMyScore against againstMe. Only a winner gets win
	/// points, worth 21 times the difficulty. Against an AI the difficulty is its level plus a
	/// fixed fraction; against a human it is the opponent's saved score over one's own, or 0.5 if
	/// one's own is 1 or less. For example, a winner with 200 points beating a human with 100
	/// scores difficulty 0.5, so 10.5 win points.
	/// </summary>
	public virtual float CalculateScore(Player calculateMyScore, Player againstMe)
	{
		string name = calculateMyScore.GetName();
		float shots = calculateMyScore.record.shots;
		float lobShots = calculateMyScore.record.lobShots;
		float throwShots = calculateMyScore.record.throwShots;
		float bounceShots = calculateMyScore.record.bounceShots;

		float lobSuccessShots = calculateMyScore.record.lobSuccessShots;
		float throwSuccessShots = calculateMyScore.record.throwSuccessShots;
		float bounceSuccessShots = calculateMyScore.record.bounceSuccessShots;
		float allSuccessShots = lobSuccessShots + throwSuccessShots + bounceSuccessShots;
		float greatShots = calculateMyScore.record.greatShots;
		float excellentShots = calculateMyScore.record.excellentShots;
		
		float lobPercentage = Utilities.ToPercentage((int)lobSuccessShots, (int)lobShots) ;
		float throwPercentage = Utilities.ToPercentage((int)throwSuccessShots, (int)throwShots) ;
		float bouncePercentage = Utilities.ToPercentage((int)bounceSuccessShots, (int)bounceShots) ;
		float shotPercentage = Utilities.ToPercentage((int)allSuccessShots, (int)shots) ;
		
		float failedLobShots = lobShots - lobSuccessShots;
		float failedThrowShots = throwShots - throwSuccessShots;
		float failedBounceShots = bounceShots - bounceSuccessShots;
		
		float winOrLose = -1; 
		float hadGameCompleted = 0; 
		if (calculateMyScore.IsWinner())
		{
			winOrLose = 1;
			hadGameCompleted = 1;
		}

		float difficulty = 0; 
		AIPlayer myAIPlayer;
		if (!againstMe.IsHuman())
		{
			myAIPlayer = againstMe.GetComponent(typeof(AIPlayer)) as AIPlayer;			
			difficulty = myAIPlayer.GetAIDifficulty() + 0.0909009f;
		}
		if (againstMe.IsHuman())
		{
			float myScore = dataController.GetScore(calculateMyScore.GetName());
			float yourScore = dataController.GetScore(againstMe.GetName());
			if (myScore > 1)
			{
				difficulty = yourScore/myScore; 
			}
			else
			{
				difficulty = 0.5f;
			}
		}
		
		float winsOrLosses = (winOrLose+20)*hadGameCompleted*difficulty;
		
		// Each shot type earns (successes minus misses plus 20 times attempts) times its success
		// percentage. Lob and throw scale this by 0.1 and bounce by 0.5. For 4 sinks in 10 lobs:
		// (4-6+200) times the lob percentage times 0.1.
		float lobPoints = ((lobSuccessShots-failedLobShots)+lobShots*20)*lobPercentage*0.1f;
		float throwPoints = ((throwSuccessShots-failedThrowShots)+throwShots*20)*throwPercentage*0.1f;
		float bouncePoints = ((bounceSuccessShots-failedBounceShots)+bounceShots*20)*bouncePercentage*0.5f;
		
		float greatPoints = greatShots*2;
		float excellentPoints = excellentShots*10;

		float scoreForType = (winsOrLosses) + (lobPoints) +(throwPoints) +(bouncePoints)+ (greatPoints)+ (excellentPoints);  
		
		// Great shots add 2 each and excellent shots 10 each. The total is rounded by
		// Convert.ToInt32, which rounds halves to even, and returned as a float.
		return System.Convert.ToInt32(scoreForType);
	}
	
	[RPC]
	public virtual void SetGameOver (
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
		WebController webController = (GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController);
		bool autoUpload = webController.GetAutoUpload();

		ProfileManager profile = (GameObject.Find("ProfileManager").GetComponent(typeof(ProfileManager)) as ProfileManager);
		string profileName = profile.GetName();
		string zipCode = profile.GetZipCode();
		string email = profile.GetEmail();
		float rankScore;
		float oldScore;
		
		rightPlayer1.record.Init(rightPlayer1score,rightPlayer1gamesPlayed,
				rightPlayer1gamesWon,rightPlayer1overTimesPlayed,rightPlayer1overTimesWon,
				rightPlayer1lastComputerVS,rightPlayer1lastComputerWin,rightPlayer1shots,rightPlayer1lobShots,
				rightPlayer1lobSuccessShots,rightPlayer1throwShots,rightPlayer1throwSuccessShots,
				rightPlayer1bounceShots,rightPlayer1bounceSuccessShots,rightPlayer1greatShots,
				rightPlayer1excellentShots);
		leftPlayer1.record.Init(leftPlayer1score,leftPlayer1gamesPlayed,
				leftPlayer1gamesWon,leftPlayer1overTimesPlayed,leftPlayer1overTimesWon,
				leftPlayer1lastComputerVS,leftPlayer1lastComputerWin,leftPlayer1shots,leftPlayer1lobShots,
				leftPlayer1lobSuccessShots,leftPlayer1throwShots,leftPlayer1throwSuccessShots,
				leftPlayer1bounceShots,leftPlayer1bounceSuccessShots,leftPlayer1greatShots,
				leftPlayer1excellentShots);


		
		// winner and loser come from the earlier SetWinnerAndLoser RPC; both turns end so neither
		// player can throw on.
		winner.EndTurn();
		loser.EndTurn();

		// The vs-AI results are worked out again on this peer from the final winner, then the
		// winner's and loser's records are copied from the matching side.
		if (rightPlayer1.IsWinner())
		{
			if (!leftPlayer1.IsHuman())
			{
				aiPlayer = leftPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
				rightPlayer1.record.lastComputerVS =  aiPlayer.GetAIDifficulty();
				rightPlayer1.record.lastComputerWin =  true;
			}
			if (!rightPlayer1.IsHuman())
			{
				aiPlayer = rightPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
				leftPlayer1.record.lastComputerVS =  aiPlayer.GetAIDifficulty();
				leftPlayer1.record.lastComputerWin =  false;
			}
			winner.record.Init(rightPlayer1.record);
			loser.record.Init(leftPlayer1.record);
		}
		else
		{
			if (!leftPlayer1.IsHuman())
			{
				aiPlayer = leftPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
				rightPlayer1.record.lastComputerVS =  aiPlayer.GetAIDifficulty();
				rightPlayer1.record.lastComputerWin =  false;
			}
			if (!rightPlayer1.IsHuman())
			{
				aiPlayer = rightPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
				leftPlayer1.record.lastComputerVS =  aiPlayer.GetAIDifficulty();
				leftPlayer1.record.lastComputerWin =  true;
			}
			winner.record.Init(leftPlayer1.record);
			loser.record.Init(rightPlayer1.record);
		}
		
		
		// Each player's game score is stored as the current score, and the saved total is updated
		// by adding it to the score held in the record.
		rankScore = CalculateScore(winner, loser);
		oldScore = winner.record.score;
		
		dataController.SetCurrentScore(winner.GetName(), System.Convert.ToInt32(rankScore));
		dataController.SetScore(winner.GetName(), System.Convert.ToInt32(oldScore) + System.Convert.ToInt32(rankScore));
		// Uploads only for a human on this device, and only when automatic upload is on.
		if (winner.IsHuman() && !winner.IsAcrossNetwork() && autoUpload)
		{
			SubmitHighScore(winner.GetName(), email, rankScore.ToString(), (oldScore + rankScore).ToString(), zipCode);
			AddGameInfo("Submitting Winner's Score" + (oldScore + rankScore).ToString(), false);
		}
		if (GameController.isOnKongregate)
		{
			Application.ExternalCall("kongregate.stats.submit", "Score", rankScore);
		}

		
		rankScore = CalculateScore(loser, winner);
		oldScore = loser.record.score;
		
		dataController.SetCurrentScore(loser.GetName(), System.Convert.ToInt32(rankScore));
		dataController.SetScore(loser.GetName(), System.Convert.ToInt32(oldScore) + System.Convert.ToInt32(rankScore));
		if (loser.IsHuman() && !loser.IsAcrossNetwork() && autoUpload)
		{
			SubmitHighScore(loser.GetName(), email, rankScore.ToString(), (oldScore + rankScore).ToString(), zipCode);
			AddGameInfo("Submitting Loser's Score" + (oldScore + rankScore).ToString(), false);
		}

		// In a networked game each peer saves one side: the server the right player and the client
		// the left player. A local game saves both sides, with their vs-AI results.
		if (isNetworkedGame)
		{
			if (isServer)
			{
			
				dataController.ReCalculateWins(rightPlayer1.GetName(),
					rightPlayer1.record.gamesPlayed, rightPlayer1.record.gamesWon, 
					rightPlayer1.record.overTimesPlayed, rightPlayer1.record.overTimesWon);

				dataController.ReCalculateShots(rightPlayer1.GetName(),
					rightPlayer1.record.shots, rightPlayer1.record.greatShots, rightPlayer1.record.excellentShots, 
					rightPlayer1.record.lobShots, rightPlayer1.record.lobSuccessShots, 
					rightPlayer1.record.throwShots, rightPlayer1.record.throwSuccessShots, 
					rightPlayer1.record.bounceShots, rightPlayer1.record.bounceSuccessShots);
			}
			else
			{
			
				dataController.ReCalculateWins(leftPlayer1.GetName(),
					leftPlayer1.record.gamesPlayed, leftPlayer1.record.gamesWon, 
					leftPlayer1.record.overTimesPlayed, leftPlayer1.record.overTimesWon);

				dataController.ReCalculateShots(leftPlayer1.GetName(),
					leftPlayer1.record.shots, leftPlayer1.record.greatShots, leftPlayer1.record.excellentShots, 
					leftPlayer1.record.lobShots, leftPlayer1.record.lobSuccessShots, 
					leftPlayer1.record.throwShots, leftPlayer1.record.throwSuccessShots, 
					leftPlayer1.record.bounceShots, leftPlayer1.record.bounceSuccessShots);
			}
			// Disconnects here only for the protocol with that one name; the lobby join below runs
			// for every protocol.
			if (currentProtocol.GetName() == "SmartFoxServer")
			{
				currentProtocol.MessageDisconnect();
			}
		}
		else
		{
		
			dataController.ReCalculateWins(rightPlayer1.GetName(),
				rightPlayer1.record.gamesPlayed, rightPlayer1.record.gamesWon, 
				rightPlayer1.record.overTimesPlayed, rightPlayer1.record.overTimesWon);

			dataController.ReCalculateShots(rightPlayer1.GetName(),
				rightPlayer1.record.shots, rightPlayer1.record.greatShots, rightPlayer1.record.excellentShots, 
				rightPlayer1.record.lobShots, rightPlayer1.record.lobSuccessShots, 
				rightPlayer1.record.throwShots, rightPlayer1.record.throwSuccessShots, 
				rightPlayer1.record.bounceShots, rightPlayer1.record.bounceSuccessShots);
		
			dataController.SetLastComputerVS(rightPlayer1.GetName(), rightPlayer1.record.lastComputerVS);
			dataController.SetLastComputerWin(rightPlayer1.GetName(), rightPlayer1.record.lastComputerWin);
			
			dataController.ReCalculateWins(leftPlayer1.GetName(),
				leftPlayer1.record.gamesPlayed, leftPlayer1.record.gamesWon, 
				leftPlayer1.record.overTimesPlayed, leftPlayer1.record.overTimesWon);

			dataController.ReCalculateShots(leftPlayer1.GetName(),
				leftPlayer1.record.shots, leftPlayer1.record.greatShots, leftPlayer1.record.excellentShots, 
				leftPlayer1.record.lobShots, leftPlayer1.record.lobSuccessShots, 
				leftPlayer1.record.throwShots, leftPlayer1.record.throwSuccessShots, 
				leftPlayer1.record.bounceShots, leftPlayer1.record.bounceSuccessShots);
			dataController.SetLastComputerVS(leftPlayer1.GetName(), leftPlayer1.record.lastComputerVS);
			dataController.SetLastComputerWin(leftPlayer1.GetName(), leftPlayer1.record.lastComputerWin);
		}
		
		gameController.SetMenu("GameOver");
		currentProtocol.JoinLobby();
		// Clears the side names so the next game reads them again.
		rightPlayer1DefaultName = string.Empty;
		leftPlayer1DefaultName = string.Empty;
	}
	

	[RPC]
	public virtual void AddGameInfo (string message, bool immediate) 
	{
		if (messages == null)
		{
			messages = new Array();
			lastMessageIsChat = false;
		}
		if (immediate && !lastMessageIsChat) 
		{
			messages = null;
			messages = new Array();
			lastMessageIsChat = false;
		}
		messages.Push(message);
	}
	
	/// <summary>
	/// Returns the oldest queued message, or an empty string when none is waiting. A message
	/// containing a colon counts as chat, which decides whether the next immediate message may
	/// clear the queue.
	/// </summary>
	public virtual string GetNextMessage()
	{
		if (messages == null)
		{
			messages = new Array();
			lastMessageIsChat = false;
		}
		if (messages.length > 0)
		{
			string message = messages[0] as string;
			messages.Shift();
			
			if (message.Contains(":"))
			{
				lastMessageIsChat = true;
			}
			else
			{
				lastMessageIsChat = false;
			}
			return message;
		}
		else
		{
			lastMessageIsChat = false;
			return string.Empty;
		}
	}

	/// <summary>
	/// During play, other peers are told this peer disconnected; after game over, this peer itself
	/// disconnects; in other states nothing happens.
	/// </summary>
	public virtual void HandleDisconnect() 
	{
		if (gameState == "Playing")
		{
			currentProtocol.MessageDisconnected();
		}
		else if (gameState == "GameOver")
		{
			currentProtocol.MessageDisconnect();
		}
	}

	public virtual void OnPlayerDisconnected(NetworkPlayer player) 
	{
		if (gameState == "Playing")
		{
			HandleDisconnect();
		}
	}

	public virtual void OnDisconnectedFromServer(NetworkDisconnection info) 
	{
		if (gameState == "Playing")
		{
			HandleDisconnect();
		}
	}

	/// <summary>
	/// Sends this peer's role claim and creation time so the two peers can settle which one is the
	/// server.
	/// </summary>
	public virtual void HandlePeerToPeer () 
	{
		currentProtocol.MessageSetOpponentIsServer(isServer, timeOfServerCreation);
	}
	
	/// <summary>
	/// Runs once the roles differ. The server sends its right player's saved name and score plus
	/// the match settings parsed from its menus. The client sends only its name and score for the
	/// left seat, which it reads from its "RightPlayer1" default.
	/// </summary>
	public virtual void HandleConnect () 
	{
		if (isServer)
		{
			currentProtocol.SetIsConnected(true);
			MenuController menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;
			Hashtable values = menuController.RetrieveValuesFromMenus();
			currentProtocol.MessageSetPlayerNameAndScore("RightPlayer1", dataController.GetDefaultName("RightPlayer1"), 
				dataController.GetScore(dataController.GetDefaultName("RightPlayer1")));
			currentProtocol.MessageSetUpMatch(System.Int32.Parse(values["cupStyle"].ToString()),
						System.Int32.Parse(values["numberOfPlayers"].ToString()),
						System.Int32.Parse(values["playerReracks1"].ToString()),
						System.Int32.Parse(values["playerReracks2"].ToString()),
						System.Int32.Parse(values["playerReracks3"].ToString()),
						System.Int32.Parse(values["playerReracks4"].ToString()),
						System.Int32.Parse(values["playerAIDifficulty1"].ToString()),
						System.Int32.Parse(values["playerAIDifficulty2"].ToString()),
						System.Int32.Parse(values["playerAIDifficulty3"].ToString()),
						System.Int32.Parse(values["playerAIDifficulty4"].ToString()),
						System.Boolean.Parse(values["playerIsHuman1"].ToString()),
						System.Boolean.Parse(values["playerIsHuman2"].ToString()),
						System.Boolean.Parse(values["playerIsHuman3"].ToString()),
						System.Boolean.Parse(values["playerIsHuman4"].ToString())
				);
			
		}
		else
		{
			currentProtocol.SetIsConnected(true);
			currentProtocol.MessageSetPlayerNameAndScore("LeftPlayer1", dataController.GetDefaultName("RightPlayer1"), 
				dataController.GetScore(dataController.GetDefaultName("RightPlayer1")));
		}
	}
	
	/// <summary>
	/// Both sides of a new connection switch to the networked protocol and start role negotiation.
	/// </summary>
	public virtual void OnConnectedToServer() 
	{
		SetProtocol("Networked");
		HandlePeerToPeer();
	}

	public virtual void OnPlayerConnected()
	{
		SetProtocol("Networked");
		HandlePeerToPeer();
	}

	public virtual bool IsNetworked()
	{
		return isNetworkedGame;
	}

	/// <summary>
	/// The web controller runs the upload as its own coroutine, so it continues even if this
	/// component is disabled.
	/// </summary>
	public virtual void SubmitHighScore(string playerName, string email, string currentHighScore, string totalHighScore, string zipCode)
	{
		WebController webController = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
		webController.StartCoroutine(webController.SubmitHighScore(playerName, email, totalHighScore, zipCode));	
		if (GameController.isOnKongregate)
		{
			Application.ExternalCall("kongregate.stats.submit", "Score", currentHighScore);
		}
	}

	/// <summary>
	/// Finds the protocol by its GameObject name; an unknown name quietly falls back to
	/// protocols[0].
	/// </summary>
	public virtual void SetProtocol(string protocolName)
	{
		int i = 0;
		for (i = 0; i < protocols.Length; i++)
		{
			if (protocols[i].name == protocolName)
			{
				currentProtocol = protocols[i].GetComponent(typeof(Protocol)) as Protocol;
				return;
			}
		}
		currentProtocol = protocols[0].GetComponent(typeof(Protocol)) as Protocol;
		return;
	}

	/// <summary>
	/// An index past the end of the array falls back to protocols[0].
	/// </summary>
	public virtual void SetProtocol (int index) 
	{
		if (index < protocols.Length)
		{
			currentProtocol = protocols[index].GetComponent(typeof(Protocol)) as Protocol;
		}
		else
		{
			currentProtocol = protocols[0].GetComponent(typeof(Protocol)) as Protocol;
		}
	}

	public virtual Protocol GetCurrentProtocol()
	{
		return currentProtocol;
	}

	/// <summary>
	/// Switches to "Disconnected" only during play; SetGameState then clears the side names.
	/// </summary>
	public virtual void Disconnected()
	{
		if (gameState == "Playing")
		{
			gameController.SetGameState("Disconnected");
		}
	}

	/// <summary>
	/// Every role change also restamps the creation time, which later negotiation rounds compare.
	/// </summary>
	public virtual void SetIsServer(bool @is) 
	{
		timeOfServerCreation = Time.realtimeSinceStartup;
		isServer =  @is;
	}
	
	[RPC]
	public virtual void SetOpponentIsServer (bool opponentIsServer, float time) 
	{
		if ((isServer && opponentIsServer == true) || 
			(!isServer && opponentIsServer == false ))
		{
			if (time > timeOfServerCreation)
			{
				SetIsServer(true);
				HandlePeerToPeer();
			}
			else if (time < timeOfServerCreation)
			{
				SetIsServer(false);
				HandlePeerToPeer();
			}
			else
			{
				timeOfServerCreation += UnityEngine.Random.Range(0,10000);
				HandlePeerToPeer();
			}
		}
		else
		{
			HandleConnect();
		}
	}
	
	/// <summary>
	/// Only "Table" is handled; other object names are ignored.
	/// </summary>
	public virtual void ChangeTexture(string @object, string texture)
	{
		if (@object == "Table")
		{
			SelectTable(texture);
		}
	}

	/// <summary>
	/// Copies the bottom-left 188 by 512 pixels of the named resource texture into tableRect of the
	/// table's current texture and uploads the change. The name is stored even when either texture
	/// cannot be found.
	/// </summary>
	public virtual void SelectTable (string tableToLoad) 
	{
		MeshRenderer tableMeshRenderer = GameObject.Find("BasementMeshController").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		Texture2D myTextureToChange = tableMeshRenderer.material.mainTexture as Texture2D;
		Texture2D textureToLoad = Resources.Load(tableToLoad) as Texture2D;
		
		if (textureToLoad != null && myTextureToChange != null)
		{
			myTextureToChange.SetPixels(System.Convert.ToInt32(tableRect.x), System.Convert.ToInt32(tableRect.y),
				System.Convert.ToInt32(tableRect.width), System.Convert.ToInt32(tableRect.height), 
				textureToLoad.GetPixels(0, 0, System.Convert.ToInt32(tableRect.width), System.Convert.ToInt32(tableRect.height)));
			myTextureToChange.Apply();
		}
		myTable = tableToLoad;
	}
	
	/// <summary>
	/// Goes to the lobby if SetForfeit(true) was called, clearing that flag; otherwise moves the
	/// game to "Forfeited".
	/// </summary>
	public virtual void Forfeit () 
	{
		if (didIForfeit)
		{
		gameController.SetGameState("Lobby");
			didIForfeit = false;
		}
		else
		{
			gameController.SetGameState("Forfeited");
		}
	}

	public virtual void SetForfeit(bool did)
	{
		didIForfeit = did;
	}

	public virtual void SetIsProcessing(bool proc)
	{
		isProcessing = proc;
	}

	public virtual bool IsProcessing()
	{
		return isProcessing;
	}
	
	public virtual bool IsServer()
	{
	   return isServer;
	}

	public virtual void Main()
	{	
		
	}
}
