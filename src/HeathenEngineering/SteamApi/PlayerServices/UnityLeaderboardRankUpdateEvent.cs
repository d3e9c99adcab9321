/*
 * Serializable UnityEvent passing a leaderboard user's data to Inspector-assigned handlers.
 */
using System;
using UnityEngine.Events;

namespace HeathenEngineering.SteamApi.PlayerServices
{
    [Serializable]
    public class UnityLeaderboardRankUpdateEvent : UnityEvent<LeaderboardUserData> { }
}
