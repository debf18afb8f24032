using UnityEngine;

/// <summary>
/// Plays one of its clips on the AudioSource beside it.
/// </summary>
public class PlaySoundArray : MonoBehaviour
{
    public AudioClip[] clips;

    public void Play(int index)
    {
        if (DataManager.isSoundPlay)
        {
            AudioSource audio = GetComponent<AudioSource>();
            audio.clip = clips[index];
            audio.Play();
        }
    }
}
