/*
 * Plays every clip in sounds as a looping track on this object while the global sound setting is
 * on, and pauses them while it is off. Start subscribes to the sound-changed signal and applies
 * the current setting at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapBackgroundSound : MonoBehaviour
{
    public List<AudioClip> sounds;

    private bool is_playing = false;
    private readonly List<AudioSource> sources = new List<AudioSource>();

	void Start ()
    {
        SoundManager.Instance.signalOnSoundChanged.AddListener(onSoundChanged);
        onSoundChanged();
	}

    void OnDisable()
    {
        SoundManager.Instance.signalOnSoundChanged.RemoveListener(onSoundChanged);
    }

    private void onSoundChanged()
    {
        setSoundOn(SoundManager.isSoundOn);       
    }

    private void createSources()
    {
        // Adds sources only for clips that have none yet, so one AudioSource is made per clip.
        // index equals the new source's position, which pairs sources[i] with sounds[i].
        while(sources.Count<sounds.Count)
        {
            int index = sources.Count;
            AudioSource source = this.gameObject.AddComponent<AudioSource>();
            sources.Add(source);
            source.loop = true;
            source.clip = sounds[index];
            
        }
    }

    private void setSoundOn(bool val )
    {
        // Acts only on a real change. A repeated notification with the same value does not restart
        // sources that are already playing.
        if (val != is_playing)
        {
            is_playing = val;
            if (!is_playing)
            {
                foreach (AudioSource a in sources)
                {
                    a.Pause();
                }
            }
            else
            {
                createSources();
                foreach (AudioSource a in sources)
                {
                    a.Play();
                }
            }
            
        }
    }

}
