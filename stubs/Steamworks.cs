// Stand-in for Facepunch.Steamworks (Steamworks, Steamworks.Data): a Steam service held in this
// process, with the local user and the friends that play's commands act for. Lobbies keep their
// owner, members and data here; only the local user receives callbacks, at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Steamworks.Data;

namespace Steamworks
{
    public struct SteamId
    {
        public ulong Value;

        public static implicit operator ulong(SteamId id) { return id.Value; }
        public static implicit operator SteamId(ulong value) { return new SteamId { Value = value }; }
        public override string ToString() { return Value.ToString(); }
    }

    public struct Friend
    {
        public SteamId Id;

        public Friend(SteamId id)
        {
            Id = id;
        }

        public string Name { get { return SteamService.NameOf(Id); } }
    }

    public static class SteamClient
    {
        public static bool IsLoggedOn { get; private set; }
        public static SteamId SteamId { get; private set; }
        public static string Name { get { return SteamService.NameOf(SteamId); } }

        // Throws, as when Steam is not running, where the setting STEAM_OFFLINE is set.
        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STEAM_OFFLINE")))
                throw new Exception("Steam is not running (STEAM_OFFLINE is set)");
            if (IsLoggedOn)
                return;
            string name = Environment.GetEnvironmentVariable("STEAM_NAME");
            SteamId = SteamService.NewUser(string.IsNullOrEmpty(name) ? Environment.UserName : name);
            IsLoggedOn = true;
        }
    }

    public static class SteamMatchmaking
    {
        public static event Action<Lobby> OnLobbyEntered;
        public static event Action<Friend, Lobby> OnLobbyInvite;
        public static event Action<Lobby, uint, ushort, SteamId> OnLobbyGameCreated;
        public static event Action<Lobby, Friend> OnLobbyMemberJoined;

        public static Task<Lobby?> CreateLobbyAsync(int maxMembers = 100)
        {
            Lobby lobby = SteamService.NewLobby(SteamClient.SteamId);
            SteamService.Later(() => OnLobbyEntered?.Invoke(lobby));
            return Task.FromResult<Lobby?>(lobby);
        }

        internal static void Entered(Lobby lobby) { SteamService.Later(() => OnLobbyEntered?.Invoke(lobby)); }
        internal static void Invited(Friend friend, Lobby lobby) { SteamService.Later(() => OnLobbyInvite?.Invoke(friend, lobby)); }
        internal static void MemberJoined(Lobby lobby, Friend friend) { SteamService.Later(() => OnLobbyMemberJoined?.Invoke(lobby, friend)); }
        internal static void GameCreated(Lobby lobby, SteamId server) { SteamService.Later(() => OnLobbyGameCreated?.Invoke(lobby, 0, 0, server)); }
    }

    // The service's state: users by id, lobbies by id, and the callbacks waiting for the next frame.
    public static class SteamService
    {
        internal class LobbyState
        {
            public SteamId owner;
            public readonly List<SteamId> members = new List<SteamId>();
            public readonly Dictionary<string, string> data = new Dictionary<string, string>();
            public bool friendsOnly;
            public bool joinable;
        }

        static readonly Dictionary<ulong, string> users = new Dictionary<ulong, string>();
        internal static readonly Dictionary<ulong, LobbyState> lobbies = new Dictionary<ulong, LobbyState>();
        static readonly List<Action> queued = new List<Action>();
        static ulong nextUser = 76561197960265729;
        static ulong nextLobby = 109775240000000001;

        internal static SteamId NewUser(string name)
        {
            users[nextUser] = name;
            return nextUser++;
        }

        internal static string NameOf(SteamId id)
        {
            return users.TryGetValue(id, out string name) ? name : "";
        }

        internal static Lobby NewLobby(SteamId owner)
        {
            LobbyState state = new LobbyState { owner = owner };
            state.members.Add(owner);
            lobbies[nextLobby] = state;
            return new Lobby(nextLobby++);
        }

        internal static void Later(Action callback)
        {
            queued.Add(callback);
        }

        // Called at the start of each frame: what was queued before it is delivered.
        public static void DeliverDue()
        {
            List<Action> due = queued.ToList();
            queued.Clear();
            foreach (Action callback in due)
                UnityEngine.Engine.Call(callback);
        }

        static SteamId FriendNamed(string name)
        {
            foreach (KeyValuePair<ulong, string> user in users)
                if (user.Value == name && user.Key != SteamClient.SteamId)
                    return user.Key;
            return NewUser(name);
        }

        static Lobby? LobbyOf(Func<LobbyState, bool> test)
        {
            foreach (KeyValuePair<ulong, LobbyState> lobby in lobbies.Reverse())
                if (test(lobby.Value))
                    return new Lobby(lobby.Key);
            return null;
        }

        // A friend makes a lobby of its own and invites the local user to it.
        public static void FriendInvites(string friendName)
        {
            SteamId friend = FriendNamed(friendName);
            SteamMatchmaking.Invited(new Friend(friend), NewLobby(friend));
        }

        // A friend joins the lobby the local user is in.
        public static bool FriendJoins(string friendName)
        {
            Lobby? lobby = LobbyOf(l => l.members.Contains(SteamClient.SteamId));
            if (lobby == null)
                return false;
            SteamId friend = FriendNamed(friendName);
            lobbies[lobby.Value.Id].members.Add(friend);
            SteamMatchmaking.MemberJoined(lobby.Value, new Friend(friend));
            return true;
        }

        // A friend starts the game in the friend's own lobby.
        public static bool FriendStarts(string friendName)
        {
            SteamId friend = FriendNamed(friendName);
            Lobby? lobby = LobbyOf(l => l.owner == friend);
            if (lobby == null)
                return false;
            lobby.Value.SetData("Has Started", "Yes");
            lobby.Value.SetGameServer(friend);
            return true;
        }
    }
}

namespace Steamworks.Data
{
    public struct Lobby
    {
        public SteamId Id;

        public Lobby(SteamId id)
        {
            Id = id;
        }

        SteamService.LobbyState State
        {
            get { return SteamService.lobbies.TryGetValue(Id, out SteamService.LobbyState state) ? state : new SteamService.LobbyState(); }
        }

        public Friend Owner { get { return new Friend(State.owner); } }
        public IEnumerable<Friend> Members { get { return State.members.Select(m => new Friend(m)).ToList(); } }

        public bool IsOwnedBy(SteamId k) { return State.owner == k; }
        public void SetFriendsOnly() { State.friendsOnly = true; }
        public void SetJoinable(bool b) { State.joinable = b; }
        public string GetData(string key) { return State.data.TryGetValue(key, out string value) ? value : ""; }

        public bool SetData(string key, string value)
        {
            State.data[key] = value;
            return true;
        }

        // Members get OnLobbyGameCreated; of them, only the local user is in this process.
        public void SetGameServer(SteamId steamServer)
        {
            if (State.members.Contains(SteamClient.SteamId))
                SteamMatchmaking.GameCreated(this, steamServer);
        }

        public void Join()
        {
            if (!State.members.Contains(SteamClient.SteamId))
                State.members.Add(SteamClient.SteamId);
            SteamMatchmaking.Entered(this);
        }

        public void Leave()
        {
            State.members.Remove(SteamClient.SteamId);
        }
    }
}
