// Stand-in for the Unity engine's built-in networking (Network, NetworkView, MasterServer),
// plain and in this process only: no other device is reachable, so a server is a local record,
// an RPC to All runs here and nowhere else, and a connection attempt fails.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
    public enum NetworkDisconnection { LostConnection, Disconnected }
    public enum NetworkConnectionError
    {
        NoError = 0, RSAPublicKeyMismatch = 21, InvalidPassword = 23, ConnectionFailed = 15,
        TooManyConnectedPlayers = 18, ConnectionBanned = 22, AlreadyConnectedToServer = 16,
        AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2, IncorrectParameters = -3,
        EmptyConnectTarget = -4, InternalDirectConnectFailed = -5, NATTargetNotConnected = 69,
        NATTargetConnectionLost = 71, NATPunchthroughFailed = 73
    }

    public struct NetworkPlayer
    {
        /// <summary>This machine's first address other than loopback, or 127.0.0.1 without one.</summary>
        public string ipAddress
        {
            get
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up) continue;
                    foreach (UnicastIPAddressInformation a in nic.GetIPProperties().UnicastAddresses)
                        if (a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a.Address))
                            return a.Address.ToString();
                }
                return "127.0.0.1";
            }
        }
    }

    public class HostData
    {
        public string gameName;
        public string comment;
        public string[] ip;
        public int port;
        public bool useNat;
        public bool passwordProtected;
    }

    public class NetworkView : Behaviour
    {
        /// <summary>Runs the [RPC] method on this object's scripts when the mode includes this device.</summary>
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (mode == RPCMode.Others || mode == RPCMode.OthersBuffered) return;
            // When this device is not the server, a Server-mode call is dropped here, whereas
            // Unity sends it on to the server.
            if (mode == RPCMode.Server && !Network.isServer) return;
            foreach (Component c in gameObject.GetComponents(typeof(MonoBehaviour)))
                Engine.Call(c, name, args);
        }
    }

    public static class Network
    {
        public static string incomingPassword = string.Empty;
        public static NetworkPeerType peerType { get; private set; }
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }

        /// <summary>
        /// Any IPv4 address other than loopback counts here, private LAN addresses included, unlike
        /// Unity, which checks for an address reachable from the internet.
        /// </summary>
        public static bool HavePublicAddress() { return player.ipAddress != "127.0.0.1"; }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            peerType = NetworkPeerType.Server;
            Broadcast("OnServerInitialized", null);
            return NetworkConnectionError.NoError;
        }

        /// <summary>No other device is reachable: the attempt fails, as the engine reports it, by
        /// OnFailedToConnect.</summary>
        public static NetworkConnectionError Connect(string[] ip, int remotePort, string password)
        {
            // OnFailedToConnect is sent before Connect returns, and the addresses, port and
            // password are ignored, whereas Unity starts an attempt and reports its outcome on a
            // later frame.
            Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
            return NetworkConnectionError.NoError;
        }
        public static NetworkConnectionError Connect(string ip, int remotePort, string password)
        {
            return Connect(new[] { ip }, remotePort, password);
        }

        public static void Disconnect()
        {
            if (peerType == NetworkPeerType.Disconnected) return;
            bool wasServer = isServer;
            peerType = NetworkPeerType.Disconnected;
            MasterServer.UnregisterHost();
            Broadcast("OnDisconnectedFromServer", wasServer ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection);
        }

        static void Broadcast(string message, object arg)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
                Engine.Call((Component)o, message, arg == null ? null : new[] { arg });
        }
    }

    /// <summary>The list of hosts registered in this process.</summary>
    public static class MasterServer
    {
        static readonly Dictionary<HostData, string> hosts = new Dictionary<HostData, string>();
        static HostData mine;
        static List<HostData> polled = new List<HostData>();

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            UnregisterHost();
            // The port is fixed at 27015 whatever port InitializeServer was given, unlike Unity,
            // which registers the server's real listen port.
            mine = new HostData { gameName = gameName, comment = comment, ip = new[] { Network.player.ipAddress }, port = 27015, passwordProtected = Network.incomingPassword != string.Empty };
            hosts[mine] = gameTypeName;
        }
        public static void UnregisterHost() { if (mine != null) hosts.Remove(mine); mine = null; }
        public static void RequestHostList(string gameTypeName)
        {
            polled = new List<HostData>();
            foreach (KeyValuePair<HostData, string> h in hosts) if (h.Value == gameTypeName) polled.Add(h.Key);
        }
        public static HostData[] PollHostList() { return polled.ToArray(); }
        public static void ClearHostList() { polled = new List<HostData>(); }
    }
}
