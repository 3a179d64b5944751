// Stand-in for the SmartFox client API (namespaces Sfs2X.*): only the members the game's scripts
// call. Signatures only for now; the working client is a later step.
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        public SmartFox() { }
        public SmartFox(bool debug) { }
        public Room LastJoinedRoom { get { return null; } }
        public User MySelf { get { return null; } }
        public List<Room> RoomList { get { return new List<Room>(); } }
        public Sfs2X.Entities.Managers.IRoomManager RoomManager { get { return null; } }
        public void AddEventListener(string eventType, EventListenerDelegate listener) { }
        public void RemoveAllEventListeners() { }
        public void ProcessEvents() { }
        public void Connect(string host, int port) { }
        public void Disconnect() { }
        public void InitUDP(string host, int port) { }
        public void Send(IRequest request) { }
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
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsGame { get; set; }
        public int UserCount { get; set; }
        public int MaxUsers { get; set; }
        public List<User> UserList { get { return new List<User>(); } }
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

    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, string> data = new Dictionary<string, string>();
        public void PutUtfString(string key, string value) { data[key] = value; }
        public string GetUtfString(string key) { string v; return data.TryGetValue(key, out v) ? v : null; }
    }
}

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public class RoomExtension
    {
        public RoomExtension(string id, string className) { }
    }

    public class RoomSettings
    {
        public RoomSettings(string name) { }
        public string GroupId { get; set; }
        public bool IsGame { get; set; }
        public int MaxUsers { get; set; }
        public int MaxSpectators { get; set; }
        public RoomExtension Extension { get; set; }
    }

    public class LoginRequest : IRequest { public LoginRequest(string userName, string password, string zoneName) { } }
    public class LogoutRequest : IRequest { }
    public class PublicMessageRequest : IRequest { public PublicMessageRequest(string message) { } }
    public class JoinRoomRequest : IRequest
    {
        public JoinRoomRequest(object id, string pass) { }
        public JoinRoomRequest(object id, string pass, int? roomIdToLeave) { }
    }
    public class CreateRoomRequest : IRequest
    {
        public CreateRoomRequest(RoomSettings settings, bool autoJoin) { }
        public CreateRoomRequest(RoomSettings settings, bool autoJoin, Room roomToLeave) { }
    }
    public class ExtensionRequest : IRequest
    {
        public ExtensionRequest(string extCmd, Sfs2X.Entities.Data.ISFSObject parameters, Room room, bool useUDP) { }
    }
}

namespace Sfs2X.Logging { public enum LogLevel { DEBUG, INFO, WARN, ERROR } }
namespace Sfs2X.Util { public class ConfigData { } }
namespace Sfs2X.Protocol { public interface IProtocolCodec { } }
namespace SmartFoxClientAPI { internal static class Marker { } }
