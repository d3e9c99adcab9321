/*
 * When cancel is pressed on this object, selection moves back to the world entry OnSelectWorld
 * last recorded. The EventSystem and OnSelectWorld references are cached in Start.
 */
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class TrackToWorld : MonoBehaviour, ICancelHandler
{
    EventSystem ES;
    OnSelectWorld selection;

    void Start()
    {
        ES = FindObjectOfType<EventSystem>();
        selection = ES.GetComponent<OnSelectWorld>();
    }
    public void OnCancel(BaseEventData eventData)
    {
        SwapToWorld();
    }

    public void SwapToWorld()
    {
        ES.SetSelectedGameObject(selection.lastWorldSelected);
    }
}
