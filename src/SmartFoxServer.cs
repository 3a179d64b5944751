/*
 * Connects the game's rule logic to a SmartFoxServer 2X room. Most Message methods apply an action
 * to the local GameRules and then send it as a delimiter-joined string to the room extension's
 * SendPackedString command. Incoming extension responses carry those strings back, and
 * CallFromPackedData splits them and calls the matching GameRules method, so sender and receiver
 * must agree on field order. FixedUpdate pumps the SmartFox event queue while the game is in a
 * networked state, attaching the join, extension, creation-error and user-count handlers on first
 * use. Continuous ball updates are rate-limited by a timer advanced in Update, while turn and
 * match events go over TCP every time.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Sfs2X.Requests;
using Sfs2X.Logging;

/// <summary>
/// Network transport for matches played across devices. It takes the shared connection from
/// SmartFoxConnection and talks to the room extension named by extName and extClass.
/// </summary>
[System.Serializable]
public class SmartFoxServer : Protocol
{
	/// <summary>
	/// Seconds since the last reset. Update zeroes it once it exceeds sendTime, and the UDP update
	/// messages are only sent while it is above sendTime.
	/// </summary>
	private float                   sendTimer;
	/// <summary>
	/// Throttle window in seconds for UDP updates. At 60 frames per second deltaTime is about
	/// 0.0167, so the timer first passes 0.2 after 13 frames (about 0.217). Sends are allowed until
	/// the next Update resets it, which gives roughly five send windows per second.
	/// </summary>
	private float                   sendTime = .2f;
	/// <summary>
	/// Status text for the create-server and waiting screens, read through GetCreateServerError.
	/// CreateServer, OnCreateRoomError and HandleCountChange set it.
	/// </summary>
	private string                  errorMessage;
	private string                  myName;
	/// <summary>
	/// Field separator for PackData and for the Regex.Split in CallFromPackedData. Because it is
	/// used as a regex pattern, a replacement containing regex metacharacters would change how
	/// incoming messages split. No packed field may contain it, or every later index on the
	/// receiving side shifts.
	/// </summary>
	private string                  delimiter = ";";
	private GameController          gameController;
	private GameRules               gameRules;
	
	/// <summary>
	/// True once the handlers are attached and the event queue is being pumped. UnInit clears it so
	/// that FixedUpdate sets everything up again.
	/// </summary>
	private bool                    running;
	/// <summary>
	/// While true, the next pumping tick re-reads the shared connection before it clears this flag.
	/// </summary>
	private bool                    firstRun = true;
	
	/// <summary>
	/// Only the room-id accessors store and return this. Send and CallFromPackedData use
	/// smartFox.LastJoinedRoom instead.
	/// </summary>
	private int                     roomId;
	public static string extName = "beerpong";
	/// <summary>
	/// CreateServer passes these to RoomExtension, so each game room it creates carries the
	/// extension that receives the SendPackedString requests.
	/// </summary>
	public static string extClass = "com.melvoza.beerpong.BeerPongExtension";
	/// <summary>
	/// Prevents AddEventListeners from registering the same handlers twice. UnInit clears it after
	/// RemoveAllEventListeners.
	/// </summary>
	private bool                    hasEventListeners = false;
	
	private SmartFox                smartFox;
	/// <summary>
	/// Passed to the SmartFox constructor in Init as its debug flag.
	/// </summary>
	private bool                    useDebug = false;

	/// <summary>
	/// Finds the two scene objects by name. If either GameObject.Find returns null, the
	/// GetComponent call throws, so objects named GameControl and GameRules must exist when this
	/// component wakes.
	/// </summary>
	public override void Awake ()
	{
		myName = gameObject.name;
		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController))as GameController ;
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules))as GameRules ;
	}
	/// <summary>
	/// Clears existing handlers and flags through UnInit, then reuses the shared connection if it
	/// is initialized or builds a new SmartFox client. FixedUpdate later reassigns smartFox from
	/// SmartFoxConnection.Connection before it pumps events.
	/// </summary>
	public virtual void Init ()
	{
		UnInit();
		if (SmartFoxConnection.IsInitialized)
		{
			smartFox = SmartFoxConnection.Connection;
		}
		else
		{
			// The socket policy is prefetched only on the path that creates a new client.
			Security.PrefetchSocketPolicy("203.0.113.12", 27015);
			smartFox = new SmartFox(useDebug);
		}
	}
	/// <summary>
	/// Removes every handler from the current client and resets the flags. The next FixedUpdate in
	/// a networked state then re-reads the connection and registers the handlers again.
	/// </summary>
	public virtual void UnInit()
	{
		if (smartFox != null)
		{
			smartFox.RemoveAllEventListeners();
			hasEventListeners = false;
		}
		
		running = false;
		firstRun = true;
	}
	public virtual void SetCurrentRoom (int id)
	{
		roomId = id;
	}
	public virtual void SetRoomId (int id)
	{
		roomId = id;
	}
	public virtual int GetRoomId ()
	{
		return roomId;
	}
	public override string GetName ()
	{
		return myName;
	}
	public override void Start ()
	{}
	/// <summary>
	/// Advances the send throttle. The reset comes before the add, so after a reset the timer holds
	/// this frame's deltaTime rather than zero.
	/// </summary>
	public virtual void Update ()
	{
		if (sendTimer > sendTime)
			sendTimer = 0;
		sendTimer += Time.deltaTime;
	}
	public virtual void FixedUpdate()
	{
		// ProcessEvents is only called in the Playing, WaitingForPlayers and Lobby states. In any
		// other state, for example Disconnected, none of this class's handlers are dispatched from
		// here.
		if (gameController.GetGameState () == "Playing" || gameController.GetGameState () == "WaitingForPlayers" || gameController.GetGameState () == "Lobby")
		{
			if (running)
			{
				// This is the second tick after setup. AddEventListeners returns at once because
				// the setup branch already set hasEventListeners, so this path re-reads the shared
				// connection and then clears firstRun.
				if (firstRun)
				{
					smartFox = SmartFoxConnection.Connection;
					AddEventListeners();
					smartFox.ProcessEvents();
					firstRun = false;
				}
				else if (smartFox != null)
				{
					smartFox.ProcessEvents();
				}
				else
				{
					// This branch is reached only when smartFox is null while running. The shared
					// connection is read again before pumping.
					smartFox = SmartFoxConnection.Connection;
					smartFox.ProcessEvents();
				}
			}
			else
			{
				// Until a shared connection exists nothing is processed; once it does, the listeners
				// are attached before the queued events are handed out.
				smartFox = SmartFoxConnection.Connection;
				if (smartFox != null)
				{
					AddEventListeners();
					smartFox.ProcessEvents();
					// firstRun stays true so that the next tick takes the first-run branch.
					firstRun = true;
					running = true;
				}
			}
		}
	}
	/// <summary>
	/// Registers the four handlers once per client. hasEventListeners turns later calls from
	/// FixedUpdate into no-ops.
	/// </summary>
	public virtual void AddEventListeners()
	{
		if (hasEventListeners)
			return;
		smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoin);
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		smartFox.AddEventListener(SFSEvent.ROOM_CREATION_ERROR, OnCreateRoomError);
		smartFox.AddEventListener(SFSEvent.USER_COUNT_CHANGE, HandleCountChange);
		hasEventListeners = true;
	}
	public virtual void OnJoin(BaseEvent evt)
	{
		
	}
	/// <summary>
	/// Reacts only to count changes in the game room this client last joined. With two users the
	/// match starts through HandlePeerToPeer. If the count drops while Playing, for example when
	/// the opponent leaves and UserCount becomes 1, the game is marked Disconnected. Any other
	/// count outside Playing leaves the waiting message in place.
	/// </summary>
	public virtual void HandleCountChange(BaseEvent evt)
	{
		Room room = evt.Params["room"] as Room;
		if(room != null && smartFox != null && smartFox.LastJoinedRoom != null && room.IsGame && room.Id == smartFox.LastJoinedRoom.Id)
		{
			Debug.Log ("HERE!!!");
			errorMessage = "Waiting For Player To Join.";
			if(room.UserCount == 2)
			{
				errorMessage = "Starting.";
				gameRules.HandlePeerToPeer();
			}
			else if (gameController.GetGameState () == "Playing")
			{
				errorMessage = "Disconnected.";
				MessageDisconnected();
			}
		}
	}
	public virtual void UnsubscribeDelegates()
	{}	
	#region Send Messages
	
	/// <summary>
	/// The action is applied locally first and then sent to the other player with mode Others over
	/// TCP. The receiver runs the same GameRules call in CallFromPackedData, so each device calls
	/// it once.
	/// </summary>
	public override void MessageCreateOverTimeGame(string winnerName, string loserName)
	{
		gameRules.CreateOverTimeGame(winnerName, loserName);
		Send(PackData(new string[] { "CreateOverTimeGame", winnerName, loserName}), "Others", "TCP");
	}
	public override void MessagePlayerReceive(bool isDone, bool isThrown, bool wasSwatted, bool didBounce, Vector3 position)
	{
		// The local call always happens, but the network copy is sent only while the throttle
		// timer is above sendTime, so the peer receives a sampled stream over UDP. bool.ToString
		// writes True or False, which bool.Parse reads back. Floats use the invariant culture, so
		// 1.5 is written as 1.5 and not 1,5 on devices with a comma decimal separator.
		gameRules.PlayerReceive(isDone, isThrown, wasSwatted, didBounce, position);
		if(sendTimer > sendTime)
			Send(PackData(new string[] { "PlayerReceive", isDone.ToString(), isThrown.ToString(), wasSwatted.ToString(), didBounce.ToString(), position.x.ToString(CultureInfo.InvariantCulture), position.y.ToString(CultureInfo.InvariantCulture), position.z.ToString(CultureInfo.InvariantCulture)}), "Others", "UDP");
	}
	public override void MessageUpdateBallPosition(Vector3 position, Quaternion rotation, Vector3 velocity, Vector3 angularVelocity, float time)
	{
		gameRules.UpdateBallPosition(position, rotation, velocity, angularVelocity, time);
		// Packs 14 values after the command name, in this order: position xyz, rotation xyzw,
		// velocity xyz, angular velocity xyz, time. CallFromPackedData reads them as ls[1] to
		// ls[14] in the same order.
		if(sendTimer > sendTime)
			Send(PackData(new string[] { "UpdateBallPosition", position.x.ToString(CultureInfo.InvariantCulture), position.y.ToString(CultureInfo.InvariantCulture), position.z.ToString(CultureInfo.InvariantCulture), rotation.x.ToString(CultureInfo.InvariantCulture), rotation.y.ToString(CultureInfo.InvariantCulture), rotation.z.ToString(CultureInfo.InvariantCulture), rotation.w.ToString(CultureInfo.InvariantCulture), velocity.x.ToString(CultureInfo.InvariantCulture), velocity.y.ToString(CultureInfo.InvariantCulture), velocity.z.ToString(CultureInfo.InvariantCulture), angularVelocity.x.ToString(CultureInfo.InvariantCulture), angularVelocity.y.ToString(CultureInfo.InvariantCulture), angularVelocity.z.ToString(CultureInfo.InvariantCulture), time.ToString(CultureInfo.InvariantCulture) }), "Others", "UDP");
	}
	public override void MessageHolding(Vector3 position)
	{
		gameRules.Holding(position);
		// Held-ball positions are throttled and sent over UDP in the same way as the other
		// continuous updates.
		if(sendTimer > sendTime)
			Send(PackData(new string[] { "Holding", position.x.ToString(CultureInfo.InvariantCulture), position.y.ToString(CultureInfo.InvariantCulture), position.z.ToString(CultureInfo.InvariantCulture) }), "Others", "UDP");
	}
	/// <summary>
	/// No local GameRules call is made and the mode is All. The throw therefore only takes effect
	/// on this device if the extension delivers the All-mode message back to the sender and
	/// CallFromPackedData handles it.
	/// </summary>
	public override void MessageThrowBall(string playerName, Vector3 force, Vector3 position, float time)
	{
		Send(PackData(new string[] { "ThrowBall", playerName, force.x.ToString(CultureInfo.InvariantCulture), force.y.ToString(CultureInfo.InvariantCulture), force.z.ToString(CultureInfo.InvariantCulture), position.x.ToString(CultureInfo.InvariantCulture), position.y.ToString(CultureInfo.InvariantCulture), position.z.ToString(CultureInfo.InvariantCulture), time.ToString(CultureInfo.InvariantCulture) }), "All", "TCP");
	}
	public override void MessageSwatBall(Vector3 force)
	{
		// Like ThrowBall, this sends with mode All and makes no local call.
		Send(PackData(new string[] { "SwatBall", force.x.ToString(CultureInfo.InvariantCulture), force.y.ToString(CultureInfo.InvariantCulture), force.z.ToString(CultureInfo.InvariantCulture) }), "All", "TCP");
	}
	public override void MessageSinkCup(string throwerName, string opponentName, string cupName, bool wasFromThrow)
	{
		gameRules.SinkCup(throwerName, opponentName, cupName, wasFromThrow);
		// Unlike the ball updates, this is not throttled, so every sunk cup is sent to the peer.
		Send(PackData(new string[] { "SinkCup", throwerName, opponentName, cupName, wasFromThrow.ToString() }), "Others", "TCP");
	}
	public override void MessageSetUpMatch(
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
		bool playerIsHuman4)
	{
		gameRules.SetUpMatch(
			cupStyle,
			numberOfPlayers,
			playerReracks1,
			playerReracks2,
			playerReracks3,
			playerReracks4,
			playerAIDifficulty1,
			playerAIDifficulty2,
			playerAIDifficulty3,
			playerAIDifficulty4,
			playerIsHuman1,
			playerIsHuman2,
			playerIsHuman3,
			playerIsHuman4);
		// Packs cupStyle, numberOfPlayers, four rerack counts, four AI difficulties and four human
		// flags. The receiver parses ls[1] to ls[10] as ints and ls[11] to ls[14] as bools, so
		// this order must match.
		Send(PackData(new string[] {  "SetUpMatch",
			cupStyle.ToString(),
			numberOfPlayers.ToString(),
			playerReracks1.ToString(),
			playerReracks2.ToString(),
			playerReracks3.ToString(),
			playerReracks4.ToString(),
			playerAIDifficulty1.ToString(),
			playerAIDifficulty2.ToString(),
			playerAIDifficulty3.ToString(),
			playerAIDifficulty4.ToString(),
			playerIsHuman1.ToString(),
			playerIsHuman2.ToString(),
			playerIsHuman3.ToString(),
			playerIsHuman4.ToString() }),
		"Others", "TCP");
	}
	public override void MessageLostTheGame(string target)
	{
		gameRules.LostTheGame(target);
		Send(PackData(new string[] {  "LostTheGame", target }),
		     "Others", "TCP");
	}
	public override void MessageWonTheGame(string target)
	{
		gameRules.WonTheGame(target);
		Send(PackData(new string[] {  "WonTheGame", target }),
		     "Others", "TCP");
	}
	public override void MessageEndTurn(string target)
	{
		gameRules.EndTurn(target);
		Send(PackData(new string[] {  "EndTurn", target }),
		     "Others", "TCP");
	}
	public override void MessageStartTurn(string target)
	{
		gameRules.StartTurn(target);
		Send(PackData(new string[] {  "StartTurn", target }),
		     "Others", "TCP");
	}
	public override void MessageShootRebuttleShots(string target)
	{
		gameRules.ShootRebuttleShots(target);
		Send(PackData(new string[] {  "ShootRebuttleShots", target }),
		     "Others", "TCP");
	}
	public override void MessageResetShotCount(string target)
	{
		gameRules.ResetShotCount(target);
		Send(PackData(new string[] {  "ResetShotCount", target }),
		     "Others", "TCP");
	}
	public override void MessageGotBounceTableShot(string target)
	{
		gameRules.GotBounceTableShot(target);
		Send(PackData(new string[] {  "GotBounceTableShot", target }),
		     "Others", "TCP");
	}
	public override void MessageIgnoreCupsWithTag(string target)
	{
		gameRules.IgnoreCupsWithTag(target);
		Send(PackData(new string[] {  "IgnoreCupsWithTag", target }),
		     "Others", "TCP");
	}
	public override void MessageResetForTurn(Vector3 position)
	{
		gameRules.ResetForTurn(position);
		// The turn-reset position is packed with the invariant culture, matching the float.Parse
		// calls on the receiving side.
		Send(PackData(new string[] {  "ResetForTurn", position.x.ToString(CultureInfo.InvariantCulture), position.y.ToString(CultureInfo.InvariantCulture), position.z.ToString(CultureInfo.InvariantCulture) }),
		     "Others", "TCP");
	}
	public override void MessageRerack(string target)
	{
		gameRules.Rerack(target);
		Send(PackData(new string[] {  "Rerack", target }),
		     "Others", "TCP");
	}
	public override void MessageSetState(string state)
	{
		gameRules.SetState(state);
		Send(PackData(new string[] {  "SetState", state }),
		     "Others", "TCP");
	}
	public override void MessageSetWinnerAndLoser(string winnerName, string loserName)
	{
		gameRules.SetWinnerAndLoser(winnerName, loserName);
		Send(PackData(new string[] {  "SetWinnerAndLoser", winnerName, loserName }),
		     "Others", "TCP");
	}
	public override void MessageAddGameInfo(string message, bool immediate)
	{
		gameRules.AddGameInfo(message, immediate);
		// The message text must not contain the delimiter. If it does, ls[2] on the receiving side
		// is a fragment of the text, bool.Parse throws FormatException, and CallFromPackedData
		// logs the message and drops it.
		Send(PackData(new string[] {  "AddGameInfo", message, immediate.ToString() }),
		     "Others", "TCP");
	}
	public override void MessageChangeTexture(string @object, string texture)
	{
		gameRules.ChangeTexture(@object, texture);
		Send(PackData(new string[] {  "ChangeTexture", @object, texture }),
		     "Others", "TCP");
	}
	public override void MessageSetPlayerNameAndScore(string gameObjectName, string playerName, int score)
	{
		gameRules.SetPlayerNameAndScore(gameObjectName, playerName, score);
		// Score is written with int.ToString and read back with int.Parse from ls[3].
		Send(PackData(new string[] {  "SetPlayerNameAndScore", gameObjectName, playerName, score.ToString() }),
		     "Others", "TCP");
	}
	public override void MessageSetGameOver(int rightPlayer1score,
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
	                                        int leftPlayer1excellentShots)
	{
		// Sends both players' end-of-game stats with mode All and no local call. Each side is a
		// block of 16 values, and the seventh value in each block is a bool, so the receiver
		// parses ls[7] and ls[23] with bool.Parse and the rest as ints.
		Send(PackData(new string[] {
			"SetGameOver",
			rightPlayer1score.ToString(),
			rightPlayer1gamesPlayed.ToString(),
			rightPlayer1gamesWon.ToString(),
			rightPlayer1overTimesPlayed.ToString(),
			rightPlayer1overTimesWon.ToString(),
			rightPlayer1lastComputerVS.ToString(),
			rightPlayer1lastComputerWin.ToString(),
			rightPlayer1shots.ToString(),
			rightPlayer1lobShots.ToString(),
			rightPlayer1lobSuccessShots.ToString(),
			rightPlayer1throwShots.ToString(),
			rightPlayer1throwSuccessShots.ToString(),
			rightPlayer1bounceShots.ToString(),
			rightPlayer1bounceSuccessShots.ToString(),
			rightPlayer1greatShots.ToString(),
			rightPlayer1excellentShots.ToString(),
			leftPlayer1score.ToString(),
			leftPlayer1gamesPlayed.ToString(),
			leftPlayer1gamesWon.ToString(),
			leftPlayer1overTimesPlayed.ToString(),
			leftPlayer1overTimesWon.ToString(),
			leftPlayer1lastComputerVS.ToString(),
			leftPlayer1lastComputerWin.ToString(),
			leftPlayer1shots.ToString(),
			leftPlayer1lobShots.ToString(),
			leftPlayer1lobSuccessShots.ToString(),
			leftPlayer1throwShots.ToString(),
			leftPlayer1throwSuccessShots.ToString(),
			leftPlayer1bounceShots.ToString(),
			leftPlayer1bounceSuccessShots.ToString(),
			leftPlayer1greatShots.ToString(),
			leftPlayer1excellentShots.ToString() }),
		     "All", "TCP");
	}
	public override void MessageSetOpponentIsServer(bool @is, float t)
	{
		// No local call is made; only the peer receives the flag and time.
		Send(PackData(new string[] {  "SetOpponentIsServer", @is.ToString(),
			                              t.ToString(CultureInfo.InvariantCulture) }),
		     "Others", "TCP");
	}
	#endregion
	/// <summary>
	/// The packed string is expected under msg inside params. A response without params, or without
	/// msg, is ignored.
	/// </summary>
	public virtual void OnExtensionResponse(BaseEvent evt)
	{
		string    cmd = evt.Params["cmd"].ToString();
		ISFSObject params_ = evt.Params["params"] as SFSObject;
		if (params_ == null)
			return;
		
		string message = params_.GetUtfString("msg");
		if (message == null)
			return;
		
		CallFromPackedData(message);
	}
	public virtual void Send(string message)
	{
		Send(message, "All", "TCP");
	}
	/// <summary>
	/// Sends nothing unless the client has joined a game room. The message and its RPCMode go in an
	/// SFSObject to the SendPackedString extension command in that room. The last ExtensionRequest
	/// argument selects UDP, so TCP passes false and UDP passes true.
	/// </summary>
	public virtual void Send(string message, string mode, string protocol)
	{
		if (smartFox == null || smartFox.LastJoinedRoom == null || !smartFox.LastJoinedRoom.IsGame)
			return;
		
		Room currentRoom = smartFox.LastJoinedRoom;
		
		ISFSObject params_ = new SFSObject();
		params_.PutUtfString("msg", message);
		params_.PutUtfString("RPCMode", mode);
		ExtensionRequest request = null;
		if(protocol == "TCP")
			request = new ExtensionRequest("SendPackedString", params_, currentRoom, false);
		else if(protocol == "UDP")
			request = new ExtensionRequest("SendPackedString", params_, currentRoom, true);
		
		smartFox.Send(request);
	}
	/// <summary>
	/// Appends the delimiter after every element, including the last, so {"EndTurn", "P1"} becomes
	/// EndTurn;P1; with a trailing separator. An empty array yields an empty string.
	/// </summary>
	public virtual string PackData(string[] strings)
	{
		string message = string.Empty;
		foreach(string s in strings)
			message += s + delimiter;
		return message;
	}
	/// <summary>
	/// Ignores input unless a game room is joined, then splits on the delimiter and dispatches on
	/// the first field. The trailing separator from PackData leaves an empty last element:
	/// EndTurn;P1; splits into EndTurn, P1 and an empty string, which no branch reads.
	/// </summary>
	public virtual void CallFromPackedData(string packedData)
	{
		if (packedData == null || smartFox == null || smartFox.LastJoinedRoom == null || !smartFox.LastJoinedRoom.IsGame)
			return;
		
		string[] ls = Regex.Split(packedData, delimiter);
		// Field indexes follow the order in which each Message method packs them. A message that
		// is too short raises IndexOutOfRangeException, and a bad number or flag raises
		// FormatException or OverflowException; all three are caught below.
		try
		{
			if(ls[0] == "CreateOverTimeGame")
				gameRules.CreateOverTimeGame(ls[1], ls[2]);
			else if(ls[0] == "PlayerReceive")
				gameRules.PlayerReceive(bool.Parse(ls[1]), bool.Parse(ls[2]), bool.Parse(ls[3]), bool.Parse(ls[4]), new Vector3(float.Parse(ls[5], CultureInfo.InvariantCulture), float.Parse(ls[6], CultureInfo.InvariantCulture), float.Parse(ls[7], CultureInfo.InvariantCulture)));
			else if(ls[0] == "UpdateBallPosition")
				gameRules.UpdateBallPosition(new Vector3(float.Parse(ls[1], CultureInfo.InvariantCulture), float.Parse(ls[2], CultureInfo.InvariantCulture), float.Parse(ls[3], CultureInfo.InvariantCulture)), new Quaternion(float.Parse(ls[4], CultureInfo.InvariantCulture), float.Parse(ls[5], CultureInfo.InvariantCulture), float.Parse(ls[6], CultureInfo.InvariantCulture), float.Parse(ls[7], CultureInfo.InvariantCulture)), new Vector3(float.Parse(ls[8], CultureInfo.InvariantCulture), float.Parse(ls[9], CultureInfo.InvariantCulture), float.Parse(ls[10], CultureInfo.InvariantCulture)), new Vector3(float.Parse(ls[11], CultureInfo.InvariantCulture), float.Parse(ls[12], CultureInfo.InvariantCulture), float.Parse(ls[13], CultureInfo.InvariantCulture)), float.Parse(ls[14], CultureInfo.InvariantCulture));
			else if(ls[0] == "Holding")
				gameRules.Holding(new Vector3(float.Parse(ls[1], CultureInfo.InvariantCulture), float.Parse(ls[2], CultureInfo.InvariantCulture), float.Parse(ls[3], CultureInfo.InvariantCulture)));
			else if(ls[0] == "ThrowBall")
				gameRules.ThrowBall(ls[1], new Vector3(float.Parse(ls[2], CultureInfo.InvariantCulture), float.Parse(ls[3], CultureInfo.InvariantCulture), float.Parse(ls[4], CultureInfo.InvariantCulture)), new Vector3(float.Parse(ls[5], CultureInfo.InvariantCulture), float.Parse(ls[6], CultureInfo.InvariantCulture), float.Parse(ls[7], CultureInfo.InvariantCulture)), float.Parse(ls[8], CultureInfo.InvariantCulture));
			else if(ls[0] == "SwatBall")
				gameRules.SwatBall(new Vector3(float.Parse(ls[1], CultureInfo.InvariantCulture), float.Parse(ls[2], CultureInfo.InvariantCulture), float.Parse(ls[3], CultureInfo.InvariantCulture)));
			else if(ls[0] == "SinkCup")
				gameRules.SinkCup(ls[1], ls[2], ls[3], bool.Parse(ls[4]));
			else if(ls[0] == "SetUpMatch")
				gameRules.SetUpMatch(int.Parse(ls[1]), int.Parse(ls[2]), int.Parse(ls[3]), int.Parse(ls[4]), int.Parse(ls[5]), int.Parse(ls[6]), int.Parse(ls[7]), int.Parse(ls[8]), int.Parse(ls[9]), int.Parse(ls[10]), bool.Parse(ls[11]), bool.Parse(ls[12]), bool.Parse(ls[13]), bool.Parse(ls[14]));
			else if(ls[0] == "LostTheGame")
				gameRules.LostTheGame(ls[1]);
			else if(ls[0] == "WonTheGame")
				gameRules.WonTheGame(ls[1]);
			else if(ls[0] == "EndTurn")
				gameRules.EndTurn(ls[1]);
			else if(ls[0] == "StartTurn")
				gameRules.StartTurn(ls[1]);
			else if(ls[0] == "ShootRebuttleShots")
				gameRules.ShootRebuttleShots(ls[1]);
			else if(ls[0] == "ResetShotCount")
				gameRules.ResetShotCount(ls[1]);
			else if(ls[0] == "GotBounceTableShot")
				gameRules.GotBounceTableShot(ls[1]);
			else if(ls[0] == "IgnoreCupsWithTag")
				gameRules.IgnoreCupsWithTag(ls[1]);
			else if(ls[0] == "ResetForTurn")
				gameRules.ResetForTurn(new Vector3(float.Parse(ls[1], CultureInfo.InvariantCulture), float.Parse(ls[2], CultureInfo.InvariantCulture), float.Parse(ls[3], CultureInfo.InvariantCulture)));
			else if(ls[0] == "Rerack")
				gameRules.Rerack(ls[1]);
			else if(ls[0] == "SetState")
				gameRules.SetState(ls[1]);
			else if(ls[0] == "SetWinnerAndLoser")
				gameRules.SetWinnerAndLoser(ls[1], ls[2]);
			else if(ls[0] == "AddGameInfo")
				gameRules.AddGameInfo(ls[1], bool.Parse(ls[2]));
			else if(ls[0] == "SetPlayerNameAndScore")
				gameRules.SetPlayerNameAndScore(ls[1], ls[2], int.Parse(ls[3]));
			else if(ls[0] == "ChangeTexture")
				gameRules.ChangeTexture(ls[1], ls[2]);
			else if(ls[0] == "SetGameOver")
			{
				// Applies the final stats, then leaves the finished game room by joining The Lobby
				// with the current room id as the room to leave.
				gameRules.SetGameOver(int.Parse(ls[1]),
				                      int.Parse(ls[2]),
				                      int.Parse(ls[3]),
				                      int.Parse(ls[4]),
				                      int.Parse(ls[5]),
				                      int.Parse(ls[6]),
				                      bool.Parse(ls[7]),
				                      int.Parse(ls[8]),
				                      int.Parse(ls[9]),
				                      int.Parse(ls[10]),
				                      int.Parse(ls[11]),
				                      int.Parse(ls[12]),
				                      int.Parse(ls[13]),
				                      int.Parse(ls[14]),
				                      int.Parse(ls[15]),
				                      int.Parse(ls[16]),
				                      int.Parse(ls[17]),
				                      int.Parse(ls[18]),
				                      int.Parse(ls[19]),
				                      int.Parse(ls[20]),
				                      int.Parse(ls[21]),
				                      int.Parse(ls[22]),
				                      bool.Parse(ls[23]),
				                      int.Parse(ls[24]),
				                      int.Parse(ls[25]),
				                      int.Parse(ls[26]),
				                      int.Parse(ls[27]),
				                      int.Parse(ls[28]),
				                      int.Parse(ls[29]),
				                      int.Parse(ls[30]),
				                      int.Parse(ls[31]),
				                      int.Parse(ls[32]));
				smartFox.Send( new JoinRoomRequest("The Lobby", null, smartFox.LastJoinedRoom.Id));
			}
			else if(ls[0] == "SetOpponentIsServer")
				gameRules.SetOpponentIsServer(bool.Parse(ls[1]), float.Parse(ls[2], CultureInfo.InvariantCulture));
			else if(ls[0] == "Forfeit")
				gameRules.Forfeit();
			else
				Debug.Log ("ERROR:" + packedData + "  [" + ls[0] + "]");
		}
		catch (Exception e)
		{
			// Only the three parsing failures are logged and dropped. Any other exception, such as
			// one thrown inside a GameRules method, is rethrown by the bare throw with its stack
			// intact.
			if (!(e is IndexOutOfRangeException || e is FormatException || e is OverflowException))
				throw;
			Debug.Log ("ERROR:" + packedData + "  [" + ls[0] + "]");
		}
	}
	public override bool UsesMoreThanOneDevice()
	{
		return true;
	}
	/// <summary>
	/// Looks up the GameController by name again instead of using the field, then sets the
	/// Disconnected state. That state is not in FixedUpdate's list, so event pumping stops
	/// afterwards.
	/// </summary>
	public override void MessageDisconnected()
	{
		GameController gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController))as GameController ;
		gameController.SetGameState("Disconnected");
	}
	/// <summary>
	/// Marks the forfeit locally, then sends a Forfeit message with no fields and mode All.
	/// Receivers call GameRules.Forfeit through CallFromPackedData.
	/// </summary>
	public override void MessageForfeit()
	{
		gameRules.SetForfeit(true);
		Send(PackData(new string[] {  "Forfeit"}), "All", "TCP");
	}
	public override void MessageDisconnect()
	{}
	/// <summary>
	/// Joins The Lobby and leaves the last joined room if there is one. Does nothing when there is
	/// no client.
	/// </summary>
	public override void JoinLobby()
	{
		if(smartFox != null && smartFox.LastJoinedRoom != null)
			smartFox.Send( new JoinRoomRequest("The Lobby", null, smartFox.LastJoinedRoom.Id) );
		else if(smartFox != null)
		{
			smartFox.Send( new JoinRoomRequest("The Lobby", null) );
		}
	}
	public override void SetIsConnected(bool @is)
	{

	}
	public override bool IsConnected()
	{
		return false;
	}
	public override string GetFriendlyName()
	{
		return "Smart Fox Server 2";
	}
	/// <summary>
	/// Creates and auto-joins a game room for two users with the extension attached, leaving the
	/// current room. Sets the server flag on GameRules before sending the request.
	/// </summary>
	public override void CreateServer(string roomName, string password)
	{
		errorMessage = "Creating Server.";
		gameRules.SetIsServer(true);
		
		// An empty name becomes the user's name followed by " game". A null name is kept, so only
		// the prefix below remains.
		if(roomName != null && roomName.Equals(string.Empty))
			roomName = smartFox.MySelf.Name + " game";
		// Prefixes the last six characters of the product name, so product name ABCDEFGHIJ and
		// "host game" give EFGHIJhost game. A product name shorter than six characters makes
		// Substring throw ArgumentOutOfRangeException.
		roomName = GameController.GetProductName().Substring(GameController.GetProductName().Length - 6, 6) + roomName;
		
		// IsGame must be true, because Send, CallFromPackedData and HandleCountChange all act only
		// in game rooms. MaxUsers 2 lets HandleCountChange treat a count of two as a full match.
		RoomSettings settings = new RoomSettings(roomName);
		settings.GroupId = "game";
		settings.IsGame = true;
		settings.MaxUsers = 2;
		settings.MaxSpectators = 0;
		settings.Extension = new RoomExtension(extName, extClass);
		
		smartFox.Send(new CreateRoomRequest(settings, true, smartFox.LastJoinedRoom));
	}
	/// <summary>
	/// Records the failure status and logs the server's errorMessage parameter. The server flag
	/// that CreateServer set on GameRules is left as it is.
	/// </summary>
	public virtual void OnCreateRoomError(BaseEvent evt)
	{
		errorMessage = "Could Not Create Server.";
		string error = evt.Params["errorMessage"].ToString();
		Debug.Log ("Room creation error; the following error occurred: " + error);
	}
	public override string GetCreateServerError()
	{
		return errorMessage;
	}
	
	public override void Main()
	{}
}
