/*
 * Plays a character's clip once on the shared source. A null clip only logs a message, and
 * SelectCharac needs an index inside charactersSounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelecterCharacterSounds : MonoBehaviour
{
    public AudioSource m_source;

    public List<AudioClip> charactersSounds;

    private int previous = -1;

    public void PlaySound(AudioClip m_audio)
    {
        if (m_audio != null)
        {
            m_source.PlayOneShot(m_audio);
        }
        else
        {
            Debug.Log("No Sound");
        }
    }
    public void SelectCharac(int i)
    {
        PlaySound(charactersSounds[i]);
    }
}
