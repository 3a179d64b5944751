/*
 * Drives the online multiplayer setup screen. A four-tab toolbar chooses between a random match,
 * browsing servers, joining a named game or creating one, and each tab draws its own name, title
 * and password fields into shared fields. Update asks the master server for the host list every
 * requestTime seconds, and the Find tab polls that list each frame to lay out one row per host.
 * Continue or a row's Connect button saves the player names, switches GameRules to the networked
 * protocol and moves to the next menu. GetValues then reports the chosen tab, title and password
 * with fixed two-player settings.
 */
using System.Collections;
using UnityEngine;

[System.Serializable, AddComponentMenu("Scripts/Menus/SubClasses/MenuMultiplayerOnline")]
public class MenuMultiplayerOnline : Menu, ReceiveNetworkStates
{
    /// <summary>
    /// Caches the scene's GameRules object and resets the network-notification state, so
    /// SetNetworkState always starts counting from zero.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        gameRules = ((GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules)));
        numberOfNetworkNotifications = 0;
        useValues = false;
        wasNotifiedNetwork = true;
    }

    /// <summary>
    /// Loads the saved names crosswise: the "RightPlayer1" name feeds the local "My Name" field,
    /// and Continue writes both back under the same keys.
    /// </summary>
    public override void Start()
    {
        serverPassword = string.Empty;
        findOrCreateServer = RANDOMMATCH;
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1");
        defaultPlayer2Name = dataController.GetDefaultName("LeftPlayer1");
        serverName = string.Empty;
    }

    /// <summary>
    /// Polls on a timer instead of every frame. With requestTime at 5, a request goes out once
    /// requestTimer reaches 5 seconds, and then the timer resets. Setting requestTimer to
    /// requestTime, as Refresh does, forces a request on the next frame.
    /// </summary>
    public override void Update()
    {
        requestTimer += Time.deltaTime;
        if (!(requestTimer < requestTime))
        {
            MasterServer.RequestHostList(GameController.GetProductName());
            requestTimer = 0;
        }
    }

    /// <summary>
    /// Draws the title, sets per-resolution fonts and then the active tab. It also handles
    /// drag-scrolling of the server list and the Continue and Back buttons.
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();
        menuController.BeginGroup();
        menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromRight(genericTitle[menuController.GetResolutionIndex()], animationFrame), "MultiPlayer", menuData.guiSkin.label);
        menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.textField.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.customStyles[0].font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
        DrawNetworked();
        // Drag-scroll starts only on a click inside the unanimated scroll-view rect, and it stops
        // on mouse release. Each frame it adds twice the mouse delta, so a 10-pixel drag moves the
        // scroll position by 20.
        if (Utilities.DidClickArea(findMatchScrollView[menuController.GetResolutionIndex()]))
        {
            isScrolling = true;
            lastMousePos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
            isScrolling = false;
        if (isScrolling)
        {
            findMatchScrollPos += (Vector2)(2f * (Input.mousePosition - (Vector3)lastMousePos));
            lastMousePos = Input.mousePosition;
        }
        // Continue is not drawn on the Find tab, where each server row has its own Connect button.
        if (findOrCreateServer != FINDMATCH && GUI.Button(Animations.SineInFromRight(genericForward[menuController.GetResolutionIndex()], animationFrame), "Continue", menuData.guiSkin.button))
        {
            useValues = true;
            menuController.PlayClick();
            // The names are stored under the same crossed keys that Start and OnEnable read from.
            dataController.SetDefaultName("LeftPlayer1", defaultPlayer2Name);
            dataController.SetDefaultName("RightPlayer1", defaultPlayer1Name);
            if (findOrCreateServer == RANDOMMATCH)
            {
                gameRules.SetProtocol("Networked");
                menuController.SetMenu("RandomConnecting");
            }
            else if (findOrCreateServer == FINDMATCH)
            {
                gameRules.SetProtocol("Networked");
                menuController.SetMenu("Connecting");
            }
            else if (findOrCreateServer == JOINMATCH)
            {
                gameRules.SetProtocol("Networked");
                menuController.SetMenu("Connecting");
            }
            else if (findOrCreateServer == CREATEMATCH)
            {
                gameRules.SetProtocol("Networked");
                menuController.SetMenu("GameStyle");
            }
        }
        if (GUI.Button(Animations.SineInFromRight(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button))
        {
            useValues = false;
            menuController.SetMenu("Splash");
            menuController.PlayClick();
        }
        menuController.EndGroup();
    }

    /// <summary>
    /// The toolbar returns the selected index, 0 to 3, in the order Random, Find, Join, Create.
    /// That index is what the RANDOMMATCH (never assigned, so 0), FINDMATCH, JOINMATCH and
    /// CREATEMATCH values are compared against.
    /// </summary>
    public virtual void DrawNetworked()
    {
        findOrCreateServer = GUI.Toolbar(Animations.SineInFromRight(findOrCreateMatchToolbar[menuController.GetResolutionIndex()], animationFrame), findOrCreateServer, new string[]{ "Random", "Find", "Join", "Create" }, menuData.guiSkin.customStyles[0]);
        if (findOrCreateServer == RANDOMMATCH)
            DrawRandomMatch();
        if (findOrCreateServer == FINDMATCH)
            DrawFindMatch();
        if (findOrCreateServer == JOINMATCH)
            DrawJoinMatch();
        if (findOrCreateServer == CREATEMATCH)
            DrawCreateMatch();
    }

    public virtual void DrawRandomMatch()
    {
        GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "My Name", menuData.guiSkin.label);
        defaultPlayer1Name = GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
    }

    /// <summary>
    /// Rebuilds the server list every GUI pass from whatever MasterServer.PollHostList currently
    /// holds. A null list shows an error row instead of hosts.
    /// </summary>
    public virtual void DrawFindMatch()
    {
        GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "My Name", menuData.guiSkin.label);
        defaultPlayer1Name = GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        int matchAmount = 0;
        hostList = MasterServer.PollHostList();
        if (hostList != null)
            matchAmount = hostList.Length;
        else
            matchAmount = 0;
        // Rect is a struct, so this local copy can grow without changing the stored layout. With
        // resolution index 4 and 3 hosts, the height becomes 4000 + 60 × 3 = 4180.
        Rect findMatchBox = this.findMatchBox[menuController.GetResolutionIndex()];
        findMatchBox.height = findMatchBox.height + serverLabel[menuController.GetResolutionIndex()].height * matchAmount;
        findMatchScrollPos = GUI.BeginScrollView(Animations.SineInFromRight(findMatchScrollView[menuController.GetResolutionIndex()], animationFrame), findMatchScrollPos, findMatchBox);
        GUI.Box(Animations.SineInFromRight(findMatchBox, animationFrame), string.Empty);
        // Clearing the list and maxing out the timer makes Update send a new request on the next
        // frame.
        if (GUI.Button(Animations.SineInFromRight(connectToServerButton[menuController.GetResolutionIndex()], animationFrame), "Refresh", menuData.guiSkin.button))
        {
            MasterServer.ClearHostList();
            requestTimer = requestTime;
        }
        if (hostList != null)
        {
            GUI.Box(Animations.SineInFromRight(serverLabel[menuController.GetResolutionIndex()], animationFrame), hostList.Length + " Servers Found", menuData.guiSkin.label);
            // The row counter starts at 2 because row 1 is the "Servers Found" header. At
            // resolution index 4, the first host row sits at y = 315 + 60 × 2 − 20 = 415.
            var i = 1;
            i = checked(i+1);
            HostData[] hosts = hostList;
            int index = 0;
            while (index < hosts.Length)
            {
                HostData host = hosts[index];
                index++;
                {
                    // Each row starts from a copy of the header rect and then steps right through
                    // columns. The column widths come from the width-only rect arrays: password
                    // flag, NAT flag, first IP, port, game name, button.
                    Rect rowRect = this.serverLabel[menuController.GetResolutionIndex()];
                    rowRect.y = rowRect.y + rowRect.height * i - 20;
                    float pass_width = passwordField[menuController.GetResolutionIndex()].width;
                    float nat_width = natField[menuController.GetResolutionIndex()].width;
                    float ip_width = ipField[menuController.GetResolutionIndex()].width;
                    float port_width = portField[menuController.GetResolutionIndex()].width;
                    float gameName_width = gameNameField[menuController.GetResolutionIndex()].width;
                    float button_width = buttonField[menuController.GetResolutionIndex()].width;
                    rowRect.width = pass_width;
                    if (host.passwordProtected)
                        GUI.Label(Animations.SineInFromRight(rowRect, animationFrame), "PASS", menuData.guiSkin.label);
                    else
                        GUI.Label(Animations.SineInFromRight(rowRect, animationFrame), "    ", menuData.guiSkin.label);
                    rowRect.x = rowRect.x + pass_width;
                    rowRect.width = nat_width;
                    if (host.useNat)
                        GUI.Label(Animations.SineInFromRight(rowRect, animationFrame), "NAT", menuData.guiSkin.label);
                    else
                        GUI.Label(Animations.SineInFromRight(rowRect, animationFrame), "   ", menuData.guiSkin.label);
                    rowRect.x = rowRect.x + nat_width;
                    rowRect.width = ip_width;
                    GUI.Label(Animations.SineInFromRight(rowRect, animationFrame), host.ip[0], menuData.guiSkin.label);
                    rowRect.x = rowRect.x + ip_width;
                    rowRect.width = port_width;
                    GUI.Label(Animations.SineInFromRight(rowRect, animationFrame), host.port.ToString(), menuData.guiSkin.label);
                    rowRect.x = rowRect.x + port_width;
                    rowRect.width = gameName_width;
                    string gameStr = host.gameName;
                    // Names longer than 9 characters become their first 8 characters plus "...". A
                    // 9-character name is shown in full.
                    if (gameStr.Length > 9)
                    {
                        gameStr = gameStr.Substring(0, 8);
                        gameStr = gameStr + "...";
                    }
                    GUI.Label(Animations.SineInFromRight(rowRect, animationFrame), gameStr, menuData.guiSkin.label);
                    // The Connect button is pulled 25 units back into the name column, widened by
                    // 13 and raised by 10, with a fixed height of 45.
                    rowRect.x = rowRect.x + (gameName_width - 25);
                    rowRect.width = button_width + 13;
                    rowRect.height = 45;
                    // Advances the row counter for the next host. This row's y is already set, so
                    // the increment does not move the current button.
                    i = checked(i+1);
                    rowRect.y = rowRect.y - 10;
                    if (GUI.Button(Animations.SineInFromRight(rowRect, animationFrame), "Connect", menuData.guiSkin.button))
                    {
                        gameRules.SetProtocol("Networked");
                        // Copies the host's title into serverName and clears the password. A
                        // protected host switches to the Join tab, where the title is already
                        // filled in and only the password needs typing.
                        serverName = host.gameName;
                        dataController.SetDefaultName("RightPlayer1", defaultPlayer1Name);
                        serverPassword = string.Empty;
                        if (!host.passwordProtected)
                            menuController.SetMenu("Connecting");
                        else
                            findOrCreateServer = JOINMATCH;
                    }
                }
            }
        }
        else
        {
            GUI.Box(Animations.SineInFromRight(serverLabel[menuController.GetResolutionIndex()], animationFrame), "Error Finding Servers", menuData.guiSkin.label);
        }
        GUI.EndScrollView();
    }

    /// <summary>
    /// Join and Create edit the same serverName (max 15 chars) and serverPassword (max 25 chars),
    /// so values typed on one tab remain when the other is chosen.
    /// </summary>
    public virtual void DrawJoinMatch()
    {
        GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "My Name", menuData.guiSkin.label);
        defaultPlayer1Name = GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        GUI.Label(Animations.SineInFromRight(findOrCreateIPLabel[menuController.GetResolutionIndex()], animationFrame), "Friend's Game Title:", menuData.guiSkin.label);
        serverName = GUI.TextField(Animations.SineInFromRight(findOrCreateIPTextField[menuController.GetResolutionIndex()], animationFrame), serverName, 15, menuData.guiSkin.textField);
        GUI.Label(Animations.SineInFromRight(findOrCreatePasswordLabel[menuController.GetResolutionIndex()], animationFrame), "Friend's Password:", menuData.guiSkin.label);
        serverPassword = GUI.TextField(Animations.SineInFromRight(findOrCreatePasswordTextField[menuController.GetResolutionIndex()], animationFrame), serverPassword, 25, menuData.guiSkin.textField);
    }

    public virtual void DrawCreateMatch()
    {
        GUI.Label(Animations.SineInFromRight(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "My Name", menuData.guiSkin.label);
        defaultPlayer1Name = GUI.TextField(Animations.SineInFromRight(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), defaultPlayer1Name, 25, menuData.guiSkin.textField);
        GUI.Label(Animations.SineInFromRight(findOrCreateIPLabel[menuController.GetResolutionIndex()], animationFrame), "Game Title:", menuData.guiSkin.label);
        serverName = GUI.TextField(Animations.SineInFromRight(findOrCreateIPTextField[menuController.GetResolutionIndex()], animationFrame), serverName, 15, menuData.guiSkin.textField);
        GUI.Label(Animations.SineInFromRight(findOrCreatePasswordLabel[menuController.GetResolutionIndex()], animationFrame), "Game Password:", menuData.guiSkin.label);
        serverPassword = GUI.TextField(Animations.SineInFromRight(findOrCreatePasswordTextField[menuController.GetResolutionIndex()], animationFrame), serverPassword, 25, menuData.guiSkin.textField);
    }

    /// <summary>
    /// Runs each time the menu is shown. It marks this side as server, resets the protocol to
    /// "SingleDevice" until Continue or Connect sets "Networked", returns to the Random tab and
    /// reloads the saved names.
    /// </summary>
    public override void OnEnable()
    {
        var gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
        gameRules.SetIsServer(true);
        gameRules.SetProtocol("SingleDevice");
        Menu.AddGameInfo("Select How To Play.", true);
        useValues = true;
        findOrCreateServer = RANDOMMATCH;
        defaultPlayer1Name = dataController.GetDefaultName("RightPlayer1");
        defaultPlayer2Name = dataController.GetDefaultName("LeftPlayer1");
    }

    public override void OnDisable()
    {
    }

    /// <summary>
    /// Builds a fresh table on each call. The per-player keys are 1-based, so index 0 becomes
    /// "playerAIDifficulty1". The reracks loop runs over the length of playerIsHuman and gives
    /// every one of the four players the value 2.
    /// </summary>
    public override Hashtable GetValues()
    {
        // The base result is not merged into this table.
        base.GetValues();
        Hashtable values = new Hashtable();
        values.Add("typeOfTwoPlayer", 2);
        values.Add("findOrCreateServer", findOrCreateServer);
        values.Add("serverName", serverName);
        values.Add("serverPassword", serverPassword);
        int i;
        for (i = 0; i < playerAIDifficulty.Length; i = checked(i+1))
        {
            values.Add("playerAIDifficulty" + checked(i+1).ToString(), playerAIDifficulty[i]);
        }
        for (i = 0; i < playerIsHuman.Length; i = checked(i+1))
        {
            values.Add("playerIsHuman" + checked(i+1).ToString(), playerIsHuman[i]);
        }
        for (i = 0; i < playerIsHuman.Length; i = checked(i+1))
        {
            values.Add("playerReracks" + checked(i+1).ToString(), 2);
        }
        values.Add("numberOfPlayers", 2);
        return values;
    }

    /// <summary>
    /// Clearing useValues makes UseValues report false until OnEnable or Continue sets it again.
    /// </summary>
    public override void Flush()
    {
        useValues = false;
    }

    public override bool UseValues()
    {
        return useValues;
    }

    /// <summary>
    /// The notification count is capped at 2. The first call with on = true leaves
    /// wasNotifiedNetwork true, while the second call, or any call with on = false, clears it.
    /// Losing the connection while this menu is enabled sends the player back to "Multiplayer".
    /// </summary>
    public override void SetNetworkState(bool on)
    {
        if (numberOfNetworkNotifications < 2)
            numberOfNetworkNotifications = checked(numberOfNetworkNotifications+1);
        if (numberOfNetworkNotifications >= 2)
            wasNotifiedNetwork = false;
        else if (!on)
            wasNotifiedNetwork = false;
        isConnectedToInternet = on;
        if (!on && enabled)
            menuController.SetMenu("Multiplayer");
    }

    public override void Main()
    {
    }

    private bool isScrolling;

    private Vector2 lastMousePos;

    private string defaultPlayer1Name;

    private string defaultPlayer2Name;

    /// <summary>
    /// One entry per player slot, four in all, read only by GetValues.
    /// </summary>
    private int[] playerAIDifficulty;

    private bool[] playerIsHuman;

    /// <summary>
    /// Each layout array holds five rects, one per resolution index, so GetResolutionIndex must
    /// return 0 to 4.
    /// </summary>
    private Rect[] findOrCreateMatchToolbar;

    private Rect[] findOrCreateIPLabel;

    private Rect[] findOrCreateIPTextField;

    private Rect[] findOrCreatePasswordLabel;

    private Rect[] findOrCreatePasswordTextField;

    private Rect[] serverLabel;

    private Rect[] connectToServerButton;

    private Vector2 findMatchScrollPos;

    private Rect[] findMatchScrollView;

    private Rect[] findMatchBox;

    /// <summary>
    /// These column arrays supply only widths. Their x, y and height are ignored when rows are laid
    /// out.
    /// </summary>
    private Rect[] passwordField;

    private Rect[] natField;

    private Rect[] ipField;

    private Rect[] portField;

    private Rect[] gameNameField;

    private Rect[] buttonField;

    private HostData[] hostList;

    private string serverName;

    private string serverPassword;

    /// <summary>
    /// Index of the selected toolbar tab. OnEnable resets it to RANDOMMATCH, and the Connect button
    /// on a password-protected host sets it to JOINMATCH.
    /// </summary>
    private int findOrCreateServer;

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
    /// Set true at construction and in Awake; SetNetworkState clears it as traced there.
    /// </summary>
    private bool wasNotifiedNetwork;

    private int numberOfNetworkNotifications;

    /// <summary>
    /// Seconds since the last host-list request. It counts up in Update and is compared against
    /// requestTime.
    /// </summary>
    private float requestTimer;

    private float requestTime;

    private GameRules gameRules;

    public MenuMultiplayerOnline()
    {
        lastMousePos = Vector2.zero;
        playerAIDifficulty = new int[]{ 0, 0, 0, 0 };
        playerIsHuman = new bool[]{ true, true, false, false };
        findOrCreateMatchToolbar = new Rect[]{ new Rect(7.5f, 120f, 225f, 26.25f), new Rect(10f, 120f, 300f, 35f), new Rect(0f, 65f, 375f, 50f), new Rect(18.75f, 90f, 562.5f, 50f), new Rect(5, 170, 640, 50) };
        findOrCreateIPLabel = new Rect[]{ new Rect(7.5f, 150f, 150f, 18.75f), new Rect(10f, 200f, 200f, 25f), new Rect(12.5f, 250f, 250f, 31.25f), new Rect(18.75f, 375f, 375f, 46.875f), new Rect(24, 350, 480, 60) };
        findOrCreateIPTextField = new Rect[]{ new Rect(157.5f, 150f, 75f, 18.75f), new Rect(210f, 200f, 100f, 25f), new Rect(262.5f, 250f, 125f, 31.25f), new Rect(393.75f, 375f, 187.5f, 46.87f), new Rect(180, 350, 300, 30) };
        findOrCreatePasswordLabel = new Rect[]{ new Rect(7.5f, 180f, 150f, 18.75f), new Rect(10f, 240f, 200f, 25f), new Rect(12.5f, 300f, 250f, 31.25f), new Rect(18.75f, 450f, 375f, 46.87f), new Rect(24, 400, 480, 60) };
        findOrCreatePasswordTextField = new Rect[]{ new Rect(157.5f, 180f, 75f, 18.75f), new Rect(210f, 240f, 100f, 25f), new Rect(262.5f, 300f, 125f, 31.25f), new Rect(393.75f, 450f, 187.5f, 46.87f), new Rect(180, 400, 300, 30) };
        serverLabel = new Rect[]{ new Rect(7.5f, 150f, 150f, 18.75f), new Rect(10f, 160f, 200f, 25f), new Rect(16f, 240f, 250f, 31.25f), new Rect(18.75f, 375f, 375f, 46.875f), new Rect(35, 315, 480, 60) };
        connectToServerButton = new Rect[]{ new Rect(150f, 150f, 67.5f, 18.75f), new Rect(200f, 160f, 100f, 35f), new Rect(255f, 240f, 112.5f, 50f), new Rect(375f, 375f, 168.75f, 46.875f), new Rect(570, 300, 120, 50) };
        findMatchScrollPos = Vector2.zero;
        findMatchScrollView = new Rect[]{ new Rect(7.5f, 150f, 225f, 56.25f), new Rect(10f, 160f, 300f, 125f), new Rect(12.5f, 170f, 375f, 200f), new Rect(18.75f, 225f, 560f, 300f), new Rect(24, 330, 710, 310) };
        // Content rect of the server scroll view. For resolution indices 2 to 4 it already starts
        // 4000 units tall, before each host row adds its label height.
        findMatchBox = new Rect[]{ new Rect(7.5f, 150f, 213.75f, 56.25f), new Rect(10f, 160f, 283f, 125f), new Rect(12.5f, 250f, 356.25f, 4000f), new Rect(18.75f, 375f, 534.375f, 4000f), new Rect(24, 310, 670, 4000) };
        passwordField = new Rect[]{ new Rect(0f, 0f, 24f, 0f), new Rect(0f, 0f, 32f, 0f), new Rect(0f, 0f, 40f, 0f), new Rect(0f, 0f, 60f, 0f), new Rect(0f, 0f, 76.8f, 0f) };
        natField = new Rect[]{ new Rect(0f, 0f, 18f, 0f), new Rect(0f, 0f, 24f, 0f), new Rect(0f, 0f, 30f, 0f), new Rect(0f, 0f, 45f, 0f), new Rect(0f, 0f, 57.6f, 0f) };
        ipField = new Rect[]{ new Rect(0f, 0f, 55.8f, 0f), new Rect(0f, 0f, 74.4f, 0f), new Rect(0f, 0f, 93f, 0f), new Rect(0f, 0f, 139.5f, 0f), new Rect(0f, 0f, 178.56f, 0f) };
        portField = new Rect[]{ new Rect(0f, 0f, 24f, 0f), new Rect(0f, 0f, 32f, 0f), new Rect(0f, 0f, 40f, 0f), new Rect(0f, 0f, 60f, 0f), new Rect(0f, 0f, 76.8f, 0f) };
        gameNameField = new Rect[]{ new Rect(0f, 0f, 39f, 0f), new Rect(0f, 0f, 52f, 0f), new Rect(0f, 0f, 65f, 0f), new Rect(0f, 0f, 97.5f, 0f), new Rect(0f, 0f, 124.8f, 0f) };
        buttonField = new Rect[]{ new Rect(0f, 0f, 60f, 0f), new Rect(0f, 0f, 80f, 0f), new Rect(0f, 0f, 120f, 20f), new Rect(0f, 0f, 150f, 0f), new Rect(0f, 0f, 170f, 0f) };
        BLUETOOTH = 1;
        NETWORKED = 2;
        FINDMATCH = 1;
        JOINMATCH = 2;
        CREATEMATCH = 3;
        BLUETOOTHCREATEMATCH = 4;
        isConnectedToInternet = true;
        wasNotifiedNetwork = true;
        requestTime = 5f;
    }
}
