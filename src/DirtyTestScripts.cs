/*
 * Logs a Steam user's name on enable, once straight from the Steamworks friends API and once from
 * the user data the foundation manager returns for the same ID, when that is not null.
 */
using Steamworks;
using HeathenEngineering.SteamApi.Foundation;
using HeathenEngineering.SteamApi.PlayerServices;
using UnityEngine;

public class DirtyTestScripts : MonoBehaviour
{
    public ulong Id = 76561197995794890;

    void OnEnable()
    {
        var name = SteamFriends.GetFriendPersonaName(new CSteamID(Id));
        Debug.Log("Raw API User name: " + name);

        var retreived = SteamworksFoundationManager.Instance.GetUserData(Id);
        if (retreived != null)
            Debug.Log("User Data display name: " + retreived.DisplayName);
    }
}
