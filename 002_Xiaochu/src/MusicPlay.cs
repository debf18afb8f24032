using UnityEngine;

/// <summary>
/// The background music, on the object tagged "music".
/// </summary>
public class MusicPlay : MonoBehaviour
{
    public void StopMusic()
    {
        GetComponent<AudioSource>().Stop();
    }
}
