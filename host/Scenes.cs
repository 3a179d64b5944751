// The scenes the engine's player would load from its scene files: each builder makes the objects
// the scripts look up by name or tag, with the components and inspector fields they read. Art is
// blank placeholders. Settings: SCORE_URL (the score site, default http://127.0.0.1:8085/).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>
    /// Builds each scene's objects in code. The names, tags and field values set here are what the
    /// scripts find at run time, so renaming one means renaming its lookups too.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Intro", Intro);
            Engine.RegisterScene("SceneX", SceneX);
            Engine.RegisterScene("Game", Game);
        }

        /// <summary>
        /// Every position passed here is in world space, children included: the cup walls below are
        /// placed by adding an offset to the cup's own slot.
        /// </summary>
        static GameObject Make(string name, Vector3 position, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.position = position;
            return go;
        }

        /// <summary>
        /// A missing asset gives null rather than an exception, so a blank field is the only sign
        /// of a wrong name.
        /// </summary>
        static T Art<T>(string name) where T : UnityEngine.Object
        {
            return (T)Resources.Load(name, typeof(T));
        }

        /// <summary>
        /// Always five variants, suffixed 0 to 4: "LoadingScreen" gives "LoadingScreen0" to
        /// "LoadingScreen4". The five progress bar rects below pair with them by index.
        /// </summary>
        static T[] PerResolution<T>(string name) where T : UnityEngine.Object
        {
            T[] all = new T[5];
            for (int i = 0; i < 5; i++) all[i] = Art<T>(name + i);
            return all;
        }

        static AudioSource Sound(GameObject go, string clip)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = Art<AudioClip>(clip);
            return source;
        }

        /// <summary>
        /// Intro and SceneX each build their own, with the licence component on the same object as
        /// the text handed to the scene's script.
        /// </summary>
        static GUIText IntelObject()
        {
            GameObject intel = Make("IntelObject", Vector3.zero);
            GUIText text = intel.AddComponent<GUIText>();
            intel.AddComponent<AppUp.StoreLicence>();
            return text;
        }

        static void Intro()
        {
            GUIText intel = IntelObject();
            Make("Intro", Vector3.zero).AddComponent<Intro>().IntelObject = intel;
        }

        static void SceneX()
        {
            GUIText intel = IntelObject();
            Make("Appstore", Vector3.zero).AddComponent<Appstore>().IntelObject = intel;
            LoadLevelWithScreen loading = Make("LoadingScreen", Vector3.zero).AddComponent<LoadLevelWithScreen>();
            loading.levelToLoad = "Game";
            // Longer than the licence refusal's delay and Appstore's wait after it together.
            loading.waitTime = 8;
            loading.loadingScreen = PerResolution<Texture2D>("LoadingScreen");
            loading.loadingEmpty = PerResolution<Texture2D>("LoadingEmpty");
            loading.loadingFull = PerResolution<Texture2D>("LoadingFull");
            // One rect per variant, in the same order as the three texture arrays above, growing
            // from the first to the last.
            loading.progressBar = new Rect[] { new Rect(0, 200, 240, 40), new Rect(0, 270, 320, 50), new Rect(0, 340, 400, 60), new Rect(0, 530, 600, 70), new Rect(0, 680, 768, 88) };
            loading.guiSkin = new GUISkin();
        }

        /// <summary>The menus in the order the controller merges their values, later ones winning:
        /// the flow's order, so the screen a player went through last has the last word.</summary>
        static readonly string[] menuStates =
        {
            "Startup", "QueryUpload", "Profile", "Splash", "NewGame", "Multiplayer", "1Player", "2Player", "Online",
            "Nearby", "PassNPlay", "Lobby", "Connecting", "RandomConnecting", "WaitingForBlueTooth", "WaitingForPlayers",
            "SelectTable", "GameStyle", "Playing", "Paused", "GameOver", "Disconnected", "Forfeited",
            "Options", "Help", "StatsSelection", "MyStats", "OnlineScores", "GameInfo", "MoreGames"
        };

        /// <summary>
        /// Paired by index with menuStates. The loop in Game names each object from one array and
        /// adds the component from the other, so both must keep the same length and order. Every
        /// type must derive from Menu, or the cast there throws.
        /// </summary>
        static readonly Type[] menuTypes =
        {
            typeof(MenuStartup), typeof(MenuQueryUpload), typeof(MenuProfile), typeof(MenuSplash), typeof(MenuNewGame),
            typeof(MenuMultiplayerSelection), typeof(Menu1Player), typeof(Menu2Player), typeof(MenuMultiplayerOnline),
            typeof(MenuMultiplayerNearby), typeof(MenuMultiplayerPassNPlay), typeof(MenuMultiplayerLobby), typeof(MenuConnecting),
            typeof(MenuRandomConnecting), typeof(MenuWaitingForBlueTooth), typeof(MenuWaitingForPlayers), typeof(MenuSelectTable),
            typeof(MenuGameStyle), typeof(MenuPlaying), typeof(MenuPaused), typeof(MenuGameOver), typeof(MenuDisconnected),
            typeof(MenuForfeited), typeof(MenuOptions), typeof(MenuHowToPlay), typeof(MenuStatsSelection), typeof(MenuMyStats),
            typeof(MenuOnlineScores), typeof(MenuGameInfo), typeof(MenuEldeMexButton)
        };

        /// <summary>The match scene. Objects are made in the order their Awake must run: the ball,
        /// cups and camera before the controllers that reset them, GameControl last, since its Awake
        /// starts the first state.</summary>
        static void Game()
        {
            // These are filled while the objects are made and copied out at the end. Anything that
            // must receive quality or game states has to be added before those copies.
            List<GameObject> qualityReceivers = new List<GameObject>();
            List<GameObject> stateReceivers = new List<GameObject>();

            // The table, the floor and the room around them.
            GameObject table = Make("Table", new Vector3(0, 1.1f, 0));
            table.AddComponent<BoxCollider>().size = new Vector3(9.5f, 1, 32);
            table.AddComponent<MeshFilter>();
            table.AddComponent<MeshRenderer>();
            MeshQualityController tableQuality = table.AddComponent<MeshQualityController>();
            // Four mesh names, with the two lowest the same. The cups below get arrays of the same
            // shape.
            tableQuality.meshes = new[] { "TableLow", "TableLow", "TableMedium", "TableHigh" };
            qualityReceivers.Add(table);
            GameObject floor = Make("Floor", new Vector3(0, -8.8f, 0));
            floor.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
            GameObject basement = Make("BasementMeshController", new Vector3(0, -8.3f, 0));
            basement.AddComponent<MeshFilter>();
            basement.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(1024, 1024) { name = "Basement" };
            basement.AddComponent<BasementMeshController>();

            // The ball, its shadow and the tracer arcs.
            GameObject ballObj = Make("Ball", new Vector3(0, 5, -15));
            ballObj.AddComponent<SphereCollider>().radius = 0.2f;
            ballObj.AddComponent<Rigidbody>().useGravity = false;
            ballObj.AddComponent<MeshFilter>();
            ballObj.AddComponent<MeshRenderer>();
            ballObj.AddComponent<DontGoThroughThings>();
            BallController ball = ballObj.AddComponent<BallController>();
            ball.bounceOffTable = Sound(ballObj, "BounceOffTable");
            ball.bounceOffCup = Sound(ballObj, "BounceOffCup");
            ball.sinkInCup = Sound(ballObj, "SinkInCup");
            ball.greatShot = Sound(ballObj, "GreatShot");
            ball.myMeshRenderer = ballObj.GetComponent<MeshRenderer>();
            ballObj.AddComponent<ResetForCamera>();
            GameObject shadow = Make("BlobShadow", new Vector3(0, 1.7f, -15));
            shadow.AddComponent<MeshRenderer>();
            shadow.AddComponent<BlobShadowController>().position = new Vector3(0, -3.3f, 0);
            foreach (string arc in new[] { "BallTracer-UpArc", "BallTracer-DownArc" })
                Make(arc, Vector3.zero).AddComponent<LineRenderer>();

            // Ten cups a side, named so that they sort in formation order, each with its wall and
            // the "Beer" trigger that holds its CupController.
            List<Vector3> slots = new Player().GetPositionArray(10);
            foreach (string side in new[] { "Left", "Right" })
            {
                for (int i = 0; i < slots.Count; i++)
                {
                    Vector3 at = slots[i];
                    // The right side is the left formation mirrored along z, as AIPlayer mirrors
                    // its aim tables for that side.
                    if (side == "Right") at.z = -at.z;
                    // Two digits keep name order equal to slot order: "LeftCup02" sorts before
                    // "LeftCup10", where "LeftCup2" would sort after it. AIPlayer sorts cups by
                    // name to line them up with its aim tables.
                    GameObject cup = Make(side + "Cup" + (i + 1).ToString("00"), at);
                    // AIPlayer finds each side's cups through these two tags.
                    cup.tag = side + "SideCup";
                    cup.AddComponent<MeshFilter>();
                    cup.AddComponent<MeshRenderer>();
                    GameObject wall = Make("Cup", at + new Vector3(0, 0.5f, 0), cup.transform);
                    wall.AddComponent<BoxCollider>().size = new Vector3(1.1f, 1, 1.1f);
                    // The CupController sits on this child. Code that starts from the controller's
                    // object reaches the cup's name and tag through its parent.
                    GameObject beer = Make("Beer", at, cup.transform);
                    BoxCollider liquid = beer.AddComponent<BoxCollider>();
                    liquid.isTrigger = true;
                    liquid.center = new Vector3(0, 1.1f, 0);
                    liquid.size = new Vector3(0.9f, 0.2f, 0.9f);
                    CupMeshQualityController cupQuality = cup.AddComponent<CupMeshQualityController>();
                    cupQuality.cup = beer.AddComponent<CupController>();
                    cupQuality.meshesFilled = new[] { "CupFilledLow", "CupFilledLow", "CupFilledMedium", "CupFilledHigh" };
                    cupQuality.meshesEmpty = new[] { "CupEmptyLow", "CupEmptyLow", "CupEmptyMedium", "CupEmptyHigh" };
                    cupQuality.disableEmptyCupAt = 1;
                    beer.AddComponent<ResetForCamera>();
                    qualityReceivers.Add(cup);
                }
            }

            // The camera, and what moves or shows in the room during the menus.
            GameObject cameraObj = Make("Main Camera", new Vector3(0, 10, -25));
            // This tag makes Camera.main return this camera, which the console's look command
            // relies on.
            cameraObj.tag = "MainCamera";
            cameraObj.transform.rotation = Quaternion.Euler(10, 0, 0);
            cameraObj.AddComponent<Camera>();
            cameraObj.AddComponent<Animation>();
            CameraController cameraController = cameraObj.AddComponent<CameraController>();
            cameraController.singlePlayerCameraMode = 1;
            cameraController.multiPlayerCameraMode = 1;
            stateReceivers.Add(cameraObj);
            GameObject lamp = Make("Lamp", new Vector3(0, 20, 0));
            lamp.AddComponent<Light>();
            lamp.AddComponent<LightQualityController>().disableAt = 1;
            qualityReceivers.Add(lamp);
            GameObject fan = Make("CeilingFan", new Vector3(0, 18, 0));
            fan.AddComponent<MeshRenderer>();
            fan.AddComponent<Rotator>();
            GameObject sign = Make("NeonSign", new Vector3(0, 12, 30));
            sign.AddComponent<MeshRenderer>();
            sign.AddComponent<uv>();
            GameObject crowd = Make("Crowd", new Vector3(0, -8.3f, 25));
            crowd.AddComponent<MeshRenderer>();
            crowd.AddComponent<RenderWhilePlaying>().statesToRender = new[] { "Playing", "Paused", "GameOver" };
            stateReceivers.Add(crowd);
            PathNodeController[] nodes = new PathNodeController[3];
            for (int i = 0; i < nodes.Length; i++)
            {
                GameObject node = Make("PathNode" + (i + 1), new Vector3(-20 + 20 * i, 10, 40));
                node.AddComponent<MeshRenderer>();
                nodes[i] = node.AddComponent<PathNodeController>();
            }
            // The modulo closes the path into a ring: PathNode3 leads back to PathNode1.
            for (int i = 0; i < nodes.Length; i++) nodes[i].nextNode = nodes[(i + 1) % nodes.Length];
            nodes[0].shouldTeleportToMe = true;
            // Starts on the first node, the same node the follower is given.
            GameObject blimp = Make("Blimp", nodes[0].transform.position);
            blimp.AddComponent<MeshRenderer>();
            PathFollower follower = blimp.AddComponent<PathFollower>();
            follower.node = nodes[0];
            follower.speed = 2;
            CullingScript culling = blimp.AddComponent<CullingScript>();
            culling.pathFollower = follower;
            // These must match the names made above, "PathNode" plus 1 to 3.
            culling.turnOnAt = "PathNode1";
            culling.turnOffAt = "PathNode3";
            for (int i = 0; i < 2; i++)
            {
                GameObject firework = Make("Firework" + (i + 1), new Vector3(-6 + 12 * i, 5, 0));
                firework.tag = "Firework";
                firework.AddComponent<ParticleEmitter>();
            }

            // The menus' shared data, and one object per menu state.
            MenuData menuData = Make("MenuData", Vector3.zero).AddComponent<MenuData>();
            menuData.guiSkin = new GUISkin { name = "MenuSkin" };
            menuData.guiSkin.customStyles = new GUIStyle[7];
            // Each of the seven styles is created, so no slot is left null.
            for (int i = 0; i < 7; i++) menuData.guiSkin.customStyles[i] = new GUIStyle();
            menuData.menuClick = Sound(menuData.gameObject, "MenuClick");
            menuData.powerBarFilled = Art<Texture>("PowerBarFilled");
            menuData.powerBarEmpty = Art<Texture>("PowerBarEmpty");
            menuData.splashScreen = Art<Texture>("SplashScreen");
            menuData.labelFont = PerResolution<Font>("LabelFont");
            menuData.smallButtonFont = PerResolution<Font>("SmallButtonFont");
            menuData.buttonFont = PerResolution<Font>("ButtonFont");
            menuData.titleFont = PerResolution<Font>("TitleFont");
            menuData.textFont = PerResolution<Font>("TextFont");
            menuData.smallDescriptionFont = PerResolution<Font>("SmallDescriptionFont");
            menuData.gameInfoFont = PerResolution<Font>("GameInfoFont");

            GameObject menuControl = Make("MenuControl", Vector3.zero);
            MenuController menuController = menuControl.AddComponent<MenuController>();
            stateReceivers.Add(menuControl);
            Menu[] menus = new Menu[menuStates.Length];
            List<GameObject> networkReceivers = new List<GameObject>();
            for (int i = 0; i < menus.Length; i++)
            {
                // The object takes the state's name, and the component is matched to it by index
                // in menuTypes.
                menus[i] = (Menu)Make(menuStates[i], Vector3.zero, menuControl.transform).AddComponent(menuTypes[i]);
                // A menu can land in several receiver lists at once, one for each interface it
                // implements.
                if (menus[i] is ReceiveNetworkStates) networkReceivers.Add(menus[i].gameObject);
                if (menus[i] is ReceiveQualityStates) qualityReceivers.Add(menus[i].gameObject);
                if (menus[i] is ReceiveGameStates) stateReceivers.Add(menus[i].gameObject);
            }
            menuController.menus = menus;
            ((MenuPlaying)menus[Array.IndexOf(menuStates, "Playing")]).qualityToStopDrawingAt = 1;
            ((MenuGameInfo)menus[Array.IndexOf(menuStates, "GameInfo")]).qualityToStopDrawingAt = 1;

            // The match: the rules, its protocols and the two player prefabs.
            GameObject rulesObj = Make("GameRules", Vector3.zero);
            rulesObj.AddComponent<NetworkView>();
            GameRules rules = rulesObj.AddComponent<GameRules>();
            rules.gameCamera = cameraController;
            // The component lines below rely on this order: SingleDevice at 0, Networked at 1,
            // SmartFoxServer at 2.
            rules.protocols = new[] { Make("SingleDevice", Vector3.zero), Make("Networked", Vector3.zero), Make("SmartFoxServer", Vector3.zero) };
            rules.protocols[0].AddComponent<SingleDevice>();
            rules.protocols[1].AddComponent<Networked>();
            rules.protocols[2].AddComponent<SmartFoxServer>();
            rules.humanPrefab = Engine.MakePrefab(new GameObject("HumanPlayer"));
            rules.humanPrefab.AddComponent<HumanPlayer>();
            rules.aiPrefab = Engine.MakePrefab(new GameObject("AIPlayer"));
            rules.aiPrefab.AddComponent<AIPlayer>();
            stateReceivers.Add(rulesObj);

            // The services.
            Make("ProfileManager", Vector3.zero).AddComponent<ProfileManager>();
            WebController web = Make("WebControl", Vector3.zero).AddComponent<WebController>();
            string site = Environment.GetEnvironmentVariable("SCORE_URL") ?? "http://127.0.0.1:8085/";
            web.submitHighScoreURL = site + "submit";
            web.highScoreURL = site + "scores";
            web.messageFromDeveloperURL = site + "message";
            web.baseVersionURL = site;
            Make("Settings", Vector3.zero).AddComponent<SettingsController>();
            GameObject speedControl = Make("GameSpeedControl", Vector3.zero);
            speedControl.AddComponent<GameSpeedController>();
            stateReceivers.Add(speedControl);
            GameObject musicObj = Make("MusicManager", Vector3.zero);
            MusicManager music = musicObj.AddComponent<MusicManager>();
            music.menuMusic = new AudioSource[3];
            music.gamePlayingMusic = new AudioSource[3];
            music.gameOverMusic = new AudioSource[3];
            for (int i = 0; i < 3; i++)
            {
                music.menuMusic[i] = Sound(musicObj, "MenuMusic" + (i + 1));
                music.gamePlayingMusic[i] = Sound(musicObj, "PlayingMusic" + (i + 1));
                music.gameOverMusic[i] = Sound(musicObj, "GameOverMusic" + (i + 1));
            }
            stateReceivers.Add(musicObj);
            // Made after every menu is in place, since ToArray copies the lists as they stand now.
            Make("NetworkStatusChecker", Vector3.zero).AddComponent<NetworkStatusChecker>().objectsThatReceiveNetworkStates = networkReceivers.ToArray();
            Make("QualityControl", Vector3.zero).AddComponent<GameQualityController>().thingsThatChangeQuality = qualityReceivers.ToArray();

            // Made last, as the summary above says. Its receiver, input and reset lists take what
            // the lists hold at this point.
            GameObject gameControl = Make("GameControl", Vector3.zero);
            gameControl.AddComponent<DataController>();
            GameController gameController = gameControl.AddComponent<GameController>();
            gameController.objectsReceiveGameStates = stateReceivers.ToArray();
            gameController.objectsThatUseInput = new[] { rulesObj };
            gameController.objectsThatReset = new[] { rulesObj, ballObj, cameraObj };
        }
    }
}
