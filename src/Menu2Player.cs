/*
 * Runs the two-player setup menu in Unity's immediate-mode GUI: the player picks Pass 'N Play or
 * Online (or Bluetooth on Kongregate), enters names and, for online play, picks a random, listed,
 * named or newly created match. Each OnGUI call draws a mode toolbar, then the panel for the
 * chosen mode, then Continue and Back buttons that save the names and switch menus. Update asks
 * the MasterServer for the host list every few seconds, and DrawFindMatch polls that list to draw
 * one row per host. SetNetworkState updates the connectivity flags that decide which toolbar or
 * popup OnGUI shows. GetValues packs the choices into a Hashtable, and UseValues says whether that
 * table is current.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

[UnityEngine.AddComponentMenu("Scripts/Menus/SubClasses/2Player")]
[Serializable]
public class Menu2Player : Menu, ReceiveNetworkStates
{
    public Menu2Player()
    {
        // Four player slots feed GetValues as playerAIDifficulty1..4 and playerIsHuman1..4, even
        // though numberOfPlayers is reported as 2.
        playerAIDifficulty = new int[] { 0, 0, 0, 0, };
        playerIsHuman = new bool[] { true, true, false, false, };
        // Each layout array holds five rects, one per value of
        // menuController.GetResolutionIndex(), from smallest to largest screen; every lookup below
        // indexes with that value.
        typeOfTwoPlayerToolbar = new UnityEngine.Rect[] { new UnityEngine.Rect(7.5f, 45, 225, 26.25f), new UnityEngine.Rect(10, 60, 300, 35), new UnityEngine.Rect(12.5f, 75, 375, 43.75f), new UnityEngine.Rect(18.75f, 112.5f, 562.5f, 65.62f), new UnityEngine.Rect(24, 144, 720, 84), };
        findOrCreateMatchToolbar = new UnityEngine.Rect[] { new UnityEngine.Rect(7.5f, 120, 225, 26.25f), new UnityEngine.Rect(10, 160, 300, 35), new UnityEngine.Rect(12.5f, 200, 375, 50), new UnityEngine.Rect(18.75f, 300, 562.5f, 50), new UnityEngine.Rect(24, 384, 720, 84), };
        findOrCreateIPLabel = new UnityEngine.Rect[] { new UnityEngine.Rect(7.5f, 150, 150, 18.75f), new UnityEngine.Rect(10, 200, 200, 25), new UnityEngine.Rect(12.5f, 250, 250, 31.25f), new UnityEngine.Rect(18.75f, 375, 375, 46.875f), new UnityEngine.Rect(24, 480, 480, 60), };
        findOrCreateIPTextField = new UnityEngine.Rect[] { new UnityEngine.Rect(157.5f, 150, 75, 18.75f), new UnityEngine.Rect(210, 200, 100, 25), new UnityEngine.Rect(262.5f, 250, 125, 31.25f), new UnityEngine.Rect(393.75f, 375, 187.5f, 46.87f), new UnityEngine.Rect(504, 480, 240, 60), };
        findOrCreatePasswordLabel = new UnityEngine.Rect[] { new UnityEngine.Rect(7.5f, 180, 150, 18.75f), new UnityEngine.Rect(10, 240, 200, 25), new UnityEngine.Rect(12.5f, 300, 250, 31.25f), new UnityEngine.Rect(18.75f, 450, 375, 46.87f), new UnityEngine.Rect(24, 576, 480, 60), };
        findOrCreatePasswordTextField = new UnityEngine.Rect[] { new UnityEngine.Rect(157.5f, 180, 75, 18.75f), new UnityEngine.Rect(210, 240, 100, 25), new UnityEngine.Rect(262.5f, 300, 125, 31.25f), new UnityEngine.Rect(393.75f, 450, 187.5f, 46.87f), new UnityEngine.Rect(504, 576, 240, 60), };
        networkStatusTitle = new UnityEngine.Rect[] { new UnityEngine.Rect(7.5f, 97.5f, 200, 15), new UnityEngine.Rect(10, 130, 300, 20), new UnityEngine.Rect(12.5f, 162.5f, 350, 25), new UnityEngine.Rect(18.75f, 243.75f, 550, 37.5f), new UnityEngine.Rect(24, 312, 700, 48), };
        networkStatusDesc = new UnityEngine.Rect[] { new UnityEngine.Rect(7.5f, 75, 200, 37.5f), new UnityEngine.Rect(10, 100, 300, 50), new UnityEngine.Rect(12.5f, 125, 350, 62.5f), new UnityEngine.Rect(18.75f, 187.5f, 550, 93.75f), new UnityEngine.Rect(24, 240, 700, 120), };
        serverLabel = new UnityEngine.Rect[] { new UnityEngine.Rect(7.5f, 150, 150, 18.75f), new UnityEngine.Rect(10, 200, 200, 25), new UnityEngine.Rect(12.5f, 250, 250, 31.25f), new UnityEngine.Rect(18.75f, 375, 375, 46.875f), new UnityEngine.Rect(24, 480, 480, 60), };
        connectToServerButton = new UnityEngine.Rect[] { new UnityEngine.Rect(150, 150, 67.5f, 18.75f), new UnityEngine.Rect(200, 200, 90, 25), new UnityEngine.Rect(250, 250, 112.5f, 31.25f), new UnityEngine.Rect(375, 375, 168.75f, 46.875f), new UnityEngine.Rect(480, 480, 216, 60), };
        findMatchScrollPos = UnityEngine.Vector2.zero;
        findMatchScrollView = new UnityEngine.Rect[] { new UnityEngine.Rect(7.5f, 150, 225, 56.25f), new UnityEngine.Rect(10, 200, 300, 75), new UnityEngine.Rect(12.5f, 250, 375, 93.75f), new UnityEngine.Rect(18.75f, 375, 562.5f, 140.625f), new UnityEngine.Rect(24, 480, 720, 180), };
        // Each box is slightly narrower than the scroll view at the same index, e.g. 213.75
        // against 225, and DrawFindMatch grows only its height.
        findMatchBox = new UnityEngine.Rect[] { new UnityEngine.Rect(7.5f, 150, 225-11.25f, 56.25f), new UnityEngine.Rect(10, 200, 300-17, 75), new UnityEngine.Rect(12.5f, 250, 375-18.75f, 93.75f), new UnityEngine.Rect(18.75f, 375, 562.5f-28.125f, 140.625f), new UnityEngine.Rect(24, 480, 720-36, 180), };
        // Only the width of these column rects is read; DrawFindMatch places each column to the
        // right of the previous one on a host row.
        passwordField = new UnityEngine.Rect[] { new UnityEngine.Rect(0, 0, 24*1, 0), new UnityEngine.Rect(0, 0, 32*1, 0), new UnityEngine.Rect(0, 0, 40*1, 0), new UnityEngine.Rect(0, 0, 60*1, 0), new UnityEngine.Rect(0, 0, 320*0.24f, 0), };
        natField = new UnityEngine.Rect[] { new UnityEngine.Rect(0, 0, 18*1, 0), new UnityEngine.Rect(0, 0, 24*1, 0), new UnityEngine.Rect(0, 0, 30*1, 0), new UnityEngine.Rect(0, 0, 45*1, 0), new UnityEngine.Rect(0, 0, 240*0.24f, 0), };
        // Widths work out to 55.8, 74.4, 93, 139.5 and 178.56.
        ipField = new UnityEngine.Rect[] { new UnityEngine.Rect(0, 0, 15*3.72f, 0), new UnityEngine.Rect(0, 0, 20*3.72f, 0), new UnityEngine.Rect(0, 0, 25*3.72f, 0), new UnityEngine.Rect(0, 0, 139.5f, 0), new UnityEngine.Rect(0, 0, 178.56f, 0), };
        portField = new UnityEngine.Rect[] { new UnityEngine.Rect(0, 0, 24*1, 0), new UnityEngine.Rect(0, 0, 32*1, 0), new UnityEngine.Rect(0, 0, 40*1, 0), new UnityEngine.Rect(0, 0, 60*1, 0), new UnityEngine.Rect(0, 0, 320*0.24f, 0), };
        gameNameField = new UnityEngine.Rect[] { new UnityEngine.Rect(0, 0, 13*3, 0), new UnityEngine.Rect(0, 0, 13*4, 0), new UnityEngine.Rect(0, 0, 65*1, 0), new UnityEngine.Rect(0, 0, 97.5f, 0), new UnityEngine.Rect(0, 0, 208*0.6f, 0), };
        buttonField = new UnityEngine.Rect[] { new UnityEngine.Rect(0, 0, 60*1, 0), new UnityEngine.Rect(0, 0, 80*1, 0), new UnityEngine.Rect(0, 0, 100*1, 0), new UnityEngine.Rect(0, 0, 150*1, 0), new UnityEngine.Rect(0, 0, 192*1, 0), };
        // PASSANDPLAY and RANDOMMATCH are never assigned and keep the int default 0, the first
        // toolbar index. FINDMATCH, JOINMATCH and CREATEMATCH equal the indexes of "Find", "Join"
        // and "Create" in DrawNetworked's toolbar. BLUETOOTHCREATEMATCH (4) lies outside that
        // range.
        BLUETOOTH = 1;
        NETWORKED = 2;
        FINDMATCH = 1;
        JOINMATCH = 2;
        CREATEMATCH = 3;
        BLUETOOTHCREATEMATCH = 4;
        // Seconds between host-list requests, compared in Update with a timer fed by
        // Time.deltaTime.
        requestTime = 5;
    }

    public override void Awake()
    {
        base.Awake();
        // Looked up by GameObject name; DrawBlueTooth, DrawPassAndPlay and DrawNetworked set the
        // protocol through it.
        gameRules = ((GameRules)UnityEngine.GameObject.Find("GameRules").GetComponent(typeof(GameRules)));
        numberOfNetworkNotifications = 0;
        useValues = false;
        // Starts true, so the full menu shows until SetNetworkState clears the flag and OnGUI
        // shows the network popup instead.
        wasNotifiedNetwork = true;
    }

    public override void Start()
    {
        serverPassword = string.Empty;
        typeOfTwoPlayer = 0;
        findOrCreateServer = 0;
        // The player 1 name is stored under "RightPlayer1" and player 2 under "LeftPlayer1".
        // Continue writes them back under the same keys.
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1");
        defaultPlayer2Name = dataController.GetDefaultName("LeftPlayer1");
        serverName = string.Empty;
    }

    public override void Update()
    {
        requestTimer += UnityEngine.Time.deltaTime;
        // Fires once requestTimer reaches 5 or more. The Refresh button in DrawFindMatch sets the
        // timer to requestTime, so the next Update requests at once.
        if (!(requestTimer < requestTime))
        {
            UnityEngine.MasterServer.RequestHostList(GameController.GetProductName());
            requestTimer = 0;
        }
    }

    public override void OnGUI()
    {
        base.OnGUI();
        // Taken before any toolbar can change typeOfTwoPlayer, so each Draw* method can tell that
        // the mode changed in this frame and set the GameRules protocol only once per change.
        lastTypeOfTwoPlayer = typeOfTwoPlayer;
        menuController.BeginGroup();
        menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
        // Drawn with the title font set just above; the label font is switched to labelFont only
        // after this, so every later label uses it.
        UnityEngine.GUI.Label(Animations.SineInFromRight(genericTitle[menuController.GetResolutionIndex()], animationFrame), "2 Player", menuData.guiSkin.label);
        menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.textField.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.customStyles[0].font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
        var noNetwork = false;
        var toolbarRect = typeOfTwoPlayerToolbar[menuController.GetResolutionIndex()];
        var correctedType = typeOfTwoPlayer;
        if (isConnectedToInternet && wasNotifiedNetwork && !(noNetwork))
        {
            if (GameController.isOnKongregate == false)
            {
                // The toolbar gets a sixth of the stored width, e.g. 300 becomes 50 at resolution
                // index 1.
                toolbarRect.width = toolbarRect.width / 6.0f;
                if (correctedType == NETWORKED)
                {
                    // NETWORKED (2) has no button of its own. It is shown as index 1, "Online", so
                    // the toolbar highlights it.
                    correctedType = BLUETOOTH;
                }
                correctedType = UnityEngine.GUI.Toolbar(Animations.SineInFromRight(toolbarRect, animationFrame), correctedType, new string[] { "Pass 'N Play", "Online" }, menuData.guiSkin.customStyles[0]);
                // A toolbar result of 1, the "Online" button, is stored as NETWORKED and not
                // BLUETOOTH; 0 is stored as it is.
                if (correctedType == BLUETOOTH)
                {
                    typeOfTwoPlayer = NETWORKED;
                }
                else
                {
                    typeOfTwoPlayer = correctedType;
                }
            }
            else
            {
                // On Kongregate no toolbar is drawn, and BLUETOOTH is set again every frame.
                typeOfTwoPlayer = BLUETOOTH;
            }
        }
        else if ((!(isConnectedToInternet) && wasNotifiedNetwork) || noNetwork == true)
        {
            // Reset to 0 every frame offline, so an earlier Online choice cannot stay active. The
            // single-button toolbar can only return 0.
            typeOfTwoPlayer = 0;
            toolbarRect.width = toolbarRect.width / 3.0f;
            typeOfTwoPlayer = UnityEngine.GUI.Toolbar(Animations.SineInFromRight(toolbarRect, animationFrame), typeOfTwoPlayer, new string[] { "Pass 'N Play" }, menuData.guiSkin.customStyles[0]);
        }
        else if (!(wasNotifiedNetwork))
        {
            // Only the popup is drawn. No mode panel and no Continue or Back button appear until
            // its OK button sets wasNotifiedNetwork.
            DrawNetworkPopup();
        }
        if (wasNotifiedNetwork && typeOfTwoPlayer == PASSANDPLAY)
        {
            DrawPassAndPlay();
        }
        else if (wasNotifiedNetwork && typeOfTwoPlayer == BLUETOOTH)
        {
            DrawBlueTooth();
        }else if (wasNotifiedNetwork && typeOfTwoPlayer == NETWORKED)
        {
            DrawNetworked();
        }
        if (wasNotifiedNetwork || noNetwork)
        {
            if (UnityEngine.GUI.Button(Animations.SineInFromRight(genericForward[menuController.GetResolutionIndex()], animationFrame), "Continue", menuData.guiSkin.button))
            {
                useValues = true;
                menuController.PlayClick();
                dataController.SetDefaultName("LeftPlayer1", defaultPlayer2Name);
                dataController.SetDefaultName("RightPlayer1", defaultPlayer1Name);
                // BLUETOOTH has no branch here; DrawBlueTooth's own buttons switch menus directly.
                if (typeOfTwoPlayer == PASSANDPLAY)
                {
                    menuController.SetMenu("GameStyle");
                }
                else if (typeOfTwoPlayer == NETWORKED)
                {
                    // RANDOMMATCH is 0, so Online with no sub-choice goes to "RandomConnecting".
                    // BLUETOOTHCREATEMATCH (4) matches no branch.
                    if (findOrCreateServer == RANDOMMATCH)
                    {
                        menuController.SetMenu("RandomConnecting");
                    }
                    else if (findOrCreateServer == FINDMATCH)
                    {
                        menuController.SetMenu("Connecting");
                    }
                    else if (findOrCreateServer == JOINMATCH)
                    {
                        menuController.SetMenu("Connecting");
                    }
                    else if (findOrCreateServer == CREATEMATCH)
                    {
                        menuController.SetMenu("GameStyle");
                    }
                }
            }
            if (UnityEngine.GUI.Button(Animations.SineInFromRight(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button))
            {
                // Clearing useValues marks the selections as not to be used once the menu is left
                // backwards.
                useValues = false;
                menuController.SetMenu("NewGame");
                menuController.PlayClick();
            }
        }
        menuController.EndGroup();
    }

    public virtual void DrawBlueTooth()
    {
        // True only on the frame the mode toolbar switched into this mode.
        if (lastTypeOfTwoPlayer != typeOfTwoPlayer)
        {
            gameRules.SetProtocol("BlueTooth");
        }
        // Drawn in the IP-label and password-label rects, reusing those positions as two stacked
        // buttons.
        if (UnityEngine.GUI.Button(Animations.SineInFromRight(findOrCreateIPLabel[menuController.GetResolutionIndex()], animationFrame), "Create Match", menuData.guiSkin.button))
        {
            // Stored as 4 so GetValues reports a Bluetooth host choice that no networked sub-mode
            // shares.
            findOrCreateServer = BLUETOOTHCREATEMATCH;
            menuController.SetMenu("GameStyle");
        }
        if (UnityEngine.GUI.Button(Animations.SineInFromRight(findOrCreatePasswordLabel[menuController.GetResolutionIndex()], animationFrame), "Find Match", menuData.guiSkin.button))
        {
            GameRules gameRules = ((GameRules)UnityEngine.GameObject.Find("GameRules").GetComponent(typeof(GameRules)));
            // Marks this device as the joining side. OnEnable sets it back to server each time the
            // menu is shown.
            gameRules.SetIsServer(false);
            menuController.SetMenu("WaitingForBlueTooth");
        }
    }

    public virtual void DrawNetworkPopup()
    {
        if (!(isConnectedToInternet))
        {
            UnityEngine.GUI.Label(Animations.SineInFromRight(networkStatusTitle[menuController.GetResolutionIndex()], animationFrame), "No Wi Fi Network Available!", menuData.guiSkin.label);
            UnityEngine.GUI.Label(Animations.SineInFromRight(networkStatusDesc[menuController.GetResolutionIndex()], animationFrame), "Connect to Wi Fi Network to play online!!", menuData.guiSkin.label);
        }
        else
        {
            UnityEngine.GUI.Label(Animations.SineInFromRight(networkStatusTitle[menuController.GetResolutionIndex()], animationFrame), "Wi Fi Network Is Available!", menuData.guiSkin.label);
            UnityEngine.GUI.Label(Animations.SineInFromRight(networkStatusDesc[menuController.GetResolutionIndex()], animationFrame), "Pass N' Play and Network Play Enabled.", menuData.guiSkin.label);
        }
        // Shares its rect with the player-2 name label. Pressing it is the only way this method
        // unlocks the menu.
        if (UnityEngine.GUI.Button(Animations.SineInFromRight(generic2PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "OK", menuData.guiSkin.button))
        {
            wasNotifiedNetwork = true;
        }
    }

    public virtual void DrawPassAndPlay()
    {
        if (lastTypeOfTwoPlayer != typeOfTwoPlayer)
        {
            gameRules.SetProtocol("SingleDevice");
        }
        UnityEngine.GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "Player 1", menuData.guiSkin.label);
        // GUI.TextField returns the edited text each frame, capped at 25 characters; assigning it
        // back keeps the edit.
        defaultPlayer1Name = UnityEngine.GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        UnityEngine.GUI.Label(Animations.SineInFromRight(generic2PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "Player 2", menuData.guiSkin.label);
        defaultPlayer2Name = UnityEngine.GUI.TextField(Animations.SineInFromRight(generic2PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer2Name, 25, menuData.guiSkin.textField);
    }

    public virtual void DrawNetworked()
    {
        if (lastTypeOfTwoPlayer != typeOfTwoPlayer)
        {
            gameRules.SetProtocol("Networked");
        }
        // Returns 0..3 for Random, Find, Join and Create, which match RANDOMMATCH..CREATEMATCH.
        findOrCreateServer = UnityEngine.GUI.Toolbar(Animations.SineInFromRight(findOrCreateMatchToolbar[menuController.GetResolutionIndex()], animationFrame), findOrCreateServer, new string[] { "Random", "Find", "Join", "Create" }, menuData.guiSkin.customStyles[0]);
        if (findOrCreateServer == RANDOMMATCH)
        {
            DrawRandomMatch();
        }
        // These are separate ifs, not else-ifs. When DrawFindMatch sets findOrCreateServer to 2
        // for a password-protected host, the Join panel is also drawn in that same call.
        if (findOrCreateServer == FINDMATCH)
        {
            DrawFindMatch();
        }
        if (findOrCreateServer == JOINMATCH)
        {
            DrawJoinMatch();
        }
        if (findOrCreateServer == CREATEMATCH)
        {
            DrawCreateMatch();
        }
    }

    public virtual void DrawRandomMatch()
    {
        UnityEngine.GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "My Name", menuData.guiSkin.label);
        defaultPlayer1Name = UnityEngine.GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
    }

    public virtual void DrawFindMatch()
    {
        UnityEngine.GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "My Name", menuData.guiSkin.label);
        defaultPlayer1Name = UnityEngine.GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        var length = 0;
        // Reads the list gathered by the MasterServer requests in Update; this call sends no
        // request of its own.
        hostList = UnityEngine.MasterServer.PollHostList();
        if (!(hostList == null))
        {
            length = hostList.Length;
        }
        else
        {
            length = 0;
        }
        var rect = findMatchBox[menuController.GetResolutionIndex()];
        // The content rect grows by one server row per host. At index 1 with 3 hosts: 75 + 25 * 3
        // = 150.
        rect.height = rect.height + serverLabel[menuController.GetResolutionIndex()].height * length;
        findMatchScrollPos = UnityEngine.GUI.BeginScrollView(Animations.SineInFromRight(findMatchScrollView[menuController.GetResolutionIndex()], animationFrame), findMatchScrollPos, rect);
        UnityEngine.GUI.Box(Animations.SineInFromRight(rect, animationFrame), string.Empty);
        if (UnityEngine.GUI.Button(Animations.SineInFromRight(connectToServerButton[menuController.GetResolutionIndex()], animationFrame), "Refresh", menuData.guiSkin.button))
        {
            // Empties the list, and the timer set to requestTime makes the next Update send a
            // fresh request.
            UnityEngine.MasterServer.ClearHostList();
            requestTimer = requestTime;
        }
        if (!(hostList == null))
        {
            UnityEngine.GUI.Box(Animations.SineInFromRight(serverLabel[menuController.GetResolutionIndex()], animationFrame), hostList.Length + " Servers Found", menuData.guiSkin.label);
            var spot = 1;
            // spot starts at 2, so the first host row sits two row heights below the serverLabel
            // y. At index 1 that is 200 + 25 * 2 = 250, the next 275, leaving one empty row under
            // the header.
            spot = spot + 1;
            foreach (UnityEngine.HostData hostData in hostList)
            {
                rect = serverLabel[menuController.GetResolutionIndex()];
                rect.y = rect.y + rect.height * spot;
                float passwordWidth = passwordField[menuController.GetResolutionIndex()].width;
                float natWidth = natField[menuController.GetResolutionIndex()].width;
                float ipWidth = ipField[menuController.GetResolutionIndex()].width;
                float portWidth = portField[menuController.GetResolutionIndex()].width;
                float gameNameWidth = gameNameField[menuController.GetResolutionIndex()].width;
                float buttonWidth = buttonField[menuController.GetResolutionIndex()].width;
                // Columns run left to right: password, NAT, IP, port, name, button. Each x is the
                // previous x plus the previous column width. At index 1 starting from x 10: 10,
                // 42, 66, 140.4, 172.4, 224.4.
                rect.width = passwordWidth;
                if (hostData.passwordProtected)
                {
                    UnityEngine.GUI.Label(Animations.SineInFromRight(rect, animationFrame), "PASS", menuData.guiSkin.label);
                }
                else
                {
                    UnityEngine.GUI.Label(Animations.SineInFromRight(rect, animationFrame), "    ", menuData.guiSkin.label);
                }
                rect.x = rect.x + passwordWidth;
                rect.width = natWidth;
                if (hostData.useNat)
                {
                    UnityEngine.GUI.Label(Animations.SineInFromRight(rect, animationFrame), "NAT", menuData.guiSkin.label);
                }
                else
                {
                    UnityEngine.GUI.Label(Animations.SineInFromRight(rect, animationFrame), "   ", menuData.guiSkin.label);
                }
                rect.x = rect.x + natWidth;
                rect.width = ipWidth;
                // Only the first address in the host's ip array is shown.
                UnityEngine.GUI.Label(Animations.SineInFromRight(rect, animationFrame), hostData.ip[0], menuData.guiSkin.label);
                rect.x = rect.x + ipWidth;
                rect.width = portWidth;
                UnityEngine.GUI.Label(Animations.SineInFromRight(rect, animationFrame), hostData.port.ToString(), menuData.guiSkin.label);
                rect.x = rect.x + portWidth;
                rect.width = gameNameWidth;
                string name = hostData.gameName;
                // Names longer than 9 characters become their first 8 plus "...". "MyGameRoom1"
                // shows as "MyGameRo...", and a 9-character name is shown whole.
                if (name.Length > 9)
                {
                    name = name.Substring(0, 8);
                    name = name + "...";
                }
                UnityEngine.GUI.Label(Animations.SineInFromRight(rect, animationFrame), name, menuData.guiSkin.label);
                rect.x = rect.x + gameNameWidth;
                rect.width = buttonWidth;
                // Advanced before the button so the next host's row moves down one height.
                spot = spot + 1;
                if (UnityEngine.GUI.Button(Animations.SineInFromRight(rect, animationFrame), "Connect", menuData.guiSkin.button))
                {
                    // The chosen host's game name becomes serverName, which the Join panel shows
                    // and GetValues reports.
                    serverName = hostData.gameName;
                    dataController.SetDefaultName("RightPlayer1", defaultPlayer1Name);
                    // Cleared so a password typed for an earlier host is not reused.
                    serverPassword = string.Empty;
                    if (!(hostData.passwordProtected))
                    {
                        menuController.SetMenu("Connecting");
                    }
                    else
                    {
                        // 2 is JOINMATCH. The toolbar then shows Join with serverName already
                        // filled in, and the player types the password there before pressing
                        // Continue.
                        findOrCreateServer = 2;
                    }
                }
            }
        }
        else
        {
            UnityEngine.GUI.Box(Animations.SineInFromRight(serverLabel[menuController.GetResolutionIndex()], animationFrame), "Error Finding Servers", menuData.guiSkin.label);
        }
        UnityEngine.GUI.EndScrollView();
    }

    public virtual void DrawJoinMatch()
    {
        UnityEngine.GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "My Name", menuData.guiSkin.label);
        defaultPlayer1Name = UnityEngine.GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        UnityEngine.GUI.Label(Animations.SineInFromRight(findOrCreateIPLabel[menuController.GetResolutionIndex()], animationFrame), "Friend's Game Title:", menuData.guiSkin.label);
        // Game titles are capped at 15 characters, passwords at 25.
        serverName = UnityEngine.GUI.TextField(Animations.SineInFromRight(findOrCreateIPTextField[menuController.GetResolutionIndex()], animationFrame), serverName, 15, menuData.guiSkin.textField);
        UnityEngine.GUI.Label(Animations.SineInFromRight(findOrCreatePasswordLabel[menuController.GetResolutionIndex()], animationFrame), "Friend's Password:", menuData.guiSkin.label);
        serverPassword = UnityEngine.GUI.TextField(Animations.SineInFromRight(findOrCreatePasswordTextField[menuController.GetResolutionIndex()], animationFrame), serverPassword, 25, menuData.guiSkin.textField);
    }

    public virtual void DrawCreateMatch()
    {
        UnityEngine.GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "My Name", menuData.guiSkin.label);
        defaultPlayer1Name = UnityEngine.GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        UnityEngine.GUI.Label(Animations.SineInFromRight(findOrCreateIPLabel[menuController.GetResolutionIndex()], animationFrame), "Game Title:", menuData.guiSkin.label);
        serverName = UnityEngine.GUI.TextField(Animations.SineInFromRight(findOrCreateIPTextField[menuController.GetResolutionIndex()], animationFrame), serverName, 15, menuData.guiSkin.textField);
        UnityEngine.GUI.Label(Animations.SineInFromRight(findOrCreatePasswordLabel[menuController.GetResolutionIndex()], animationFrame), "Game Password:", menuData.guiSkin.label);
        serverPassword = UnityEngine.GUI.TextField(Animations.SineInFromRight(findOrCreatePasswordTextField[menuController.GetResolutionIndex()], animationFrame), serverPassword, 25, menuData.guiSkin.textField);
    }

    public override void OnEnable()
    {
        GameRules gameRules = (GameRules)UnityEngine.GameObject.Find("GameRules").GetComponent(typeof(GameRules));
        // Every showing of this menu starts as the host side; only Bluetooth "Find Match" sets it
        // to false.
        gameRules.SetIsServer(true);
        Menu.AddGameInfo("Select How To Play.", true);
        // Set true on entry, so the values count as current until Back or Flush clears the flag.
        useValues = true;
        // Resets the networked sub-mode to Random (0) on each showing, so a Find, Join or Create
        // choice from an earlier visit is not kept.
        findOrCreateServer = 0;
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1");
        defaultPlayer2Name = dataController.GetDefaultName("LeftPlayer1");
    }

    public override void OnDisable()
    {
    }

    public override System.Collections.Hashtable GetValues()
    {
        base.GetValues();
        System.Collections.Hashtable moveForward = new System.Collections.Hashtable();
        // Keys read from this table are the literal strings here. Renaming a key changes what any
        // reader of the table finds.
        moveForward.Add("typeOfTwoPlayer", typeOfTwoPlayer);
        moveForward.Add("findOrCreateServer", findOrCreateServer);
        moveForward.Add("serverName", serverName);
        moveForward.Add("serverPassword", serverPassword);
        var i = 0;
        for (i = 0; i < playerAIDifficulty.Length; i = i + 1)
        {
            // Keys are numbered from 1, e.g. "playerAIDifficulty1" for index 0.
            moveForward.Add("playerAIDifficulty" + (i + 1), playerAIDifficulty[i]);
        }

        for (i = 0; i < playerIsHuman.Length; i = i + 1)
        {
            moveForward.Add("playerIsHuman" + (i + 1), playerIsHuman[i]);
        }

        // Bounded by playerIsHuman.Length (4), giving "playerReracks1".."playerReracks4", each set
        // to 2.
        for (i = 0; i < playerIsHuman.Length; i = i + 1)
        {
            moveForward.Add("playerReracks" + (i + 1), 2);
        }

        moveForward.Add("numberOfPlayers", 2);
        return moveForward;
    }

    public override void Flush()
    {
        // Clears the same flag that Back clears and that Continue and OnEnable set.
        useValues = false;
    }

    public override bool UseValues()
    {
        return useValues;
    }

    public override void SetNetworkState(bool on)
    {
        // The counter stops at 2. First call with on true: count 1, flag kept, no popup. First
        // call with on false: count 1, flag cleared, popup shown. Every later call: count 2, flag
        // cleared, so the popup appears again whatever the state.
        if (numberOfNetworkNotifications < 2)
        {
            numberOfNetworkNotifications = numberOfNetworkNotifications + 1;
        }
        if (numberOfNetworkNotifications >= 2)
        {
            wasNotifiedNetwork = false;
        }
        else if (!(on))
        {
            wasNotifiedNetwork = false;
        }
        // Stored after the flag logic. OnGUI and DrawNetworkPopup read it on their next call to
        // choose the toolbar and the popup text.
        isConnectedToInternet = on;

    }

    public override void Main()
    {
    }

    private string defaultPlayer1Name;

    private string defaultPlayer2Name;

    private int[] playerAIDifficulty;

    private bool[] playerIsHuman;

    private UnityEngine.Rect[] typeOfTwoPlayerToolbar;

    private UnityEngine.Rect[] findOrCreateMatchToolbar;

    private UnityEngine.Rect[] findOrCreateIPLabel;

    private UnityEngine.Rect[] findOrCreateIPTextField;

    private UnityEngine.Rect[] findOrCreatePasswordLabel;

    private UnityEngine.Rect[] findOrCreatePasswordTextField;

    protected UnityEngine.Rect[] networkStatusTitle;

    protected UnityEngine.Rect[] networkStatusDesc;

    private UnityEngine.Rect[] serverLabel;

    private UnityEngine.Rect[] connectToServerButton;

    private UnityEngine.Vector2 findMatchScrollPos;

    private UnityEngine.Rect[] findMatchScrollView;

    private UnityEngine.Rect[] findMatchBox;

    private UnityEngine.Rect[] passwordField;

    private UnityEngine.Rect[] natField;

    private UnityEngine.Rect[] ipField;

    private UnityEngine.Rect[] portField;

    private UnityEngine.Rect[] gameNameField;

    private UnityEngine.Rect[] buttonField;

    /// <summary>
    /// Refreshed by each DrawFindMatch call. Null makes that method show "Error Finding Servers"
    /// instead of rows.
    /// </summary>
    private UnityEngine.HostData[] hostList;

    /// <summary>
    /// Mode value before this frame's toolbar, compared with typeOfTwoPlayer to spot a change.
    /// </summary>
    private int lastTypeOfTwoPlayer;

    /// <summary>
    /// Holds 0 for pass-and-play, 1 for Bluetooth or 2 for networked. For Online play the toolbar
    /// index 1 is stored as 2.
    /// </summary>
    private int typeOfTwoPlayer;

    /// <summary>
    /// 0..3 from the networked toolbar, or 4 after Bluetooth "Create Match".
    /// </summary>
    private int findOrCreateServer;

    private string serverName;

    private string serverPassword;

    private int PASSANDPLAY;

    private int BLUETOOTH;

    private int NETWORKED;

    private int RANDOMMATCH;

    private int FINDMATCH;

    private int JOINMATCH;

    private int CREATEMATCH;

    private int BLUETOOTHCREATEMATCH;

    private bool isConnectedToInternet;

    /// <summary>
    /// When false, OnGUI shows only DrawNetworkPopup until its OK button sets this back to true.
    /// </summary>
    private bool wasNotifiedNetwork;

    /// <summary>
    /// Counts SetNetworkState calls up to 2, so only the first call can leave the popup hidden.
    /// </summary>
    private int numberOfNetworkNotifications;

    /// <summary>
    /// Seconds since the last host-list request; reset to 0 after each request in Update.
    /// </summary>
    private float requestTimer;

    private float requestTime;

    private GameRules gameRules;
}
