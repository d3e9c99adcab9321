/*
 * Runs the start countdown. After delayBip it starts the biome music and a chain of three beeps,
 * each lighting one red lamp and showing 3, 2, then 1. After the third beep every lamp turns
 * green, GO plays and endTimerEvent fires. A second later the text clears and pausing is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StartingBlock : MonoBehaviour
{
    public float delayBip = 1f;
    [SerializeField] private AudioClip bip, boop;
    [SerializeField] private AudioClip[] themes, themeStarts;
    public AudioSource source;
    public Text starterText;

    [SerializeField] private GameObject starterLight;

    private GameObject[] starterLights;

    public UnityEvent endTimerEvent;

    [SerializeField] private DrawTrack _track;
    private int compt;

    void Start()
    {
        starterLights = new GameObject[starterLight.transform.childCount];
        // This local only fills the lamp array. The beep count is kept in the field compt, which
        // starts at 0.
        int compt = 0;
        foreach(Transform light in starterLight.transform)
        {
            starterLights[compt] = light.gameObject;
            compt++;
        }
        
        starterLight.SetActive(true);
        Invoke("PlayTheme", delayBip);
        Invoke("BipSound", delayBip);
        Invoke("ActivateLight", 1);
    }

    public void BipSound()
    {       
        starterText.text = (3 - compt).ToString();
        source.PlayOneShot(bip);

        compt++;
        // On the third beep compt is 3. The GO sound follows delayBip later, the lamps turn green
        // after 1 s and the lamp group hides after 1.5 s.
        if (compt >= 3)
        {
            Invoke("BoopSound", delayBip);
            Invoke("DeactivateAllLights", 1f);
            Invoke("DeactivateLight", 1.5f);
        }
        else
        {
            Invoke("BipSound", delayBip);        
            Invoke("ActivateLight", 1);
        }
    }

    public void BoopSound()
    {
        starterText.text = "GO !!";
        source.PlayOneShot(boop);
        Invoke("GetRidOfText", 1);

        endTimerEvent.Invoke();
        Invoke("ActivatePauseMenu", 1);
    }

    public void ActivatePauseMenu()
    {
        // Pausing is possible only once the race runs; GameOver turns it off again.
        FindObjectOfType<SetPause>().enabled = true;
    }

    public void GetRidOfText()
    {
        starterText.text = "";
    }
    
    private IEnumerator Musicing()
    {
        // Plays the biome's intro clip, waits for it to end, then loops the matching theme. Desert
        // (2) with three clips uses index 2.
        source.clip = themeStarts[(int)_track._biome % themes.Length];
        source.Play();
        
        while(source.isPlaying)
        {
            yield return null;
        }
        source.clip = themes[(int)_track._biome % themes.Length];
        source.loop = true;
        source.Play();
    }

    public void PlayTheme()
    {
        StartCoroutine(Musicing());
    }

    public void ActivateLight()
    {
        // compt - 1 is the lamp for the latest beep: after the first beep compt is 1, so lamp 0
        // turns red.
        starterLights[compt - 1].SetActive(true);
        starterLights[compt - 1].GetComponent<Image>().color = Color.red;
    }

    public void DeactivateAllLights()
    {
        for (int i = 0; i < starterLights.Length; i++)
        {
            starterLights[i].GetComponent<Image>().color = Color.green;
        }
    }
    public void DeactivateLight()
    {
        starterLight.SetActive(false);
    }
}
