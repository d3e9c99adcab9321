/*
 * Sets up a world-then-track menu from two UI containers. Awake loads every TrackScriptableObject
 * under Resources/ScriptableObjects/Tracks. Start takes each child of the world holder as a world
 * entry with a numbered TrackSelectionMenu, and each child of the track holder as a track entry
 * with TrackToWorld. SwapMenu remembers the selected world and moves the EventSystem selection to
 * the first track.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnSelectWorld : MonoBehaviour
{
    [SerializeField]
    private GameObject worldHolder;
    [HideInInspector]
    public GameObject[] worldList;

    [HideInInspector]
    public GameObject lastWorldSelected;

    [SerializeField]
    private GameObject trackHolder;
    [HideInInspector]
    public GameObject[] trackList;

    private EventSystem ES;

    //Get tracks in resources
    private Object[] tracksResources = null;
    [HideInInspector]
    public TrackScriptableObject[] tracks = null;
    private void Awake()
    {
        tracksResources = Resources.LoadAll("ScriptableObjects/Tracks", typeof(TrackScriptableObject));
        tracks = new TrackScriptableObject[tracksResources.Length];
        for (int t = 0; t < tracksResources.Length; t++)
        {
            // Assets come back as Object and are cast; the type filter in LoadAll means each entry
            // is a TrackScriptableObject.
            tracks[t] = tracksResources[t] as TrackScriptableObject;
        }
    }
    private void Start()
    {
        ES = FindObjectOfType<EventSystem>();

        //Get worlds
        worldList = new GameObject[worldHolder.transform.childCount];
        int i = 0;
        foreach (Transform child in worldHolder.transform)
        {
            worldList[i] = child.gameObject;
            worldList[i].AddComponent<TrackSelectionMenu>();
            // worldNumber follows sibling order, starting at 0.
            worldList[i].GetComponent<TrackSelectionMenu>().worldNumber = i;
            i += 1;
        }

        //Get tracks
        trackList = new GameObject[trackHolder.transform.childCount];
        int j = 0;
        foreach (Transform child in trackHolder.transform)
        {
            trackList[j] = child.gameObject;
            trackList[j].AddComponent<TrackToWorld>();

            j += 1;
        }
    }

    public void SwapMenu()
    {
        // lastWorldSelected stores whichever world entry was selected when the track list was
        // opened.
        lastWorldSelected = ES.currentSelectedGameObject;
        ES.SetSelectedGameObject(trackList[0]);
    }
}
