using UnityEngine;
using UnityEngine.Events;
using HeathenEngineering.SteamApi.PlayerServices;

/// <summary>
/// Set of custom event types for unity event manipulation
/// </summary>
[System.Serializable]
public class TrackEvent : UnityEvent<TrackScriptableObject>
{

}
/// <summary>
/// Serializable so it can be assigned in the Inspector, like the other event types here.
/// </summary>
[System.Serializable]
public class LeaderboardEvent : UnityEvent<SteamworksLeaderboardData>
{

}
[System.Serializable]
public class ButtonEvent : UnityEvent<UI_Button>
{

}

/// <summary>
/// Empty component; the file exists for the event types above.
/// </summary>
public class CustomEvents : MonoBehaviour
{

}
