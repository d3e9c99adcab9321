/*
 * Plays the drift clip once on the assigned source without stopping other sounds on it.
 */
using UnityEngine;

public class PlayDriftSound : MonoBehaviour
{
    public AudioClip drift;
    public AudioSource source;

    public void PlayDrift()
    {
        source.PlayOneShot(drift);
    }

}
