// Stand-in for the Steamworks API, in memory: the local user, the users the host adds (persona
// name, friend or not) and leaderboards by name. SteamStandIn holds the host's calls.
using System.Collections.Generic;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id) { m_SteamID = id; }
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    public static class SteamFriends
    {
        /// <summary>"[unknown]" for a user Steam does not know, as Steam answers.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return SteamStandIn.s_Users.TryGetValue(steamIDFriend.m_SteamID, out var user) ? user.name : "[unknown]";
        }
    }

    public static class SteamStandIn
    {
        internal static readonly Dictionary<ulong, (string name, bool friend)> s_Users = new Dictionary<ulong, (string, bool)>();
        internal static readonly Dictionary<string, Dictionary<ulong, int>> s_Boards = new Dictionary<string, Dictionary<ulong, int>>();

        public const ulong LocalUser = 76561190000000001;

        public static void AddUser(ulong id, string personaName, bool friend) { s_Users[id] = (personaName, friend); }

        public static void SetScore(string board, ulong user, int score) { Board(board)[user] = score; }

        internal static bool IsFriend(ulong id) { return id == LocalUser || (s_Users.TryGetValue(id, out var user) && user.friend); }

        internal static Dictionary<ulong, int> Board(string name)
        {
            if (!s_Boards.TryGetValue(name, out var board))
                s_Boards[name] = board = new Dictionary<ulong, int>();
            return board;
        }

        public static void Reset()
        {
            s_Users.Clear();
            s_Boards.Clear();
            AddUser(LocalUser, "Player", false);
        }
    }
}
