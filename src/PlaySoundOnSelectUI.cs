/*
 * Plays a selection sound at a random pitch whenever the EventSystem's selected object changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
public class PlaySoundOnSelectUI : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip UISelectSound;
    public Vector2 minMaxPitch = Vector2.one;
    private EventSystem ES;
    private GameObject previousSelected;


    public void Start()
    {
        audioSource = GetComponent<AudioSource>();
        ES = FindObjectOfType<EventSystem>();
        // Starting from the first selected object keeps the initial selection silent.
        previousSelected = ES.firstSelectedGameObject;
    }
    
    // Update is called once per frame
    private void Update()
    {
        // Any change counts, including a selection cleared to null. With the default minMaxPitch
        // of (1, 1), the pitch stays at 1.
        if(ES.currentSelectedGameObject != previousSelected)
        {
            audioSource.pitch = Random.Range(minMaxPitch.x, minMaxPitch.y);
            audioSource.PlayOneShot(UISelectSound);
            previousSelected = ES.currentSelectedGameObject;
        }
    }
}
