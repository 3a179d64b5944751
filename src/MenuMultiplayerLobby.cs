/*
 * A lobby menu for online play, drawn with Unity's immediate-mode GUI on top of a SmartFox client.
 * OnGUI works as a state machine: connect, log in, set up UDP, then join or create a lobby chat
 * room, and finally draw the user list, the room and game lists and the chat box. The server's
 * replies come back through the registered On... handlers. FixedUpdate pumps the client's event
 * queue, and Update drives the chat rate limit, the periodic room-list refresh and the animated
 * status dots. Reset tears the connection down and OnEnable calls it, so each time the menu is
 * shown the sequence starts again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Boo.Lang.Runtime;
using UnityEngine;
using Sfs2X;
using Sfs2X.Protocol;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;

[Serializable]
public class MenuMultiplayerLobby : Menu {
	/// <summary>
	/// Number used in the name of a lobby room this client creates; Reset sets it to 1 and
	/// JoinOrCreateLobby increments it before use, so the first created lobby ends in 2.
	/// </summary>
	private	int	joinLobbyAttempts;

	/// <summary>
	/// Raised each time SetupRoomList looks for a lobby while not in a room, and set back to zero
	/// when a lobby room is created.
	/// </summary>
	private	int	currentAttempts;

	private	int	maxAttemptsBeforeCreate	= 1;

	private	string	currentJoinAttemptName	= string.Empty;

	/// <summary>
	/// Middle part of a created lobby's name, between the six-character prefix and
	/// joinLobbyAttempts.
	/// </summary>
	private	string	lobbyRoomName	= "Room ";

	/// <summary>
	/// Seconds since the last periodic room-list refresh; Update compares it against
	/// refreshRoomsTime.
	/// </summary>
	private	float	refreshRoomsTimer;

	private	float	refreshRoomsTime	= 20;

	/// <summary>
	/// Cleared when the player picks an open game from the list.
	/// </summary>
	private	bool	isServer	= true;

	private	ProfileManager	profileManager;

	private	SmartFox	smartFox;

	/// <summary>
	/// SmartFox zone named in every LoginRequest.
	/// </summary>
	private	string	zone	= "SimpleChat";

	/// <summary>
	/// Host used both by Connect in OnGUI and by InitUDP in OnLogin.
	/// </summary>
	private	string	serverName	= "203.0.113.12";

	private	int	serverPort	= 27015;

	/// <summary>
	/// Status text shown under the lobby only while no room is active; it holds progress steps as
	/// well as server error messages.
	/// </summary>
	private	string	loginErrorMessage	= string.Empty;

	/// <summary>
	/// Guard that stops Reset from running again while a reset is already under way.
	/// </summary>
	private	bool	canReset	= true;

	/// <summary>
	/// Connection state flags read by OnGUI to pick the next step; the handlers, DoLogout and Reset
	/// set and clear them.
	/// </summary>
	private	bool	isLoggedIn;

	private	bool	isAttemptingToLogIn;

	private	bool	isJoining;

	private	bool	isConnected;

	private	bool	isAttemptingToConnect;

	/// <summary>
	/// Cleared by Exit so that OnGUI stops reconnecting while the logout runs.
	/// </summary>
	private	bool	shouldAttemptToConnect	= true;

	private	bool	isLoggingOut;

	/// <summary>
	/// Stays false for a few seconds after Reset, so an early connection loss does not switch the
	/// game to the disconnected state.
	/// </summary>
	private	bool	canDisconnect;

	/// <summary>
	/// Starts at 1 and rises on each login error; from the second attempt the suffix " (n)" is
	/// added to the login name so the retry uses a new name.
	/// </summary>
	private	int	joinAttempts	= 1;

	private	string	joinAttemptString	= string.Empty;

	/// <summary>
	/// Four entries per player, sent out by GetValues under keys numbered from 1.
	/// </summary>
	private	int[] playerAIDifficulty	= new int[]{
		0,
		0,
		0,
		0
	};

	private	bool[] playerIsHuman	= new bool[]{
		true,
		true,
		false,
		false
	};

	/// <summary>
	/// running and firstRun control when FixedUpdate starts pumping client events; see FixedUpdate.
	/// </summary>
	private	bool	running;

	private	bool	firstRun	= true;

	/// <summary>
	/// Chat log limit in lines; AddMessage drops the oldest line once numberOfMessages would go
	/// past it.
	/// </summary>
	private	int	maxMessages	= 35;

	private	string newMessage	= string.Empty;

	private	int	numberOfMessages;

	/// <summary>
	/// The whole chat log as one newline-separated string; AddMessage writes it and DrawChatBox
	/// reads it, both under messagesLocker.
	/// </summary>
	private	string messages	= string.Empty;

	/// <summary>
	/// A small budget for sending: each send uses one of maxSentMessages tokens, and Update gives
	/// one back every currentSentMessagesTime seconds.
	/// </summary>
	private	int	currentSentMessages;

	private	float	currentSentMessagesTimer;

	private	float	currentSentMessagesTime	= 3;

	private	int	maxSentMessages	= 4;

	private	object	messagesLocker	= new object();

	/// <summary>
	/// Room from the last ROOM_JOIN event; while it is null the lobby panels are hidden and only
	/// the status label is drawn.
	/// </summary>
	private	Room currentActiveRoom;

	private	Vector2 gameScrollPosition;

	private	Vector2 userScrollPosition;

	private	Vector2 chatScrollPosition;

	/// <summary>
	/// Index picked in the room selection grid, or -1; DrawRoomsList sets it back to -1 every
	/// frame, so a join is sent only in the frame of the click.
	/// </summary>
	private	int	roomSelection	= -1;

	/// <summary>
	/// Tab shown in the Rooms/Games grid: 0 lists chat rooms and 1 lists games.
	/// </summary>
	private	int	showRoomsSelection	= 1;

	/// <summary>
	/// Parallel arrays rebuilt by SetupRoomList; the same index in the Name, Full and Server arrays
	/// refers to the same room, and the Server entry holds the full room name used to join.
	/// </summary>
	private	string[] gameRoomNameStrings;

	private	string[] gameRoomFullStrings;

	private	string[] gameServerRoomStrings;

	private	string[] chatRoomNameStrings;

	private	string[] chatRoomFullStrings;

	private	string[] chatServerRoomStrings;

	/// <summary>
	/// Fill ratio of each chat room, from 0 to 1, with 1 used for a full room; JoinOrCreateLobby
	/// skips any room at 0.75 or above.
	/// </summary>
	private	float[] chatRoomCapacities;

	private	Rect windowRect;

	private	bool	showNewGameWindow;

	private	string	roomName	= string.Empty;

	private	int	numMaxUsers	= 4;

	private	SmartFoxServer sfsProtocol;

	private	GameRules gameRules;

	private	int	gamesInSession;

	private	float	commaTimer;

	private	float	commaTime	= 0.33f;

	private	int	commas;

	private	int	maxCommas	= 3;

	private	string commaString	= string.Empty;

	/// <summary>
	/// Each layout Rect array has five entries, one per screen-size layout, chosen by
	/// menuController.GetResolutionIndex() wherever it is drawn.
	/// </summary>
	private	Rect[] newGameButton	= new Rect[]{
		new Rect(-7.5f, -2.25f, 90, 48.75f),
		new Rect(-10, -3, 120, 65),
		new Rect(-17, 5, 170, 80),
		new Rect(-18.75f, -5.625f, 225, 121.875f),
		new Rect(-17, 22, 170, 80)
	};

	private	Rect[] usersTitle	= new Rect[]{
		new Rect(9, 33, 65.25f, 97.5f),
		new Rect(12, 44, 87, 130),
		new Rect(12, 74, 150, 270),
		new Rect(22.5f, 82.5f, 163.125f, 243.75f),
		new Rect(12, 74, 150, 270)
	};

	private	Rect[] usersScrollView	= new Rect[]{
		new Rect(8.25f, 25.5f, 67.5f, 118.5f),
		new Rect(11, 34, 90, 158),
		new Rect(11, 74, 150, 260),
		new Rect(20.625f, 63.75f, 168.75f, 296.25f),
		new Rect(11, 74, 150, 260)
	};

	private	Rect[] usersScrollBox	= new Rect[]{
		new Rect(0, 25.5f, 52.5f, 15),
		new Rect(0, 34, 70, 20),
		new Rect(0, 0, 80, 17),
		new Rect(0, 63.75f, 131.25f, 37.5f),
		new Rect(0, 0, 80, 17)
	};

	private	Rect[] usersLabel	= new Rect[]{
		new Rect(3.75f, 18, 120, 15),
		new Rect(5, 24, 160, 20),
		new Rect(5, 24, 160, 20),
		new Rect(9.375f, 45, 300, 37.5f),
		new Rect(5, 24, 160, 20)
	};

	private	Rect[] usersPageUp	= new Rect[]{
		new Rect(67.5f, 22.5f, 37.5f, 37.5f),
		new Rect(90, 30, 50, 50),
		new Rect(150, 56, 70, 70),
		new Rect(168.75f, 56.25f, 93.75f, 93.75f),
		new Rect(150, 56, 70, 70)
	};

	private	Rect[] usersPageDown	= new Rect[]{
		new Rect(67.5f, 105, 37.5f, 37.5f),
		new Rect(90, 140, 50, 50),
		new Rect(150, 295, 70, 70),
		new Rect(168.75f, 262.5f, 93.75f, 93.75f),
		new Rect(150, 295, 70, 70)
	};

	/// <summary>
	/// Only the height of each PageSpeed rect is used, as the scroll step added for every frame a
	/// RepeatButton is held down.
	/// </summary>
	private	Rect[] usersPageSpeed	= new Rect[]{
		new Rect(0, 0, 0, 7.5f),
		new Rect(0, 0, 0, 10),
		new Rect(0, 0, 0, 10),
		new Rect(0, 0, 0, 18.75f),
		new Rect(0, 0, 0, 24)
	};

	private	Rect[] roomsTitle	= new Rect[]{
		new Rect(90, 7.5f, 120, 37.5f),
		new Rect(120, 10, 160, 50),
		new Rect(200, 25, 190, 70),
		new Rect(225, 18.75f, 300, 93.75f),
		new Rect(200, 25, 190, 70)
	};

	private	Rect[] roomsBox	= new Rect[]{
		new Rect(97.5f, 33.75f, 112.5f, 97.5f),
		new Rect(130, 45, 150, 130),
		new Rect(210, 73, 210, 270),
		new Rect(243.75f, 84.375f, 281.25f, 243.75f),
		new Rect(210, 73, 210, 270)
	};

	private	Rect[] roomsScrollView	= new Rect[]{
		new Rect(97.5f, 30, 112.5f, 108),
		new Rect(135, 44, 150, 138),
		new Rect(220, 73, 210, 260),
		new Rect(255, 85, 270, 260),
		new Rect(220, 73, 210, 260)
	};

	private	Rect[] roomsScrollBox	= new Rect[]{
		new Rect(0, 0, 95.25f, 67.5f),
		new Rect(0, 0, 150, 90),
		new Rect(0, 0, 190, 100),
		new Rect(0, 0, 228, 160),
		new Rect(0, 0, 210, 100)
	};

	private	Rect[] roomsLabel	= new Rect[]{
		new Rect(3.75f, 33, 120, 37.5f),
		new Rect(5, 44, 133, 50),
		new Rect(30, 44, 160, 40),
		new Rect(9, 82, 270, 93),
		new Rect(30, 44, 160, 40)
	};

	private	Rect[] roomsPageUp	= new Rect[]{
		new Rect(202.5f, 22.5f, 37.5f, 37.5f),
		new Rect(270, 30, 50, 50),
		new Rect(410, 56, 70, 70),
		new Rect(506.25f, 56.25f, 93.75f, 93.75f),
		new Rect(410, 56, 70, 70)
	};

	private	Rect[] roomsPageDown	= new Rect[]{
		new Rect(202.5f, 105, 37.5f, 37.5f),
		new Rect(270, 140, 50, 50),
		new Rect(410, 295, 70, 70),
		new Rect(506.25f, 262.5f, 93.75f, 93.75f),
		new Rect(410, 295, 70, 70)
	};

	private	Rect[] roomsPageSpeed	= new Rect[]{
		new Rect(0, 0, 0, 15),
		new Rect(0, 0, 0, 20),
		new Rect(0, 0, 0, 10),
		new Rect(0, 0, 0, 37.5f),
		new Rect(0, 0, 0, 48)
	};

	private	Rect[] chatBoxTitle	= new Rect[]{
		new Rect(7.5f, 136.5f, 187.5f, 142.5f),
		new Rect(10, 182, 250, 190),
		new Rect(10, 350, 400, 310),
		new Rect(18.75f, 341.25f, 468.75f, 356.25f),
		new Rect(10, 350, 400, 310)
	};

	private	Rect[] chatBoxScrollView	= new Rect[]{
		new Rect(11.25f, 136.5f, 187.5f, 142.5f),
		new Rect(15, 182, 250, 190),
		new Rect(15, 350, 400, 310),
		new Rect(28.125f, 341.25f, 468.75f, 356.25f),
		new Rect(15, 350, 400, 310)
	};

	private	Rect[] chatBoxScrollBox	= new Rect[]{
		new Rect(0, 0, 172.5f, 11),
		new Rect(0, 0, 230, 15.5f),
		new Rect(0, 0, 390, 19),
		new Rect(0, 0, 431.25f, 23),
		new Rect(0, 0, 390, 19)
	};

	private	Rect[] chatPageUp	= new Rect[]{
		new Rect(195, 134.25f, 37.5f, 37.5f),
		new Rect(260, 179, 50, 50),
		new Rect(410, 350, 70, 70),
		new Rect(487.5f, 335.625f, 93.75f, 93.75f),
		new Rect(410, 350, 70, 70)
	};

	private	Rect[] chatPageDown	= new Rect[]{
		new Rect(195, 243.75f, 37.5f, 37.5f),
		new Rect(260, 325, 50, 50),
		new Rect(410, 590, 70, 70),
		new Rect(487.5f, 609.375f, 93.75f, 93.75f),
		new Rect(410, 590, 70, 70)
	};

	private	Rect[] chatPageSpeed	= new Rect[]{
		new Rect(0, 0, 0, 15),
		new Rect(0, 0, 0, 20),
		new Rect(0, 0, 0, 20),
		new Rect(0, 0, 0, 37.5f),
		new Rect(0, 0, 0, 20)
	};

	private	Rect[] sendMessageTextField	= new Rect[]{
		new Rect(7.5f, 285, 150, 18),
		new Rect(10, 380, 200, 24),
		new Rect(10, 670, 300, 34),
		new Rect(18.75f, 712.5f, 375, 45),
		new Rect(10, 670, 300, 34)
	};

	private	Rect[] statusLabel	= new Rect[]{
		new Rect(7.5f, 285, 187.5f, 18),
		new Rect(10, 380, 250, 24),
		new Rect(10, 670, 300, 34),
		new Rect(18.75f, 712.5f, 468.75f, 45),
		new Rect(10, 670, 300, 34)
	};

	private	Rect[] sendButton	= new Rect[]{
		new Rect(147.75f, 272.25f, 52.5f, 45),
		new Rect(197, 363, 70, 60),
		new Rect(300, 650, 100, 80),
		new Rect(373, 680.625f, 131.25f, 112.5f),
		new Rect(300, 650, 100, 80)
	};

	private	Rect[] logOutButton	= new Rect[]{
		new Rect(183.75f, 272.25f, 60, 45),
		new Rect(245, 363, 80, 60),
		new Rect(380, 650, 100, 80),
		new Rect(459.375f, 680.625f, 150, 112.5f),
		new Rect(380, 650, 100, 80)
	};

	/// <summary>
	/// Layout of the version-mismatch dialog drawn by DrawErrorBox.
	/// </summary>
	private	Rect[]	errorTitle	= new Rect[]{
		new Rect(7.5f, 67.5f, 225, 18),
		new Rect(10, 90, 300, 24),
		new Rect(12.5f, 112.5f, 375, 30),
		new Rect(18.75f, 168.75f, 562.5f, 45),
		new Rect(24, 216, 720, 57.6f)
	};

	private	Rect[]	errorBox	= new Rect[]{
		new Rect(0, 60, 240, 240),
		new Rect(0, 80, 320, 320),
		new Rect(0, 100, 400, 400),
		new Rect(0, 150, 600, 600),
		new Rect(0, 192, 768, 768)
	};

	private	Rect[]	errorText	= new Rect[]{
		new Rect(7.5f, 90, 225, 105),
		new Rect(10, 120, 300, 140),
		new Rect(12.5f, 150, 375, 175),
		new Rect(18.75f, 225, 562.5f, 262.5f),
		new Rect(24, 288, 720, 336)
	};

	private	Rect[]	errorOk	= new Rect[]{
		new Rect(82.5f, 202.5f, 75, 37.5f),
		new Rect(110, 270, 100, 50),
		new Rect(137.5f, 337.5f, 125, 62.5f),
		new Rect(206.25f, 506.25f, 187.5f, 93.75f),
		new Rect(264, 648, 240, 120)
	};

	private	WebController webController;

	private	string	currentVersion	= string.Empty;

	private	bool	hasEventListeners;

	private	bool	useDebug;

	/// <summary>
	/// Picks which panels OnGUI draws: 0 shows chat, rooms and users together, 1 to 5 show a single
	/// panel, and any other value leaves the draw flags as they were.
	/// </summary>
	private	int	displayScreen;

	private	bool	drawChat	= true;

	private	bool	drawUsers	= true;

	private	bool	drawRooms	= true;

	private	bool	drawGames	= true;

	private	bool	drawLobbies	= true;

	/// <summary>
	/// Set by join, create and login errors; the next periodic refresh then skips SetupRoomList,
	/// clears it and shows "Retrying".
	/// </summary>
	private	bool	hasHadError;

	/// <summary>
	/// Once true, the version check in OnGUI is no longer run.
	/// </summary>
	private	bool	notifiedOfError;

	/// <summary>
	/// Finds the shared scene objects by GameObject name, so those objects must exist before this
	/// menu wakes; it also frees the cursor so the lobby can be clicked.
	/// </summary>
	public override void Awake() {
		base.Awake();
		useValues = false;
		Screen.showCursor = true;
		Screen.lockCursor = false;
		profileManager = (GameObject.Find("ProfileManager").GetComponent(typeof(ProfileManager)) as ProfileManager);
		gameRules = (GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules);
		sfsProtocol = (GameObject.Find("SmartFoxServer").GetComponent(typeof(SmartFoxServer)) as SmartFoxServer);
		webController = (GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController);
	}

	public override void Start() {
		// Starts fetching the latest version info; OnGUI polls webController.GetVersionInfo() each
		// frame and compares it once it is non-empty.
		StartCoroutine(webController.RetrieveVersionInfo());
	}

	/// <summary>
	/// Draws a modal-style box with an OK button. Pressing OK sets notifiedOfError, which ends the
	/// early return in OnGUI and lets the lobby draw.
	/// </summary>
	public virtual void DrawErrorBox(string title, string desc) {
		GUI.Box(Animations.SineInFromRight(errorBox[menuController.GetResolutionIndex()], animationFrame), string.Empty, menuData.guiSkin.customStyles[4]);
		GUI.Label(Animations.SineInFromRight(errorTitle[menuController.GetResolutionIndex()], animationFrame), title, menuData.guiSkin.label);
		GUI.Label(Animations.SineInFromRight(errorText[menuController.GetResolutionIndex()], animationFrame), desc, menuData.guiSkin.label);
		if (GUI.Button(Animations.SineInFromRight(errorOk[menuController.GetResolutionIndex()], animationFrame), "OK", menuData.guiSkin.button)) {
			notifiedOfError = true;
		}
	}

	/// <summary>
	/// Needs currentActiveRoom to be non-null; OnGUI calls it only in that state. Each user is
	/// drawn one label height lower than the one before, starting at row 1.
	/// </summary>
	public virtual void DrawUserList() {
		Rect scrollRect = usersScrollBox[menuController.GetResolutionIndex()];
		GUI.Box(Animations.SineInFromRight(usersTitle[menuController.GetResolutionIndex()], animationFrame), "Users", menuData.guiSkin.customStyles[4]);
		// The content height leaves space for two extra rows of 25 beyond the users; row 0 is left
		// empty because row starts at 1.
		userScrollPosition = GUI.BeginScrollView(Animations.SineInFromRight(usersScrollView[menuController.GetResolutionIndex()], animationFrame), userScrollPosition, new Rect(scrollRect.x, scrollRect.y, scrollRect.width, (currentActiveRoom.UserList.Count + 2) * 25));
		List<User> userList = currentActiveRoom.UserList;
		int row = 1;
		scrollRect = usersLabel[menuController.GetResolutionIndex()];
		foreach (User user in userList) {
			if (user != null) {
				GUI.Box(Animations.SineInFromRight(new Rect(scrollRect.x, scrollRect.y + scrollRect.height * row, scrollRect.width, scrollRect.height), animationFrame), user.Name, menuData.guiSkin.box);
			}
			row++;
		}
		GUI.EndScrollView();
		if (GUI.RepeatButton(Animations.SineInFromRight(usersPageUp[menuController.GetResolutionIndex()], animationFrame), "^", menuData.guiSkin.button)) {
			userScrollPosition.y -= usersPageSpeed[menuController.GetResolutionIndex()].height;
		}
		if (GUI.RepeatButton(Animations.SineInFromRight(usersPageDown[menuController.GetResolutionIndex()], animationFrame), "v", menuData.guiSkin.button)) {
			userScrollPosition.y += usersPageSpeed[menuController.GetResolutionIndex()].height;
		}
	}

	/// <summary>
	/// Draws either the game list or the chat-room list from the arrays built by SetupRoomList. The
	/// scroll content is one row taller than the list, because the first row holds the
	/// games-in-session label and the selection grid starts one row down.
	/// </summary>
	public virtual void DrawRoomsList(bool showGames) {
		Rect	labelRect	= usersScrollBox[menuController.GetResolutionIndex()];
		string[] roomNameStrings = null;
		string[] roomFullStrings = null;
		string[] serverRoomStrings = null;
		GUI.Box(Animations.SineInFromRight(roomsBox[menuController.GetResolutionIndex()], animationFrame), "Rooms / Games", menuData.guiSkin.customStyles[4]);
		if (showGames) {
			roomNameStrings = gameRoomNameStrings;
			roomFullStrings = gameRoomFullStrings;
			serverRoomStrings = gameServerRoomStrings;
		} else {
			roomNameStrings = chatRoomNameStrings;
			roomFullStrings = chatRoomFullStrings;
			serverRoomStrings = chatServerRoomStrings;
		}
		labelRect = roomsLabel[menuController.GetResolutionIndex()];
		gameScrollPosition = GUI.BeginScrollView(Animations.SineInFromRight(roomsScrollView[menuController.GetResolutionIndex()], animationFrame), gameScrollPosition, new Rect(labelRect.x, labelRect.y, labelRect.width, (roomFullStrings.Length + 1) * labelRect.height));
		menuData.guiSkin.customStyles[6].font = menuData.labelFont[menuController.GetResolutionIndex()];
		// With no rooms at all this shows a fixed message; with rooms but an empty list for this
		// tab it shows an animated searching line instead.
		if (smartFox.RoomList.Count > 0) {
			if (roomFullStrings.Length >= 1) {
				GUI.Label(Animations.SineInFromRight(labelRect, animationFrame), gamesInSession + " Games In Session", menuData.guiSkin.label);
				roomSelection = GUI.SelectionGrid(Animations.SineInFromRight(new Rect(labelRect.x, labelRect.y + labelRect.height, labelRect.width, roomFullStrings.Length * labelRect.height - 20), animationFrame), roomSelection, roomFullStrings, 1, menuData.guiSkin.customStyles[6]);
				// Picking the room already joined does nothing. Picking a game first switches the
				// menu to waiting-for-players and marks this client as a non-server, and only then
				// sends the join.
				if (roomSelection >= 0 && serverRoomStrings[roomSelection] != currentActiveRoom.Name) {
					if (showGames) {
						gameRules.SetIsServer(false);
						menuController.SetMenu("WaitingForPlayers");
						useValues = true;
						isServer = false;
					}
					// The third argument gives the id of the room to leave, so the server moves
					// the user out of the current room as it joins the new one.
					if (smartFox.LastJoinedRoom != null) {
						smartFox.Send(new JoinRoomRequest(serverRoomStrings[roomSelection], null, smartFox.LastJoinedRoom.Id));
					} else {
						smartFox.Send(new JoinRoomRequest(serverRoomStrings[roomSelection], null));
					}
				}
			} else if (showGames) {
				GUI.Label(Animations.SineInFromRight(labelRect, animationFrame), gamesInSession + " Games In Session", menuData.guiSkin.label);
				labelRect.y += labelRect.height;
				GUI.Label(Animations.SineInFromRight(labelRect, animationFrame), "Searching For Games." + commaString, menuData.guiSkin.label);
			} else {
				GUI.Label(Animations.SineInFromRight(labelRect, animationFrame), "Searching For Chat Rooms." + commaString, menuData.guiSkin.label);
			}
		} else {
			GUI.Label(Animations.SineInFromRight(labelRect, animationFrame), "No games available to join.", menuData.guiSkin.label);
		}
		GUI.EndScrollView();
		if (GUI.RepeatButton(Animations.SineInFromRight(roomsPageUp[menuController.GetResolutionIndex()], animationFrame), "^", menuData.guiSkin.button)) {
			gameScrollPosition.y -= roomsPageSpeed[menuController.GetResolutionIndex()].height;
		}
		if (GUI.RepeatButton(Animations.SineInFromRight(roomsPageDown[menuController.GetResolutionIndex()], animationFrame), "v", menuData.guiSkin.button)) {
			gameScrollPosition.y += roomsPageSpeed[menuController.GetResolutionIndex()].height;
		}
		// Clears the pick so the join above is not sent again on the next frame.
		roomSelection = -1;
	}

	/// <summary>
	/// The title drops the first six characters of a chat room's name, which is the prefix
	/// SetupRoomList requires; game rooms get a fixed title.
	/// </summary>
	public virtual void DrawChatBox() {
		if (smartFox.LastJoinedRoom != null) {
			if (smartFox.LastJoinedRoom.IsGame) {
				GUI.Box(Animations.SineInFromRight(chatBoxTitle[menuController.GetResolutionIndex()], animationFrame), "Game Over Chat", menuData.guiSkin.customStyles[4]);
			} else {
				GUI.Box(Animations.SineInFromRight(chatBoxTitle[menuController.GetResolutionIndex()], animationFrame), "Room Chat - " + smartFox.LastJoinedRoom.Name.Substring(6), menuData.guiSkin.customStyles[4]);
			}
		} else {
			GUI.Box(Animations.SineInFromRight(chatBoxTitle[menuController.GetResolutionIndex()], animationFrame), "Chat", menuData.guiSkin.box);
		}
		Rect scrollRect = chatBoxScrollBox[menuController.GetResolutionIndex()];
		// The content height grows with the log, for example 35 lines × 19 = 665 at layout index
		// 2, so the scroll view can reach every line.
		scrollRect = new Rect(scrollRect.x, scrollRect.y, scrollRect.width, numberOfMessages * scrollRect.height);
		chatScrollPosition = GUI.BeginScrollView(Animations.SineInFromRight(chatBoxScrollView[menuController.GetResolutionIndex()], animationFrame), chatScrollPosition, scrollRect);
		// The log is read under the same lock AddMessage writes under.
		Monitor.Enter(messagesLocker);
		GUI.Box(Animations.SineInFromRight(scrollRect, animationFrame), messages, menuData.guiSkin.box);
		Monitor.Exit(messagesLocker);
		GUI.EndScrollView();
		if (GUI.RepeatButton(Animations.SineInFromRight(chatPageUp[menuController.GetResolutionIndex()], animationFrame), "^", menuData.guiSkin.button)) {
			chatScrollPosition.y -= chatPageSpeed[menuController.GetResolutionIndex()].height;
		}
		if (GUI.RepeatButton(Animations.SineInFromRight(chatPageDown[menuController.GetResolutionIndex()], animationFrame), "v", menuData.guiSkin.button)) {
			chatScrollPosition.y += chatPageSpeed[menuController.GetResolutionIndex()].height;
		}
	}

	/// <summary>
	/// A newline typed into the field also counts as pressing Send, and the last character (the
	/// newline) is cut off before sending. If the rate limit is used up, the text stays in the
	/// field and nothing is sent.
	/// </summary>
	public virtual void DrawSendMessage() {
		newMessage = GUI.TextField(Animations.SineInFromRight(sendMessageTextField[menuController.GetResolutionIndex()], animationFrame), newMessage, 50, menuData.guiSkin.textField);
		if (GUI.Button(Animations.SineInFromRight(sendButton[menuController.GetResolutionIndex()], animationFrame), "Send", menuData.guiSkin.button) || newMessage.Contains("\n")) {
			if (newMessage.Contains("\n")) {
				newMessage = newMessage.Substring(0, newMessage.Length - 1);
			}
			if (currentSentMessages < maxSentMessages) {
				currentSentMessages++;
				smartFox.Send(new PublicMessageRequest(newMessage));
				newMessage = string.Empty;
			}
		}
	}

	/// <summary>
	/// Runs every GUI event. Fonts are set for the current layout first, since the skin is shared.
	/// When there is no client yet, the first pass only creates or borrows one and draws nothing
	/// else.
	/// </summary>
	public override void OnGUI() {
		base.OnGUI();
		menuController.RecalculateScreen();
		currentVersion = webController.GetVersionInfo();
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.box.font = menuData.buttonFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.customStyles[4].font = menuData.gameInfoFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.textField.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
		if (smartFox == null) {
			if (SmartFoxConnection.IsInitialized) {
				smartFox = SmartFoxConnection.Connection;
			} else {
				smartFox = new SmartFox(useDebug);
			}
		} else {
			// These blocks map displayScreen to the five panel flags.
			if (displayScreen == 0) {
				drawChat = true;
				drawRooms = true;
				drawUsers = true;
				drawGames = false;
				drawLobbies = false;
			}
			if (displayScreen == 1) {
				drawChat = true;
				drawRooms = false;
				drawUsers = false;
				drawGames = false;
				drawLobbies = false;
			}
			if (displayScreen == 2) {
				drawChat = false;
				drawRooms = true;
				drawUsers = false;
				drawGames = false;
				drawLobbies = false;
			}
			if (displayScreen == 3) {
				drawChat = false;
				drawRooms = false;
				drawUsers = true;
				drawGames = false;
				drawLobbies = false;
			}
			if (displayScreen == 4) {
				drawChat = false;
				drawRooms = false;
				drawUsers = false;
				drawGames = true;
				drawLobbies = false;
			}
			if (displayScreen == 5) {
				drawChat = false;
				drawRooms = false;
				drawUsers = false;
				drawGames = false;
				drawLobbies = true;
			}
			// The last six characters of the product name act as the game version here. A mismatch
			// keeps drawing the dialog and returning early until OK is pressed; a match marks the
			// check as done at once.
			if (!notifiedOfError && currentVersion != null && currentVersion != string.Empty) {
				string title = "Up To Date!";
				string desc = "OK - " + currentVersion;
				if (currentVersion != GameController.GetProductName().Substring(GameController.GetProductName().Length - 6, 6)) {
					title = "Version Out Of Date";
					desc = "Game Version v" + GameController.GetProductName().Substring(GameController.GetProductName().Length - 6, 6) + " Is Out Of Date!\nPlease download the newest version (v" + currentVersion + ") or you may not be able to see all available games.";
					DrawErrorBox(title, desc);
					return;
				}
				notifiedOfError = true;
			}
			// Exit sends a logout and also starts ForceLogout, which tears down after five seconds
			// if no LOGOUT event arrives. OnLogout stops that coroutine when the server answers
			// first.
			if (GUI.Button(Animations.SineInFromRight(logOutButton[menuController.GetResolutionIndex()], animationFrame), "Exit", menuData.guiSkin.button)) {
				useValues = false;
				isLoggingOut = true;
				shouldAttemptToConnect = false;
				menuController.PlayClick();
				smartFox.Send(new LogoutRequest());
				StartCoroutine(ForceLogout(5));
			}
			// One step of the connection sequence runs per frame. Connect once, and a failed
			// OnConnection clears isAttemptingToConnect so the next frame tries again. Once
			// connected, log in once, and a login error clears isAttemptingToLogIn so a retry goes
			// out with the new name suffix.
			if (!isConnected && shouldAttemptToConnect) {
				if (!isAttemptingToConnect) {
					loginErrorMessage = "Connecting To Server.";
					isAttemptingToConnect = true;
					AddEventListeners();
					smartFox.Connect(serverName, serverPort);
				}
			} else if (isConnected && !isAttemptingToLogIn) {
				loginErrorMessage = "Logging In.";
				isAttemptingToLogIn = true;
				// The connected client is stored in the shared SmartFoxConnection, so other code
				// and later lobby visits can reuse it.
				SmartFoxConnection.Connection = smartFox;
				smartFox.Send(new LoginRequest(profileManager.GetName() + joinAttemptString, string.Empty, zone));
			} else if (isJoining) {
				loginErrorMessage = "Joining Room.";
			} else if (currentActiveRoom != null) {
				// While connected but not in any room, the user list and the chat are drawn
				// disabled; the room lists stay clickable.
				if (smartFox.LastJoinedRoom == null && isConnected) {
					GUI.enabled = false;
				}
				if (drawUsers) {
					DrawUserList();
				}
				GUI.enabled = true;
				if (drawRooms) {
					showRoomsSelection = GUI.SelectionGrid(Animations.SineInFromRight(roomsTitle[menuController.GetResolutionIndex()], animationFrame), showRoomsSelection, new string[]{"Rooms", "Games"}, 2, menuData.guiSkin.button);
					DrawRoomsList(showRoomsSelection == 1);
				}
				if (drawGames) {
					DrawRoomsList(true);
				}
				if (drawLobbies) {
					DrawRoomsList(false);
				}
				if (smartFox.LastJoinedRoom == null && isConnected) {
					GUI.enabled = false;
				}
				if (drawChat) {
					DrawChatBox();
					DrawSendMessage();
				}
				GUI.enabled = true;
				// Starting a new game makes this client the server and hands over to the
				// table-selection menu.
				if (GUI.Button(Animations.SineInFromRight(newGameButton[menuController.GetResolutionIndex()], animationFrame), "New game", menuData.guiSkin.button)) {
					gameRules.SetIsServer(true);
					useValues = true;
					showNewGameWindow = true;
					menuController.SetMenu("SelectTable");
				}
			}
			if (currentActiveRoom == null) {
				GUI.Label(Animations.SineInFromRight(statusLabel[menuController.GetResolutionIndex()], animationFrame), loginErrorMessage + commaString, menuData.guiSkin.label);
			}
		}
	}

	/// <summary>
	/// The hasEventListeners flag stops handlers from being registered twice on the same client.
	/// DoLogout and Reset clear it after removing every listener, so the next connect registers
	/// them again.
	/// </summary>
	private void AddEventListeners() {
		if (!hasEventListeners) {
			smartFox.AddEventListener(SFSEvent.ROOM_CREATION_ERROR, OnCreateRoomError);
			smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
			smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
			smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
			smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
			smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);
			smartFox.AddEventListener(SFSEvent.ADMIN_MESSAGE, OnAdminMessage);
			smartFox.AddEventListener(SFSEvent.PRIVATE_MESSAGE, OnPrivateMessage);
			smartFox.AddEventListener(SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);
			smartFox.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
			smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
			smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
			smartFox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinRoomError);
			smartFox.AddEventListener(SFSEvent.ROOM_ADD, OnRoomAdded);
			smartFox.AddEventListener(SFSEvent.ROOM_REMOVE, OnRoomDeleted);
			smartFox.AddEventListener(SFSEvent.USER_COUNT_CHANGE, OnUserCountChange);
			smartFox.AddEventListener(SFSEvent.UDP_INIT, OnUdpInit);
			hasEventListeners = true;
		}
	}

	/// <summary>
	/// Send budget example: with 4 tokens and a 3-second refill, four quick messages use up the
	/// budget, and after that one more can be sent every 3 seconds.
	/// </summary>
	public override void Update() {
		currentSentMessagesTimer += Time.deltaTime;
		if (currentSentMessagesTimer > currentSentMessagesTime) {
			currentSentMessagesTimer = 0;
			if (currentSentMessages > 0) {
				currentSentMessages--;
			}
		}
		refreshRoomsTimer += Time.deltaTime;
		if (refreshRoomsTimer > refreshRoomsTime) {
			refreshRoomsTimer = 0;
			// A refresh after an error is skipped once, which gives a 20-second pause before
			// SetupRoomList tries to join or create a lobby again.
			if (smartFox != null && !hasHadError) {
				SetupRoomList();
			} else {
				hasHadError = false;
				loginErrorMessage = "Retrying";
			}
		}
		// Adds a dot every 0.33 s; when the fourth dot appears it is cleared in the same Update,
		// so the status text cycles through no dot, one, two and three dots.
		commaTimer += Time.deltaTime;
		if (commaTimer > commaTime) {
			commaTimer = 0;
			commas++;
			commaString = commaString + ".";
		}
		if (commas > maxCommas) {
			commas = 0;
			commaString = string.Empty;
		}
	}

	/// <summary>
	/// ProcessEvents dispatches the client's queued events, so the On... handlers in this class run
	/// inside these calls. The first call after a client appears processes events, the next one is
	/// skipped through firstRun, and every call after that processes again; if the client goes back
	/// to null, running is cleared.
	/// </summary>
	public virtual void FixedUpdate() {
		if (running) {
			if (smartFox != null) {
				if (firstRun) {
					firstRun = false;
				} else {
					smartFox.ProcessEvents();
				}
			} else {
				running = false;
			}
		} else if (smartFox != null) {
			running = true;
			smartFox.ProcessEvents();
		}
	}

	public virtual void OnConnection(BaseEvent evt) {
		bool success = false;
		string errorMessage = string.Empty;
		// Both parameters are optional; a missing success value counts as a failure, which lets
		// OnGUI try to connect again.
		if (!RuntimeServices.EqualityOperator(evt.Params["success"], null)) {
			success = bool.Parse(evt.Params["success"].ToString());
		}
		if (!RuntimeServices.EqualityOperator(evt.Params["errorMessage"], null)) {
			errorMessage = evt.Params["errorMessage"].ToString();
		}
		if (success) {
			isConnected = true;
		} else {
			isAttemptingToConnect = false;
		}
	}

	public virtual void OnConnectionLost(BaseEvent evt) {
		// A loss is ignored while logging out, and also during the few seconds after Reset before
		// canDisconnect becomes true.
		if (!isLoggingOut) {
			GameController gameController = (GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController);
			if (canDisconnect) {
				gameController.SetGameState("Disconnected");
				isAttemptingToLogIn = false;
				isAttemptingToConnect = false;
				isLoggedIn = false;
				isConnected = false;
				isJoining = false;
			}
		}
	}

	public virtual void OnLogin(BaseEvent evt) {
		// A missing success parameter counts as a successful login. On success the next step is
		// the UDP setup, and the lobby is prepared in OnUdpInit.
		if (evt == null || evt.Params == null || smartFox == null || RuntimeServices.EqualityOperator(serverPort, null) || serverName == null) {
			return;
		}
		bool success = true;
		if (evt.Params.ContainsKey("success") && !RuntimeServices.EqualityOperator(evt.Params["success"], null)) {
			success = bool.Parse(evt.Params["success"].ToString());
		}
		if (!success) {
			isAttemptingToConnect = false;
			isAttemptingToLogIn = false;
			if (evt.Params.ContainsKey("errorMessage")) {
				if (!RuntimeServices.EqualityOperator(evt.Params["errorMessage"], null)) {
					loginErrorMessage = evt.Params["errorMessage"].ToString();
				}
			}
		} else {
			smartFox.InitUDP(serverName, serverPort);
		}
	}

	public virtual void OnUdpInit(BaseEvent evt) {
		// Only an explicit false fails. The error text becomes the status line and the lobby is
		// not prepared.
		if (evt.Params.ContainsKey("success") && !bool.Parse(evt.Params["success"].ToString())) {
			loginErrorMessage = evt.Params["errorMessage"].ToString();
		} else {
			PrepareLobby();
		}
	}

	/// <summary>
	/// Clears every connection flag, removes all listeners before disconnecting, and returns to the
	/// multiplayer menu. After this, Reset is needed before this menu can connect again.
	/// </summary>
	public virtual void DoLogout() {
		isLoggedIn = false;
		isAttemptingToLogIn = false;
		isJoining = false;
		isConnected = false;
		isAttemptingToConnect = false;
		sfsProtocol.UnInit();
		smartFox.RemoveAllEventListeners();
		hasEventListeners = false;
		smartFox.Disconnect();
		menuController.SetMenu("Multiplayer");
	}

	/// <summary>
	/// StopAllCoroutines cancels a pending ForceLogout, so DoLogout does not run a second time.
	/// </summary>
	public virtual void OnLogout(BaseEvent evt) {
		DoLogout();
		StopAllCoroutines();
	}

	public virtual IEnumerator ForceLogout(float time) {
		yield return new WaitForSeconds(time);
		DoLogout();
	}

	public virtual void OnDebugMessage(BaseEvent evt) {
		string message = evt.Params["message"].ToString();
	}

	/// <summary>
	/// Marks the error so the next periodic refresh waits instead of trying to join again at once.
	/// </summary>
	public virtual void OnJoinRoomError(BaseEvent evt) {
		loginErrorMessage = evt.Params["errorMessage"].ToString();
		Debug.Log(loginErrorMessage);
		hasHadError = true;
	}

	/// <summary>
	/// Fires for lobby rooms and game rooms alike. The chat is cleared and a join line is added.
	/// For a lobby room PrepareLobby refreshes the lists, and because a room is now joined,
	/// SetupRoomList will not try to join again.
	/// </summary>
	public virtual void OnJoinRoom(BaseEvent evt) {
		Debug.Log("ALL IS GOOD IN THE HOOD");
		Room room = evt.Params["room"] as Room;
		currentActiveRoom = room;
		ClearChatLog();
		if (!smartFox.LastJoinedRoom.IsGame) {
			AddMessage("Joined Room " + currentActiveRoom.Name.Substring(6) + "\n");
		} else {
			AddMessage("Joined Game\n");
		}
		if (!room.IsGame) {
			PrepareLobby();
		}
	}

	/// <summary>
	/// Points the protocol component at the given room id and then moves the menu controller
	/// straight into play.
	/// </summary>
	public virtual void CreateNewMatch(int id) {
		sfsProtocol.SetCurrentRoom(id);
		MenuController menuController = (GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController);
		menuController.SetUpMatch(false, false);
		menuController.SetMenu("Playing");
	}

	/// <summary>
	/// Handled the same way as a join error, so a failed lobby creation is retried on the next
	/// refresh.
	/// </summary>
	public virtual void OnCreateRoomError(BaseEvent evt) {
		loginErrorMessage = evt.Params["errorMessage"].ToString();
		Debug.Log(loginErrorMessage);
		hasHadError = true;
	}

	public virtual void OnUserEnterRoom(BaseEvent evt) {
		User user = evt.Params["user"] as User;
		AddMessage(user.Name + " joined room\n");
	}

	private void OnUserLeaveRoom(BaseEvent evt) {
		User user = evt.Params["user"] as User;
		AddMessage(user.Name + " left room\n");
	}

	/// <summary>
	/// Only game rooms trigger a rebuild here; a new chat room shows up at the next periodic
	/// refresh.
	/// </summary>
	public virtual void OnRoomAdded(BaseEvent evt) {
		Room room = evt.Params["room"] as Room;
		if (room.IsGame) {
			SetupRoomList();
		}
	}

	public virtual void OnUserCountChange(BaseEvent evt) {
		// Every required part of the event is checked before use, since a count change can arrive
		// while the client is being replaced.
		if (evt == null || evt.Params == null || !evt.Params.ContainsKey("room") || RuntimeServices.EqualityOperator(evt.Params["room"], null) || smartFox == null) {
			return;
		}
		Debug.Log("OnUserCountChange");
		Room room = evt.Params["room"] as Room;
		if (room == null) {
			return;
		}
		if (room.IsGame) {
			SetupRoomList();
		}
	}

	public virtual void OnRoomDeleted(BaseEvent evt) {
		SetupRoomList();
	}

	public virtual void OnPublicMessage(BaseEvent evt) {
		string message = evt.Params["message"].ToString();
		User user = evt.Params["sender"] as User;
		AddMessage(user.Name + ": " + message + "\n");
	}

	public virtual void OnPrivateMessage(BaseEvent evt) {
		string message = evt.Params["message"].ToString();
		User user = evt.Params["sender"] as User;
		AddMessage("[PRIVATE MESSAGE] " + user.Name + ": " + message + "\n");
	}

	public virtual void OnAdminMessage(BaseEvent evt) {
		string message = evt.Params["message"].ToString();
		User user = evt.Params["sender"] as User;
		AddMessage("[ADMIN MESSAGE] " + user.Name + ": " + message + "\n");
	}

	/// <summary>
	/// Keeps at most maxMessages lines by dropping everything up to and including the first newline
	/// once the count would go past the cap; callers end each message with "\n" so a message counts
	/// as one line. The lock covers the count and the log together. Setting the scroll position to
	/// infinity moves the chat view to its bottom.
	/// </summary>
	public virtual void AddMessage(string message) {
		Monitor.Enter(messagesLocker);
		numberOfMessages++;
		if (numberOfMessages > maxMessages) {
			messages = messages.Substring(messages.IndexOf("\n") + 1);
			numberOfMessages--;
		}
		messages = messages + message;
		Monitor.Exit(messagesLocker);
		chatScrollPosition.y = float.PositiveInfinity;
	}

	/// <summary>
	/// Adds a suffix to the login name, for example "Player" becomes "Player (2)" after the first
	/// error, and clears isAttemptingToLogIn so OnGUI sends the login again with the new name.
	/// </summary>
	public virtual void OnLoginError(BaseEvent evt) {
		isAttemptingToLogIn = false;
		hasHadError = true;
		loginErrorMessage = evt.Params["errorMessage"].ToString();
		Debug.Log(loginErrorMessage);
		joinAttempts++;
		joinAttemptString = " (" + joinAttempts + ")";
	}

	/// <summary>
	/// Called after UDP setup and after joining a lobby room; besides building the room lists, it
	/// starts the lobby join when no room is joined yet.
	/// </summary>
	private void PrepareLobby() {
		roomSelection = -1;
		SetupRoomList();
		showNewGameWindow = false;
		isLoggedIn = true;
	}

	/// <summary>
	/// Rebuilds all the room arrays from the client's room list. Only rooms whose names start with
	/// the six-character version taken from the product name are kept, and that prefix is removed
	/// for display. Full games are counted as in session and left out of the list. The arrays are
	/// replaced at the end, so a draw never sees half-built lists.
	/// </summary>
	private void SetupRoomList() {
		List<string> gameRoomNameList = new List<string>();
		List<string> gameRoomFullList = new List<string>();
		List<string> gameServerRoomList = new List<string>();
		List<string> chatRoomNameList = new List<string>();
		List<string> chatServerRoomList = new List<string>();
		List<string> chatRoomFullList = new List<string>();
		List<float> chatRoomCapacityList = new List<float>();
		List<Room> roomList = smartFox.RoomManager.GetRoomList();
		gamesInSession = 0;
		foreach (Room room in roomList) {
			if (room.Name.Length > 6 && room.Name.Substring(0, 6) != GameController.GetProductName().Substring(GameController.GetProductName().Length - 6, 6) || room.Name.Length <= 6) {
				// A name shorter than six characters is logged whole.
				Debug.Log(room.Name.Substring(0, Math.Min(6, room.Name.Length)) + " !=  " + GameController.GetProductName().Substring(GameController.GetProductName().Length - 6, 6));
				continue;
			}
			string visibleName = room.Name.Substring(6);
			if (!room.IsGame) {
				// A full chat room is still listed, with a FULL tag and a fill ratio of 1.
				// Otherwise the ratio is users over max, for example 3/50 = 0.06.
				if (room.UserCount >= room.MaxUsers) {
					chatServerRoomList.Add(room.Name);
					chatRoomNameList.Add(visibleName);
					chatRoomFullList.Add(visibleName + " (FULL)");
					chatRoomCapacityList.Add(1);
				} else {
					chatServerRoomList.Add(room.Name);
					chatRoomNameList.Add(visibleName);
					chatRoomFullList.Add(visibleName + " (" + room.UserCount + "/" + room.MaxUsers + ")");
					chatRoomCapacityList.Add((float)room.UserCount / room.MaxUsers);
				}
			} else if (room.IsGame) {
				if (room.UserCount >= room.MaxUsers) {
					gamesInSession++;
					continue;
				}
				gameServerRoomList.Add(room.Name);
				// A game name of six or more characters loses its last five, for example
				// "Table12345" becomes "Table"; shorter names are shown whole.
				if (visibleName.Length >= 6) {
					visibleName = visibleName.Substring(0, visibleName.Length - 5);
					gameRoomNameList.Add(visibleName);
					gameRoomFullList.Add(visibleName);
				} else {
					gameRoomNameList.Add(visibleName);
					gameRoomFullList.Add(visibleName);
				}
			}
		}
		gameRoomNameStrings = gameRoomNameList.ToArray();
		gameRoomFullStrings = gameRoomFullList.ToArray();
		gameServerRoomStrings = gameServerRoomList.ToArray();
		chatRoomNameStrings = chatRoomNameList.ToArray();
		chatRoomFullStrings = chatRoomFullList.ToArray();
		chatServerRoomStrings = chatServerRoomList.ToArray();
		chatRoomCapacities = chatRoomCapacityList.ToArray();
		// A new lobby join is attempted only while not in a room, so refreshes made inside a lobby
		// only update the lists.
		if (smartFox.LastJoinedRoom == null || currentActiveRoom == null) {
			currentAttempts++;
			JoinOrCreateLobby();
		}
	}

	/// <summary>
	/// Joins the first chat room under 75% full, for example 37/50 = 0.74 qualifies but 38/50 =
	/// 0.76 does not. If none qualifies, it creates a new non-game lobby with room for 50 users and
	/// the server extension; the true argument asks for auto-join, and the last joined room is
	/// given as the room to leave. After Reset the first created name is the version prefix
	/// followed by "Room 2".
	/// </summary>
	public virtual void JoinOrCreateLobby() {
		bool joinedLobby = false;
		for (int i = 0; i < chatServerRoomStrings.Length; i++) {
			if (!(chatRoomCapacities[i] >= 0.75f)) {
				currentJoinAttemptName = chatRoomNameStrings[i];
				loginErrorMessage = "Joining " + currentJoinAttemptName;
				smartFox.Send(new JoinRoomRequest(chatServerRoomStrings[i], null));
				joinedLobby = true;
				break;
			}
		}
		if (!joinedLobby) {
			joinLobbyAttempts++;
			currentJoinAttemptName = GameController.GetProductName().Substring(GameController.GetProductName().Length - 6, 6) + lobbyRoomName + joinLobbyAttempts;
			currentAttempts = 0;
			RoomSettings roomSettings = new RoomSettings(currentJoinAttemptName);
			roomSettings.IsGame = false;
			roomSettings.MaxUsers = 50;
			roomSettings.MaxSpectators = 0;
			roomSettings.Extension = new RoomExtension(SmartFoxServer.extName, SmartFoxServer.extClass);
			loginErrorMessage = "Attempting To Create " + currentJoinAttemptName.Substring(6);
			if (smartFox.LastJoinedRoom != null) {
				smartFox.Send(new CreateRoomRequest(roomSettings, true, smartFox.LastJoinedRoom));
			} else {
				smartFox.Send(new CreateRoomRequest(roomSettings, true));
			}
		}
	}

	/// <summary>
	/// Builds the start-up settings handed on for a new or joined game: four AI difficulties and
	/// human flags, two re-racks per player, two players, and the login name (with any retry
	/// suffix) as the server name.
	/// </summary>
	public override Hashtable GetValues() {
		base.GetValues();
		Hashtable hashtable = new Hashtable();
		for (int i = 0; i < playerAIDifficulty.Length; i++) {
			hashtable.Add("playerAIDifficulty" + (i + 1), playerAIDifficulty[i]);
		}
		for (int i = 0; i < playerIsHuman.Length; i++) {
			hashtable.Add("playerIsHuman" + (i + 1), playerIsHuman[i]);
		}
		for (int i = 0; i < playerIsHuman.Length; i++) {
			hashtable.Add("playerReracks" + (i + 1), 2);
		}
		hashtable.Add("numberOfPlayers", 2);
		hashtable.Add("findOrCreateServer", -1);
		hashtable.Add("serverName", profileManager.GetName() + joinAttemptString);
		hashtable.Add("gameTypeCreated", "custom");
		return hashtable;
	}

	public override void Flush() {
		useValues = false;
	}

	/// <summary>
	/// Returns the flag that the New game button and a game-room pick set, and that Awake, Exit and
	/// Flush clear.
	/// </summary>
	public override bool UseValues() {
		return useValues;
	}

	/// <summary>
	/// If a lobby room is already joined, this only runs the lobby join logic again. Otherwise it
	/// drops listeners, disconnects, clears the shared connection, takes a client (the shared one
	/// if it is still initialized, or a new one), and sets the flags so OnGUI starts connecting on
	/// the next frame. canDisconnect stays false for four seconds.
	/// </summary>
	public virtual void Reset() {
		if (!canReset) {
			return;
		}
		canReset = false;
		if (currentActiveRoom != null && smartFox != null && smartFox.LastJoinedRoom != null) {
			JoinOrCreateLobby();
			canReset = true;
		} else {
			if (smartFox != null) {
				smartFox.RemoveAllEventListeners();
				hasEventListeners = false;
				smartFox.Disconnect();
			}
			smartFox = null;
			SmartFoxConnection.Connection = null;
			joinLobbyAttempts = 1;
			currentActiveRoom = null;
			hasHadError = false;
			sfsProtocol.Init();
			if (SmartFoxConnection.IsInitialized) {
				smartFox = SmartFoxConnection.Connection;
			} else {
				smartFox = new SmartFox(useDebug);
			}
			isLoggedIn = false;
			isAttemptingToLogIn = false;
			isJoining = false;
			isConnected = false;
			isAttemptingToConnect = false;
			shouldAttemptToConnect = true;
			isLoggingOut = false;
			StartCoroutine(AllowDisconnectAfter(4));
			ClearChatLog();
			canReset = true;
		}
	}

	/// <summary>
	/// Adding maxMessages blank lines pushes every earlier line out of the capped log, so the chat
	/// starts out blank.
	/// </summary>
	public virtual void ClearChatLog() {
		for (int i = 0; i < maxMessages; i++) {
			AddMessage("\n");
		}
	}

	/// <summary>
	/// Every time the menu is enabled, the protocol is switched to SmartFox and a full Reset runs,
	/// so each visit to the lobby begins a new connect-and-login sequence unless a lobby room is
	/// already joined.
	/// </summary>
	public override void OnEnable() {
		gameRules.SetProtocol("SmartFoxServer");
		Reset();
		AddGameInfo("Welcome to Beer Pong Online!", true);
	}

	/// <summary>
	/// Holds canDisconnect false for the given seconds, which limits when OnConnectionLost may
	/// report a disconnect.
	/// </summary>
	public virtual IEnumerator AllowDisconnectAfter(float time) {
		canDisconnect = false;
		yield return new WaitForSeconds(time);
		canDisconnect = true;
	}

	public override void Main()
	{
	}
}
