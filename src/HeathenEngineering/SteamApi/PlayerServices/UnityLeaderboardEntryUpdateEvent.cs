/*
 * Serializable UnityEvent carrying a Steam leaderboard entry, so handlers can be assigned in the
 * Inspector.
 */
using JetBrains.Annotations;
using System;
using UnityEngine.Events;

namespace HeathenEngineering.SteamApi.PlayerServices
{
    [Serializable]
    public class UnityLeaderboardEntryUpdateEvent : UnityEvent<Steamworks.LeaderboardEntry_t> { }
}
