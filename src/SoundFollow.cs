using UnityEngine;

/// <summary>
/// A click sound kept on a scene object ("SoundClick"), played by buttons that find it by name.
/// </summary>
public class SoundFollow : MonoBehaviour
{
    private AudioSource source;

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = GAMESTATE.SOUND_CLICK };
    }

    public void PlaySound()
    {
        source.Play();
    }
}
