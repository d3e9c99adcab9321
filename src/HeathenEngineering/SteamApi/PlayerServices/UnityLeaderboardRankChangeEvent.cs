/*
 * Serializable UnityEvent passing leaderboard rank change data to Inspector-assigned handlers.
 */
using System;
using UnityEngine.Events;

namespace HeathenEngineering.SteamApi.PlayerServices
{
    [Serializable]
    public class UnityLeaderboardRankChangeEvent : UnityEvent<LeaderboardRankChangeData> { }
}
