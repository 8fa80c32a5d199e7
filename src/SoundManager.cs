using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and the UI sounds, each through its own AudioSource. It lives across scenes, so the
/// music goes on when the next scene asks for the same track.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    private AudioSource music;
    private AudioSource soundUI;
    // The game ships no sound files here: a clip is named after its sound.
    private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        music = gameObject.AddComponent<AudioSource>();
        soundUI = gameObject.AddComponent<AudioSource>();
    }

    public void PlayMusic(string musicName, bool loop)
    {
        if (music.isPlaying && music.clip != null && music.clip.name == musicName)
        {
            return;
        }
        music.clip = GetClip(musicName);
        music.loop = loop;
        music.Play();
    }

    public void PlaySoundUI(string soundName, bool loop = false)
    {
        soundUI.clip = GetClip(soundName);
        soundUI.loop = loop;
        soundUI.Play();
    }

    private AudioClip GetClip(string clipName)
    {
        AudioClip clip;
        if (!clips.TryGetValue(clipName, out clip))
        {
            clip = new AudioClip { name = clipName };
            clips[clipName] = clip;
        }
        return clip;
    }
}
