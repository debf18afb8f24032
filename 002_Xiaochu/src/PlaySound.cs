using UnityEngine;

/// <summary>
/// Plays the clip of the AudioSource beside it.
/// </summary>
public class PlaySound : MonoBehaviour
{
    public void Play()
    {
        if (DataManager.isSoundPlay)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
