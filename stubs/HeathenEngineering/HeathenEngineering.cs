// Stand-in for Heathen's Steamworks kit: the foundation manager's user data, leaderboard data
// and the leaderboard list, which registers a board, uploads the local user's score keeping the
// best, and fills its entries from the board. This game's boards hold race times, so a lower
// score is the better one.
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;

namespace HeathenEngineering.SteamApi.Foundation
{
    public class SteamUserData
    {
        public CSteamID id;
        public string DisplayName;
    }

    public class SteamworksFoundationManager
    {
        public static SteamworksFoundationManager Instance { get; } = new SteamworksFoundationManager();

        public SteamUserData GetUserData(ulong id)
        {
            return new SteamUserData { id = new CSteamID(id), DisplayName = SteamFriends.GetFriendPersonaName(new CSteamID(id)) };
        }
    }
}

namespace HeathenEngineering.SteamApi.PlayerServices
{
    public class SteamworksLeaderboardData : ScriptableObject
    {
        public string leaderboardName;
    }

    public class SteamworksLeaderboardManager : MonoBehaviour { }
    public class LeaderboardRankChangeData { }
    public class LeaderboardUserData { }
    public class InventoryItemDefinition : ScriptableObject { }

    public struct SteamDataFileAddress
    {
        public string fileName;
    }
}

namespace HeathenEngineering.SteamApi.PlayerServices.UI
{
    public class SteamworksLeaderboardList : MonoBehaviour
    {
        public SteamworksLeaderboardData Board { get; private set; }
        public readonly List<LeaderboardEntry_t> Entries = new List<LeaderboardEntry_t>();

        public void RegisterBoard(SteamworksLeaderboardData data)
        {
            Board = data;
            Entries.Clear();
        }

        public void UploadScoreKeepBest(int score)
        {
            var board = SteamStandIn.Board(Board.leaderboardName);
            if (!board.TryGetValue(SteamStandIn.LocalUser, out int best) || score < best)
                board[SteamStandIn.LocalUser] = score;
        }

        /// <summary>The entries ranked within range of the local user, or the top ones when the
        /// user has no score yet.</summary>
        public void QueryPeerEntries(int range)
        {
            var ranked = Ranked();
            int user = ranked.FindIndex(e => e.m_steamIDUser.m_SteamID == SteamStandIn.LocalUser);
            Fill(user < 0 ? ranked.Take(range) : ranked.Where(e => System.Math.Abs(e.m_nGlobalRank - 1 - user) <= range));
        }

        public void QueryFriendEntries(int range)
        {
            Fill(Ranked().Where(e => SteamStandIn.IsFriend(e.m_steamIDUser.m_SteamID)).Take(range));
        }

        private List<LeaderboardEntry_t> Ranked()
        {
            return SteamStandIn.Board(Board.leaderboardName).OrderBy(s => s.Value)
                .Select((s, i) => new LeaderboardEntry_t { m_steamIDUser = new CSteamID(s.Key), m_nGlobalRank = i + 1, m_nScore = s.Value })
                .ToList();
        }

        private void Fill(IEnumerable<LeaderboardEntry_t> entries)
        {
            Entries.Clear();
            Entries.AddRange(entries);
        }
    }

    public class SteamDataFileList
    {
        public SteamDataFileAddress? SelectedFile { get; set; }
    }
}
