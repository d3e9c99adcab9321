/*
 * Singleton that owns the Steamworks leaderboard UI and lends its layout group to whichever scene
 * needs it. Scenes borrow the group through HoldLeaderboard, and ReleaseLeaderboard takes it back;
 * Start hooks ReleaseLeaderboard to the transition manager's scene-change event.
 * RefreshLeaderboard queries peer or friend entries with a count of 100, depending on a
 * global/friends choice kept in PlayerPrefs.
 */
using UnityEngine;
using HeathenEngineering.SteamApi.PlayerServices.UI;
using HeathenEngineering.SteamApi.PlayerServices;
using TMPro;

public class LeaderboardControl : MonoBehaviour
{
    public static LeaderboardControl _instance;

    private Transform _leaderboardOriginalParent;

    public RectTransform _leaderboardVerticalLayoutGroup;
    public SteamworksLeaderboardList _leaderboardList;
    public SteamworksLeaderboardManager _leaderboardManager;

    public TMP_Text _leaderboardFriendsGlobalText;

    private bool globalLeaderboard = true;
    public bool _globalLeaderboard
    {
        get { return globalLeaderboard; }
        set
        {
            globalLeaderboard = value; 
            // The label names the other mode, the one ToggleGlobalLeaderboard would switch to.
            _leaderboardFriendsGlobalText.text = value ? "Friends" : "Global";
            //keep the player priorities in mind in the cache
            PlayerPrefs.SetInt("LeaderboardGlobal", value? 1 : 0);
        }
    }

    private void Awake()
    {
        // A second copy destroys its own GameObject.
        if (_instance == null) { _instance = this; }
        else { Destroy(gameObject); }

        _leaderboardOriginalParent = _leaderboardVerticalLayoutGroup.parent;

        // Global is the default, and only a stored 0 selects friends. Assigning through the
        // property also sets the label and writes the value back.
        _globalLeaderboard = (PlayerPrefs.HasKey("LeaderboardGlobal") && PlayerPrefs.GetInt("LeaderboardGlobal") == 0) ? false : true;
    }
    private void Start()
    {
        TransitionManager._instance.OnSceneIsGoingToChange.AddListener(ReleaseLeaderboard);
    }

    public void RefreshLeaderboard()
    {
        Debug.Log("display Leaderboard");
        if(globalLeaderboard)
            _leaderboardList.QueryPeerEntries(100);
        else
            _leaderboardList.QueryFriendEntries(100);
    }

    public void HoldLeaderboard(RectTransform holder)
    {
        _leaderboardVerticalLayoutGroup.SetParent(holder.parent);
        _leaderboardVerticalLayoutGroup.gameObject.SetActive(true);

        //update rect
        _leaderboardVerticalLayoutGroup.anchorMin = holder.anchorMin;
        _leaderboardVerticalLayoutGroup.anchorMax = holder.anchorMax;
        _leaderboardVerticalLayoutGroup.anchoredPosition = holder.anchoredPosition;
        _leaderboardVerticalLayoutGroup.sizeDelta = holder.sizeDelta;
    }

    public void ReleaseLeaderboard()
    {
        // Marking the object persistent before the scene changes keeps the singleton alive. The
        // layout group is moved back under its original parent and hidden, out of the borrowing
        // scene's hierarchy.
        DontDestroyOnLoad(gameObject);
        _leaderboardVerticalLayoutGroup.SetParent(_leaderboardOriginalParent);
        _leaderboardVerticalLayoutGroup.gameObject.SetActive(false);
    }

    public void ToggleGlobalLeaderboard()
    {
        _globalLeaderboard = !_globalLeaderboard;
        RefreshLeaderboard();
    }
}
