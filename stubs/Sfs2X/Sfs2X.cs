// Stand-in for the SmartFox client API (namespaces Sfs2X.*): only the members the game's scripts
// call. It talks to the server stand-in (stubs/SmartFoxServer) over one TCP connection, one JSON
// object a line; the UDP path is carried on that same connection. Messages from the server wait
// in a queue; ProcessEvents, on the game's thread, applies each to the client's view (self, rooms,
// users) and then hands it to the listeners as an event.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
    /// <summary>
    /// Connect starts one background thread per connection. Only the thread whose client is still
    /// the current `tcp` may set the writer or queue messages; after a Disconnect or a new Connect,
    /// an old thread's late lines are dropped. The game's thread changes the room and user view
    /// only in `Apply`, called from `ProcessEvents`. When the connection is gone the writer is
    /// null, so `Send` and `InitUDP` silently do nothing.
    /// </summary>
    public class SmartFox
    {
        readonly object gate = new object();
        readonly Queue<JsonObject> incoming = new Queue<JsonObject>();
        TcpClient tcp;
        StreamWriter writer;

        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly List<Room> rooms = new List<Room>();
        readonly Dictionary<int, User> users = new Dictionary<int, User>();
        readonly RoomManagerView roomManager;
        User mySelf;
        Room lastJoinedRoom;

        public SmartFox()
        {
            roomManager = new RoomManagerView(this);
        }

        /// <summary>
        /// The `debug` flag is ignored in this stub, whereas the real client uses it to turn on its
        /// debug logging.
        /// </summary>
        public SmartFox(bool debug) : this() { }

        public Room LastJoinedRoom { get { return lastJoinedRoom; } }
        public User MySelf { get { return mySelf; } }
        public List<Room> RoomList { get { return new List<Room>(rooms); } }
        public Sfs2X.Entities.Managers.IRoomManager RoomManager { get { return roomManager; } }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            List<EventListenerDelegate> list;
            if (!listeners.TryGetValue(eventType, out list))
            {
                list = new List<EventListenerDelegate>();
                listeners[eventType] = list;
            }
            list.Add(listener);
        }

        public void RemoveAllEventListeners()
        {
            listeners.Clear();
        }

        /// <summary>Hands out the events that were queued when the call began, in arrival order.</summary>
        public void ProcessEvents()
        {
            int count;
            lock (gate)
            {
                count = incoming.Count;
            }
            for (int i = 0; i < count; i++)
            {
                JsonObject message;
                lock (gate)
                {
                    if (incoming.Count == 0)
                    {
                        return;
                    }
                    message = incoming.Dequeue();
                }
                string type = (string)message["t"];
                Hashtable args = Apply(type, message);
                List<EventListenerDelegate> list;
                if (!listeners.TryGetValue(type, out list))
                {
                    continue;
                }
                SFSEvent evt = new SFSEvent(args);
                foreach (EventListenerDelegate listener in list.ToArray())
                {
                    listener(evt);
                }
            }
        }

        /// <summary>Connects on a background thread; CONNECTION tells how it went. The address the
        /// game names is not contacted: the server stand-in is where the settings SFS_HOST (default
        /// 127.0.0.1) and SFS_PORT (default the game's port) say.</summary>
        public void Connect(string host, int port)
        {
            host = Environment.GetEnvironmentVariable("SFS_HOST") ?? "127.0.0.1";
            string portSetting = Environment.GetEnvironmentVariable("SFS_PORT");
            if (portSetting != null) port = int.Parse(portSetting);
            TcpClient client;
            lock (gate)
            {
                if (tcp != null)
                {
                    return;
                }
                client = new TcpClient();
                tcp = client;
            }
            Thread thread = new Thread(() => Run(client, host, port));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Disconnect()
        {
            TcpClient client;
            lock (gate)
            {
                client = tcp;
                tcp = null;
                writer = null;
                incoming.Clear();
                if (client != null)
                {
                    incoming.Enqueue(Message(SFSEvent.CONNECTION_LOST));
                }
            }
            if (client != null)
            {
                client.Close();
            }
            ClearView();
        }

        /// <summary>The stand-in carries the UDP path on the TCP connection; the server answers UDP_INIT.</summary>
        public void InitUDP(string host, int port)
        {
            Write(Message("udpInit"));
        }

        public void Send(IRequest request)
        {
            IWireRequest wire = request as IWireRequest;
            if (wire != null)
            {
                Write(wire.ToWire(this));
            }
        }

        void Run(TcpClient client, string host, int port)
        {
            StreamReader reader;
            try
            {
                client.Connect(host, port);
                NetworkStream stream = client.GetStream();
                reader = new StreamReader(stream, new UTF8Encoding(false));
                lock (gate)
                {
                    if (tcp != client)
                    {
                        return;
                    }
                    writer = new StreamWriter(stream, new UTF8Encoding(false));
                    writer.AutoFlush = true;
                    JsonObject connected = Message(SFSEvent.CONNECTION);
                    connected["success"] = true;
                    incoming.Enqueue(connected);
                }
            }
            catch (Exception e)
            {
                lock (gate)
                {
                    if (tcp == client)
                    {
                        tcp = null;
                        JsonObject failed = Message(SFSEvent.CONNECTION);
                        failed["success"] = false;
                        failed["errorMessage"] = e.Message;
                        incoming.Enqueue(failed);
                    }
                }
                client.Close();
                return;
            }
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonObject message = JsonNode.Parse(line).AsObject();
                    lock (gate)
                    {
                        if (tcp != client)
                        {
                            return;
                        }
                        incoming.Enqueue(message);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            lock (gate)
            {
                if (tcp == client)
                {
                    tcp = null;
                    writer = null;
                    incoming.Enqueue(Message(SFSEvent.CONNECTION_LOST));
                }
            }
            client.Close();
        }

        void Write(JsonObject message)
        {
            StreamWriter w;
            lock (gate)
            {
                w = writer;
            }
            if (w == null)
            {
                return;
            }
            try
            {
                w.Write(message.ToJsonString() + "\n");
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        internal static JsonObject Message(string type)
        {
            JsonObject message = new JsonObject();
            message["t"] = type;
            return message;
        }

        /// <summary>Brings the client's view in step with one server message and gives the event's parameters.</summary>
        Hashtable Apply(string type, JsonObject message)
        {
            Hashtable args = new Hashtable();
            Room room = null;
            if (message["roomId"] != null)
            {
                room = FindRoom((int)message["roomId"]);
            }
            switch (type)
            {
                case SFSEvent.CONNECTION:
                    args["success"] = (bool)message["success"];
                    if (message["errorMessage"] != null)
                    {
                        args["errorMessage"] = (string)message["errorMessage"];
                    }
                    break;
                case SFSEvent.CONNECTION_LOST:
                case SFSEvent.LOGOUT:
                    ClearView();
                    break;
                case SFSEvent.LOGIN:
                    ClearView();
                    mySelf = ReadUser(message["user"].AsObject());
                    foreach (JsonNode node in message["rooms"].AsArray())
                    {
                        ReadRoom(node.AsObject());
                    }
                    args["user"] = mySelf;
                    break;
                case SFSEvent.LOGIN_ERROR:
                case SFSEvent.ROOM_JOIN_ERROR:
                case SFSEvent.ROOM_CREATION_ERROR:
                    args["errorMessage"] = (string)message["errorMessage"];
                    break;
                case SFSEvent.ROOM_ADD:
                    args["room"] = ReadRoom(message["room"].AsObject());
                    break;
                case SFSEvent.ROOM_REMOVE:
                    if (room != null)
                    {
                        rooms.Remove(room);
                        if (lastJoinedRoom == room)
                        {
                            lastJoinedRoom = null;
                        }
                    }
                    args["room"] = room;
                    break;
                case SFSEvent.ROOM_JOIN:
                    room = ReadRoom(message["room"].AsObject());
                    room.UserList.Clear();
                    foreach (JsonNode node in message["room"]["users"].AsArray())
                    {
                        room.UserList.Add(ReadUser(node.AsObject()));
                    }
                    if (message["leftRoomId"] != null)
                    {
                        Room left = FindRoom((int)message["leftRoomId"]);
                        if (left != null)
                        {
                            left.UserList.Clear();
                        }
                    }
                    lastJoinedRoom = room;
                    args["room"] = room;
                    break;
                case SFSEvent.USER_ENTER_ROOM:
                case SFSEvent.USER_EXIT_ROOM:
                    User user = ReadUser(message["user"].AsObject());
                    if (room != null)
                    {
                        room.UserList.Remove(user);
                        if (type == SFSEvent.USER_ENTER_ROOM)
                        {
                            room.UserList.Add(user);
                        }
                    }
                    args["user"] = user;
                    args["room"] = room;
                    break;
                case SFSEvent.USER_COUNT_CHANGE:
                    if (room != null)
                    {
                        room.UserCount = (int)message["count"];
                    }
                    args["room"] = room;
                    break;
                case SFSEvent.PUBLIC_MESSAGE:
                    args["sender"] = ReadUser(message["sender"].AsObject());
                    args["message"] = (string)message["message"];
                    args["room"] = room;
                    break;
                case SFSEvent.UDP_INIT:
                    args["success"] = (bool)message["success"];
                    if (message["errorMessage"] != null)
                    {
                        args["errorMessage"] = (string)message["errorMessage"];
                    }
                    break;
                case SFSEvent.EXTENSION_RESPONSE:
                    args["cmd"] = (string)message["cmd"];
                    args["params"] = SFSObject.FromJson(message["params"].AsObject());
                    args["room"] = room;
                    break;
            }
            return args;
        }

        void ClearView()
        {
            rooms.Clear();
            users.Clear();
            mySelf = null;
            lastJoinedRoom = null;
        }

        Room FindRoom(int id)
        {
            foreach (Room room in rooms)
            {
                if (room.Id == id)
                {
                    return room;
                }
            }
            return null;
        }

        /// <summary>The one Room object of that id, added to the list when new and updated in place.</summary>
        Room ReadRoom(JsonObject data)
        {
            int id = (int)data["id"];
            Room room = FindRoom(id);
            if (room == null)
            {
                room = new Room();
                room.Id = id;
                rooms.Add(room);
            }
            room.Name = (string)data["name"];
            room.IsGame = (bool)data["isGame"];
            room.UserCount = (int)data["count"];
            room.MaxUsers = (int)data["maxUsers"];
            return room;
        }

        User ReadUser(JsonObject data)
        {
            int id = (int)data["id"];
            User user;
            if (!users.TryGetValue(id, out user))
            {
                user = new User();
                user.Id = id;
                users[id] = user;
            }
            user.Name = (string)data["name"];
            return user;
        }

        class RoomManagerView : Sfs2X.Entities.Managers.IRoomManager
        {
            readonly SmartFox owner;
            public RoomManagerView(SmartFox owner) { this.owner = owner; }
            public List<Room> GetRoomList() { return owner.RoomList; }
        }
    }
}

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public Hashtable Params { get; protected set; }
    }

    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ADMIN_MESSAGE = "adminMessage";
        public const string PRIVATE_MESSAGE = "privateMessage";
        public const string PUBLIC_MESSAGE = "publicMessage";
        public const string USER_ENTER_ROOM = "userEnterRoom";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string ROOM_ADD = "roomAdd";
        public const string ROOM_REMOVE = "roomRemove";
        public const string ROOM_CREATION_ERROR = "roomCreationError";
        public const string USER_COUNT_CHANGE = "userCountChange";
        public const string UDP_INIT = "udpInit";
        public const string EXTENSION_RESPONSE = "extensionResponse";

        internal SFSEvent(Hashtable args)
        {
            Params = args;
        }
    }
}

namespace Sfs2X.Entities
{
    public class User
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class Room
    {
        readonly List<User> users = new List<User>();
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsGame { get; set; }
        public int UserCount { get; set; }
        public int MaxUsers { get; set; }
        /// <summary>Known only for the rooms this client is in.</summary>
        public List<User> UserList { get { return users; } }
    }
}

namespace Sfs2X.Entities.Managers
{
    public interface IRoomManager
    {
        List<Room> GetRoomList();
    }
}

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        void PutUtfString(string key, string value);
        string GetUtfString(string key);
    }

    /// <summary>
    /// This stub holds only UTF strings, unlike the real `SFSObject`, which stores many typed
    /// values such as numbers, booleans, arrays and nested objects.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, string> data = new Dictionary<string, string>();
        public void PutUtfString(string key, string value) { data[key] = value; }
        public string GetUtfString(string key) { string v; return data.TryGetValue(key, out v) ? v : null; }

        internal JsonObject ToJson()
        {
            JsonObject json = new JsonObject();
            foreach (KeyValuePair<string, string> pair in data)
            {
                json[pair.Key] = pair.Value;
            }
            return json;
        }

        internal static SFSObject FromJson(JsonObject json)
        {
            SFSObject result = new SFSObject();
            foreach (KeyValuePair<string, JsonNode> pair in json)
            {
                result.data[pair.Key] = (string)pair.Value;
            }
            return result;
        }
    }
}

namespace Sfs2X.Requests
{
    public interface IRequest { }

    /// <summary>How a request goes on the wire: one JSON object, "t" naming it.</summary>
    internal interface IWireRequest
    {
        JsonObject ToWire(SmartFox sfs);
    }

    public class RoomExtension
    {
        internal readonly string id;
        /// <summary>
        /// `className` is ignored here and only `id` goes on the wire, while the real
        /// `RoomExtension` keeps both so that the server can load the extension class.
        /// </summary>
        public RoomExtension(string id, string className) { this.id = id; }
    }

    public class RoomSettings
    {
        internal readonly string name;
        public RoomSettings(string name) { this.name = name; }
        public string GroupId { get; set; }
        public bool IsGame { get; set; }
        public int MaxUsers { get; set; }
        /// <summary>
        /// `MaxSpectators` is stored but `CreateRoomRequest` never sends it, unlike the real
        /// client, which passes the spectator limit to the server with the other room settings.
        /// </summary>
        public int MaxSpectators { get; set; }
        public RoomExtension Extension { get; set; }
    }

    public class LoginRequest : IRequest, IWireRequest
    {
        readonly string userName;
        readonly string zoneName;
        /// <summary>
        /// The password is dropped and never sent in this stub, unlike the real `LoginRequest`,
        /// which passes it to the server along with the user and zone names.
        /// </summary>
        public LoginRequest(string userName, string password, string zoneName)
        {
            this.userName = userName;
            this.zoneName = zoneName;
        }

        JsonObject IWireRequest.ToWire(SmartFox sfs)
        {
            JsonObject message = SmartFox.Message("login");
            message["user"] = userName;
            message["zone"] = zoneName;
            return message;
        }
    }

    public class LogoutRequest : IRequest, IWireRequest
    {
        JsonObject IWireRequest.ToWire(SmartFox sfs) { return SmartFox.Message("logout"); }
    }

    /// <summary>Goes to the room the client joined last.</summary>
    public class PublicMessageRequest : IRequest, IWireRequest
    {
        readonly string text;
        public PublicMessageRequest(string message) { text = message; }

        JsonObject IWireRequest.ToWire(SmartFox sfs)
        {
            JsonObject message = SmartFox.Message("publicMessage");
            message["roomId"] = sfs.LastJoinedRoom != null ? sfs.LastJoinedRoom.Id : -1;
            message["message"] = text;
            return message;
        }
    }

    /// <summary>The room by name (a string) or by id (an int); roomIdToLeave, when given, is left on joining.</summary>
    public class JoinRoomRequest : IRequest, IWireRequest
    {
        readonly object id;
        readonly int? roomIdToLeave;
        public JoinRoomRequest(object id, string pass) : this(id, pass, null) { }
        /// <summary>
        /// `pass` is ignored in this stub, whereas the real request sends it so that
        /// password-protected rooms can be joined.
        /// </summary>
        public JoinRoomRequest(object id, string pass, int? roomIdToLeave)
        {
            this.id = id;
            this.roomIdToLeave = roomIdToLeave;
        }

        JsonObject IWireRequest.ToWire(SmartFox sfs)
        {
            JsonObject message = SmartFox.Message("join");
            if (id is int)
            {
                message["roomId"] = (int)id;
            }
            else
            {
                message["room"] = id == null ? null : id.ToString();
            }
            if (roomIdToLeave.HasValue)
            {
                message["leaveRoomId"] = roomIdToLeave.Value;
            }
            return message;
        }
    }

    public class CreateRoomRequest : IRequest, IWireRequest
    {
        readonly RoomSettings settings;
        readonly bool autoJoin;
        readonly Room roomToLeave;
        public CreateRoomRequest(RoomSettings settings, bool autoJoin) : this(settings, autoJoin, null) { }
        public CreateRoomRequest(RoomSettings settings, bool autoJoin, Room roomToLeave)
        {
            this.settings = settings;
            this.autoJoin = autoJoin;
            this.roomToLeave = roomToLeave;
        }

        JsonObject IWireRequest.ToWire(SmartFox sfs)
        {
            JsonObject message = SmartFox.Message("create");
            message["name"] = settings.name;
            message["groupId"] = settings.GroupId;
            message["isGame"] = settings.IsGame;
            message["maxUsers"] = settings.MaxUsers;
            message["extension"] = settings.Extension != null ? settings.Extension.id : null;
            message["autoJoin"] = autoJoin;
            if (roomToLeave != null)
            {
                message["leaveRoomId"] = roomToLeave.Id;
            }
            return message;
        }
    }

    /// <summary>A command for the room's extension; useUDP changes nothing here, all goes over TCP.</summary>
    public class ExtensionRequest : IRequest, IWireRequest
    {
        readonly string extCmd;
        readonly ISFSObject parameters;
        readonly Room room;
        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room, bool useUDP)
        {
            this.extCmd = extCmd;
            this.parameters = parameters;
            this.room = room;
        }

        JsonObject IWireRequest.ToWire(SmartFox sfs)
        {
            JsonObject message = SmartFox.Message("extension");
            message["cmd"] = extCmd;
            SFSObject data = parameters as SFSObject;
            message["params"] = data != null ? data.ToJson() : new JsonObject();
            message["roomId"] = room != null ? room.Id : -1;
            return message;
        }
    }
}

namespace Sfs2X.Logging { public enum LogLevel { DEBUG, INFO, WARN, ERROR } }
namespace Sfs2X.Util { public class ConfigData { } }
namespace Sfs2X.Protocol { public interface IProtocolCodec { } }
namespace SmartFoxClientAPI { internal static class Marker { } }
