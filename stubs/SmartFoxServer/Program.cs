// Stand-in for the game's SmartFox server and its room extension: a small console program on
// 127.0.0.1, port 27015 unless the first argument or the SFS_PORT environment variable says
// otherwise. One zone, "SimpleChat", where a name can be logged in once; the room "The Lobby" is
// always there; clients create lobby rooms (kept when they empty) and game rooms (removed when
// they empty). The rooms' extension relays "SendPackedString" to the room. The wire is one JSON
// object a line, its "t" naming the message; the client stand-in is stubs/Sfs2X.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace SmartFoxServerStandIn
{
    /// <summary>
    /// Accepts loopback connections on a background thread each, reads one JSON message per line,
    /// and handles every message under one lock that guards the shared client and room lists, so
    /// replies and broadcasts go out in the order requests are handled. A connection that closes,
    /// or sends a line that fails to parse as JSON, is dropped and leaves its rooms as a logout
    /// would. Unlike SmartFoxServer 2X, whose clients exchange binary-encoded SFSObjects, every
    /// message here is plain text.
    /// </summary>
    class Client
    {
        public int Id;
        public TcpClient Tcp;
        public StreamWriter Writer;
        public string Name;
        public readonly List<Room> Rooms = new List<Room>();
    }

    class Room
    {
        public int Id;
        public string Name;
        public bool IsGame;
        public int MaxUsers;
        public string Extension;
        public readonly List<Client> Users = new List<Client>();
    }

    public static class Program
    {
        const string ZoneName = "SimpleChat";
        const string ExtensionName = "beerpong";
        static readonly object gate = new object();
        static readonly List<Client> clients = new List<Client>();
        static readonly List<Room> rooms = new List<Room>();
        static int nextClientId = 1;
        static int nextRoomId = 1;

        public static int Main(string[] args)
        {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SFS_PORT");
            int port = string.IsNullOrEmpty(setting) ? 27015 : int.Parse(setting);
            AddRoom("The Lobby", null, false, 50, ExtensionName);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port + ", zone " + ZoneName);
            while (true)
            {
                TcpClient tcp = listener.AcceptTcpClient();
                Client client = new Client();
                client.Tcp = tcp;
                client.Writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false));
                client.Writer.AutoFlush = true;
                lock (gate)
                {
                    client.Id = nextClientId++;
                    clients.Add(client);
                }
                Console.WriteLine("#" + client.Id + " connected from " + tcp.Client.RemoteEndPoint);
                Thread thread = new Thread(() => Serve(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        static void Serve(Client client)
        {
            try
            {
                StreamReader reader = new StreamReader(client.Tcp.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonObject message = JsonNode.Parse(line).AsObject();
                    lock (gate)
                    {
                        Handle(client, message);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (JsonException)
            {
            }
            lock (gate)
            {
                Drop(client);
            }
        }

        static void Handle(Client client, JsonObject message)
        {
            string type = (string)message["t"];
            if (type == "login")
            {
                Login(client, (string)message["user"], (string)message["zone"]);
                return;
            }
            if (type == "udpInit")
            {
                // SmartFoxServer 2X sets up UDP through a handshake on its UDP port. Here the
                // request arrives on the TCP line and is answered at once, with no UDP socket
                // behind it, and it succeeds whenever the client is logged in.
                JsonObject answer = Message("udpInit");
                answer["success"] = client.Name != null;
                if (client.Name == null)
                {
                    answer["errorMessage"] = "Not logged in";
                }
                Send(client, answer);
                return;
            }
            if (client.Name == null)
            {
                return;
            }
            switch (type)
            {
                case "logout":
                    LeaveAll(client);
                    Console.WriteLine("#" + client.Id + " logout " + client.Name);
                    client.Name = null;
                    Send(client, Message("logout"));
                    break;
                case "join":
                    JoinRequest(client, message);
                    break;
                case "create":
                    CreateRequest(client, message);
                    break;
                case "publicMessage":
                    PublicMessage(client, message);
                    break;
                case "extension":
                    ExtensionRequest(client, message);
                    break;
            }
        }

        static void Login(Client client, string name, string zone)
        {
            string error = null;
            if (client.Name != null)
            {
                error = "Already logged in as " + client.Name;
            }
            else if (zone != ZoneName)
            {
                error = "The zone " + zone + " does not exist";
            }
            else
            {
                foreach (Client other in clients)
                {
                    if (other.Name == name)
                    {
                        error = "The name " + name + " is already logged in";
                    }
                }
            }
            if (error != null)
            {
                Console.WriteLine("#" + client.Id + " login refused for " + name + ": " + error);
                JsonObject refusal = Message("loginError");
                refusal["errorMessage"] = error;
                Send(client, refusal);
                return;
            }
            client.Name = name;
            JsonObject answer = Message("login");
            answer["user"] = UserData(client);
            JsonArray list = new JsonArray();
            foreach (Room room in rooms)
            {
                list.Add(RoomData(room, false));
            }
            answer["rooms"] = list;
            Send(client, answer);
            Console.WriteLine("#" + client.Id + " login " + name + " (zone " + zone + ")");
        }

        static void JoinRequest(Client client, JsonObject message)
        {
            Room room = message["roomId"] != null ? FindRoom((int)message["roomId"]) : FindRoom((string)message["room"]);
            string error = null;
            if (room == null)
            {
                error = "The room " + (message["roomId"] ?? message["room"]) + " does not exist";
            }
            else if (room.Users.Contains(client))
            {
                error = "Already in the room " + room.Name;
            }
            else if (room.Users.Count >= room.MaxUsers)
            {
                error = "The room " + room.Name + " is full";
            }
            if (error != null)
            {
                Console.WriteLine(client.Name + " cannot join: " + error);
                JsonObject refusal = Message("roomJoinError");
                refusal["errorMessage"] = error;
                Send(client, refusal);
                return;
            }
            Join(client, room, RoomToLeave(client, message));
        }

        static void CreateRequest(Client client, JsonObject message)
        {
            string name = (string)message["name"];
            if (string.IsNullOrEmpty(name) || FindRoom(name) != null)
            {
                string error = string.IsNullOrEmpty(name) ? "A room needs a name" : "A room named " + name + " already exists";
                Console.WriteLine(client.Name + " cannot create a room: " + error);
                JsonObject refusal = Message("roomCreationError");
                refusal["errorMessage"] = error;
                Send(client, refusal);
                return;
            }
            Room room = AddRoom(name, (string)message["groupId"], (bool)message["isGame"], (int)message["maxUsers"], (string)message["extension"]);
            Console.WriteLine(client.Name + " created " + Describe(room) + (room.IsGame ? " game" : " lobby") + " room, group " + ((string)message["groupId"] ?? "default") + ", extension " + (room.Extension ?? "none"));
            JsonObject added = Message("roomAdd");
            added["room"] = RoomData(room, false);
            SendToZone(added);
            if ((bool)message["autoJoin"])
            {
                Join(client, room, RoomToLeave(client, message));
            }
        }

        static Room RoomToLeave(Client client, JsonObject message)
        {
            if (message["leaveRoomId"] == null)
            {
                return null;
            }
            Room room = FindRoom((int)message["leaveRoomId"]);
            return room != null && room.Users.Contains(client) ? room : null;
        }

        /// <summary>
        /// The joiner hears of the join first, then the room left (if any) is left, then the
        /// others hear of the joiner and everyone of the new count.
        /// </summary>
        static void Join(Client client, Room room, Room leave)
        {
            room.Users.Add(client);
            client.Rooms.Add(room);
            JsonObject joined = Message("roomJoin");
            joined["room"] = RoomData(room, true);
            if (leave != null)
            {
                joined["leftRoomId"] = leave.Id;
            }
            Send(client, joined);
            Console.WriteLine(client.Name + " joined " + Describe(room));
            if (leave != null)
            {
                Leave(client, leave);
            }
            JsonObject entered = Message("userEnterRoom");
            entered["roomId"] = room.Id;
            entered["user"] = UserData(client);
            foreach (Client other in room.Users)
            {
                if (other != client)
                {
                    Send(other, entered);
                }
            }
            CountChanged(room);
        }

        static void Leave(Client client, Room room)
        {
            room.Users.Remove(client);
            client.Rooms.Remove(room);
            Console.WriteLine(client.Name + " left " + Describe(room));
            JsonObject exited = Message("userExitRoom");
            exited["roomId"] = room.Id;
            exited["user"] = UserData(client);
            foreach (Client other in room.Users)
            {
                Send(other, exited);
            }
            CountChanged(room);
            if (room.IsGame && room.Users.Count == 0)
            {
                rooms.Remove(room);
                Console.WriteLine("removed " + Describe(room));
                JsonObject removed = Message("roomRemove");
                removed["roomId"] = room.Id;
                SendToZone(removed);
            }
        }

        static void LeaveAll(Client client)
        {
            foreach (Room room in client.Rooms.ToArray())
            {
                Leave(client, room);
            }
        }

        static void Drop(Client client)
        {
            if (!clients.Remove(client))
            {
                return;
            }
            LeaveAll(client);
            Console.WriteLine("#" + client.Id + " disconnected" + (client.Name != null ? " (" + client.Name + ")" : string.Empty));
            client.Name = null;
            client.Tcp.Close();
        }

        static void CountChanged(Room room)
        {
            JsonObject change = Message("userCountChange");
            change["roomId"] = room.Id;
            change["count"] = room.Users.Count;
            SendToZone(change);
        }

        static void PublicMessage(Client client, JsonObject message)
        {
            Room room = FindRoom((int)message["roomId"]);
            if (room == null || !room.Users.Contains(client))
            {
                return;
            }
            JsonObject said = Message("publicMessage");
            said["roomId"] = room.Id;
            said["sender"] = UserData(client);
            said["message"] = (string)message["message"];
            foreach (Client user in room.Users)
            {
                Send(user, said);
            }
        }

        static void ExtensionRequest(Client client, JsonObject message)
        {
            Room room = FindRoom((int)message["roomId"]);
            if (room == null || !room.Users.Contains(client) || room.Extension != ExtensionName)
            {
                return;
            }
            RoomExtension(client, room, (string)message["cmd"], message["params"].AsObject());
        }

        /// <summary>
        /// The game's room extension. "SendPackedString" sends the packed "msg" back out as an
        /// extension response: to the room's other users for "Others", to all of them for "All".
        /// </summary>
        static void RoomExtension(Client sender, Room room, string cmd, JsonObject parameters)
        {
            if (cmd != "SendPackedString")
            {
                return;
            }
            string mode = (string)parameters["RPCMode"];
            if (mode != "Others" && mode != "All")
            {
                return;
            }
            JsonObject response = Message("extensionResponse");
            response["cmd"] = "SendPackedString";
            response["roomId"] = room.Id;
            JsonObject data = new JsonObject();
            data["msg"] = (string)parameters["msg"];
            response["params"] = data;
            foreach (Client user in room.Users)
            {
                if (mode == "All" || user != sender)
                {
                    Send(user, response);
                }
            }
        }

        static Room AddRoom(string name, string groupId, bool isGame, int maxUsers, string extension)
        {
            Room room = new Room();
            room.Id = nextRoomId++;
            room.Name = name;
            room.IsGame = isGame;
            room.MaxUsers = maxUsers;
            room.Extension = extension;
            rooms.Add(room);
            return room;
        }

        static Room FindRoom(int id)
        {
            return rooms.Find(r => r.Id == id);
        }

        static Room FindRoom(string name)
        {
            return rooms.Find(r => r.Name == name);
        }

        static string Describe(Room room)
        {
            return "'" + room.Name + "' (#" + room.Id + ", " + room.Users.Count + "/" + room.MaxUsers + ")";
        }

        static JsonObject Message(string type)
        {
            JsonObject message = new JsonObject();
            message["t"] = type;
            return message;
        }

        static JsonObject UserData(Client client)
        {
            JsonObject user = new JsonObject();
            user["id"] = client.Id;
            user["name"] = client.Name;
            return user;
        }

        static JsonObject RoomData(Room room, bool withUsers)
        {
            JsonObject data = new JsonObject();
            data["id"] = room.Id;
            data["name"] = room.Name;
            data["isGame"] = room.IsGame;
            data["count"] = room.Users.Count;
            data["maxUsers"] = room.MaxUsers;
            if (withUsers)
            {
                JsonArray users = new JsonArray();
                foreach (Client user in room.Users)
                {
                    users.Add(UserData(user));
                }
                data["users"] = users;
            }
            return data;
        }

        static void SendToZone(JsonObject message)
        {
            foreach (Client client in clients)
            {
                if (client.Name != null)
                {
                    Send(client, message);
                }
            }
        }

        /// <summary>A write that fails is left alone; the reader of that connection drops it.</summary>
        static void Send(Client client, JsonObject message)
        {
            try
            {
                client.Writer.Write(message.ToJsonString() + "\n");
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
