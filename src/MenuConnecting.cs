/*
 * Client-side join screen. Opening it switches the game rules to a networked client, reads the
 * server name and password gathered by earlier menus and starts ConnectToServer. That coroutine
 * asks the master server for hosts and waits five seconds while animating a status text. It then
 * picks a host whose game name matches exactly and calls Network.Connect. isConnecting hides the
 * input fields and the Try Again button while an attempt runs, and the failure callback, a lost
 * network state or Cancel ends the attempt.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Scripts/Menus/SubClasses/Connecting")]
[System.Serializable]
public class MenuConnecting : Menu, ReceiveNetworkStates
{
    Rect[] connectionStatusLabel = {new Rect(15/2f, 90/2, 450/2, 105/4f), new Rect(10, 60, 600/2, 70/2), new Rect(25/2f, 150/2, 750/2, 175/4f), 
                                    new Rect(75/4f, 450/4f, 1125/2f/2, 525/4f/2), new Rect(24, 144, 720, 84)}; //1366x768
    /// <summary>
    /// Set by SetNetworkState; while false, every OnGUI call switches to the Multiplayer menu.
    /// </summary>
    bool isConnectedToInternet = true;
    string connectionStatus;
    bool isConnecting = false;

    string gameTitle;
    string gamePassword;
    GameRules gameRules;

    public override void Awake()
    {
        base.Awake();
        gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
        isConnecting = false;
    }
    public override void OnGUI()
    {
        base.OnGUI();
        if (!isConnectedToInternet)
            menuController.SetMenu("Multiplayer");

        menuController.BeginGroup();

        menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];

        menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromLeft(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Find Match", menuData.guiSkin.label);

        menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromLeft(connectionStatusLabel[menuController.GetResolutionIndex()], animationFrame), connectionStatus, menuData.guiSkin.label);

        
        if (GUI.Button(Animations.SineInFromLeft(genericBack[menuController.GetResolutionIndex()], animationFrame), "Cancel", menuData.guiSkin.button))
        {
            // Cancel stops the search coroutine before leaving, so a pending Network.Connect call
            // is not made after the menu changes.
            GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
            gameRules.SetIsServer(false);
            StopAllCoroutines();
            menuController.SetMenu("Online");
            menuController.PlayClick();
        }

        // The inputs and Try Again appear only while no attempt is running, which also keeps a
        // second ConnectToServer from starting alongside the first.
        if (!isConnecting)
        {
            GUI.Label(Animations.SineInFromLeft(generic1PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "Game Title:", menuData.guiSkin.label);
            gameTitle = GUI.TextField(Animations.SineInFromLeft(generic1PlayerName[menuController.GetResolutionIndex()], animationFrame), gameTitle, 25, menuData.guiSkin.textField);

            GUI.Label(Animations.SineInFromLeft(generic2PlayerNameDesc[menuController.GetResolutionIndex()], animationFrame), "Game Password:", menuData.guiSkin.label);
            gamePassword = GUI.TextField(Animations.SineInFromLeft(generic2PlayerName[menuController.GetResolutionIndex()], animationFrame), gamePassword, 25, menuData.guiSkin.textField);

            if (GUI.Button(Animations.SineInFromLeft(genericForward[menuController.GetResolutionIndex()], animationFrame), "Try Again", menuData.guiSkin.button))
            {
                StartCoroutine(ConnectToServer(gameTitle, gamePassword));
                menuController.PlayClick();
            }
        }
        menuController.EndGroup();
    }


    public virtual IEnumerator ConnectToServer(String serverName, String password)
    {
        HostData[] hostData = null;
        isConnecting = true;
        // The request is sent now, but its results are read only after the fixed wait below.
        MasterServer.RequestHostList(GameController.GetProductName());

        hostData = null;
        String ip = "";
        int remotePort = -1;
        bool useNat = false;
        float totaltime = 0;
        float maxSearchTime = 5;
        float searchInterval = 0.5f;
        int dotIndex = 1;
        int maxDots = 3;
        String dots = ".";
        // Ten waits of 0.5 seconds make up the five-second search. The dot string shows 1, 5 and 7
        // characters, then cycles 1, 3, 5, 7 because dotIndex wraps to 0 after passing 3.
        do
        {
            connectionStatus = "Searching" + dots;
            yield return new WaitForSeconds(searchInterval);
            totaltime += searchInterval;
            dotIndex += 1;
            dots = ".";

            if(dotIndex > maxDots)
                dotIndex = 0;
            for (int i = 0; i < dotIndex; i++)
                dots += "..";
        } while (totaltime < maxSearchTime);

        // An empty array is not null, so it falls through to the host-not-found message below.
        hostData = MasterServer.PollHostList();

        if (hostData != null)
        {
            foreach (var host in hostData)
            {
                // Names must match exactly; if several hosts match, the last one with an address
                // wins because ip is overwritten.
                if (host.gameName == serverName)
                {
                    if (host.ip.Length > 0)
                    {
                        // Only the first listed address of the host is used.
                        ip = host.ip[0];
                        remotePort = host.port;
                        useNat = host.useNat;
                        Debug.Log(host.gameName + " - " + ip + ":" + remotePort);
                    }
                    else
                        Debug.Log(host.gameName + " - 0.0.0.0:0");
                }
                else
                {
                    Debug.Log(host.gameName + " != " + serverName);
                }
            }
            
            // An empty ip here means no matching host had an address.
            if (ip != String.Empty)
            {
                connectionStatus = "Connecting To " + serverName + " (" + ip + ":" + remotePort + ")";
                // The one-second pause leaves the connecting message on screen before the call.
                yield return new WaitForSeconds(1);
                NetworkConnectionError error = Network.Connect(ip, remotePort, password);
                // isConnecting stays true after a started Connect; OnFailedToConnect or a menu
                // change resets it. An error at once ends the attempt here.
                connectionStatus = Utilities.TranslateError(error);
                // The same result sets the networked-game flag below, so that flag is true only
                // when Connect returned NoError.
                isConnecting = error == NetworkConnectionError.NoError;
                GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
                gameRules.SetIsNetworkedGame(isConnecting);
                Debug.Log("Connecting to " + serverName + " - " + ip + ":" + remotePort);
            }
            else
            {
                connectionStatus = "Host " + serverName + " not found";
                Debug.Log(serverName + " not found!");
                isConnecting = false;
            }
        }
        else
        {
            connectionStatus = "No hosts registered. Try creating a server, or search again.";
            Debug.Log("No Servers Registered!");
            isConnecting = false;
        }
    }
    public virtual IEnumerator OnFailedToConnect(NetworkConnectionError error)
    {
        // The translated error stays visible for four seconds; then the status clears and the
        // inputs reappear.
        connectionStatus = Utilities.TranslateError(error);
        Protocol currentprotocol = gameRules.GetCurrentProtocol();
        currentprotocol.MessageDisconnect();
        yield return new WaitForSeconds(4);
        connectionStatus = "";
        isConnecting = false;
    }
    public override void OnEnable()
    {
        base.OnEnable();
        GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
        // Opening this menu makes the game a client using the Networked protocol before the search
        // starts.
        gameRules.SetIsServer(false);
        gameRules.SetProtocol("Networked");

        // The `as String` casts yield null when a key is missing or holds another type, and that
        // null is passed on as the name or password.
        Hashtable values = menuController.RetrieveValuesFromMenus();
        gameTitle = values["serverName"] as String;
        gamePassword = values["serverPassword"] as String;
        StartCoroutine(ConnectToServer(gameTitle, gamePassword));
    }

    public virtual void SetNetworkState(bool isOn)
    {
        // Only a visible menu reacts to losing the network: it sends a disconnect through the
        // current protocol and moves to Multiplayer.
        if (!isOn && enabled)
        {
            Protocol currentprotocol = gameRules.GetCurrentProtocol();
            currentprotocol.MessageDisconnect();
            menuController.SetMenu("Multiplayer");
        }

        isConnectedToInternet = isOn;
    }
    public override void Main()
    {
    }
}
