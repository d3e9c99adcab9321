/*
 * Marks a UI slot where the shared leaderboard is shown. At Start it lends its RectTransform to
 * LeaderboardControl, or removes itself when no such singleton exists. SetLeaderboard registers a
 * track's board data and refreshes the list.
 */
using UnityEngine;
using HeathenEngineering.SteamApi.PlayerServices;

[RequireComponent(typeof(RectTransform))]
public class LeaderboardHolder : MonoBehaviour
{
    //internal component
    private RectTransform _rect;
    private LeaderboardControl _leaderboardControl { get { return LeaderboardControl._instance; } }


    private void Start()
    {
        _rect = GetComponent<RectTransform>();
        if (!_leaderboardControl)
        {
            Destroy(gameObject);
            return;
        }

        _leaderboardControl.HoldLeaderboard(_rect);
    }

    public void SetLeaderboard(SteamworksLeaderboardData data)
    {
        _leaderboardControl._leaderboardList.RegisterBoard(data);
        _leaderboardControl.RefreshLeaderboard();
    }
}
