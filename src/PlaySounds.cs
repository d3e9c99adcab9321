/*
 * Plays a passed clip once on the assigned source at a random pitch, between 0.8 and 1.2 unless
 * changed in the inspector.
 */
using UnityEngine;

public class PlaySounds : MonoBehaviour
{
    public AudioSource _audioSource;
    [SerializeField]
    private Vector2 _minMaxPitch = new Vector2(0.8f, 1.2f);

    public void PlaySound(AudioClip clip)
    {
        _audioSource.pitch = Random.Range(_minMaxPitch.x, _minMaxPitch.y);
        _audioSource.PlayOneShot(clip);
    }
}
