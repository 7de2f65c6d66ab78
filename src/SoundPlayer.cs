/*
 * Loads every asset under a Resources Sounds folder into a dictionary keyed by clip name at Awake,
 * and exposes itself to other scripts through the static Instance. Each one-shot effect plays on
 * its own temporary child object, which is destroyed after the clip's length, and only while
 * effects are enabled in settings. A looping sound plays either on the shared loopSoundSource when
 * the postfix is empty, or on a child object stored under its postfix in loopObjectsList. A
 * delayed loop request is counted down in Update and then fed back into PlayLoopSound. A clip
 * whose name is not in the dictionary is refused with a warning.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last SoundPlayer to wake is the one other scripts reach.
    /// </summary>
    public static SoundPlayer Instance;

    public AudioSource oneShotSoundsSource;
    public AudioSource loopSoundSource;
    /// <summary>
    /// MuteSounds touches only these sources, and runtime-created one-shot and loop sources are
    /// never added here.
    /// </summary>
    public AudioSource[] sources;

    /// <summary>
    /// Keyed by clip name, and playback uses the stored clip, so a clip plays only if a clip with
    /// the same name was loaded from Sounds.
    /// </summary>
    public Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Maps each postfix to its live loop object so StopLoopSound and SetLoopVolume can find it,
    /// and Add throws on a duplicate key, so each postfix holds at most one loop.
    /// </summary>
    private SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();

    bool isSoundMuted = false;
    /// <summary>
    /// Seconds left before the delayed loop clip starts, where 0 means nothing is pending.
    /// </summary>
    float delayedLoopPlay = 0.0f;
    float delayedPlay = 0.0f;
    AudioClip delayedLoopClip;
    AudioClip delayedClip;
    /// <summary>
    /// True while a delayed loop is pending, because Update counts down only when it is set, and
    /// StopDelayedSound clears it.
    /// </summary>
    bool canStop = false;

    void Awake()
    {
        Instance = this;
        GetAllSounds();
    }

    void Update()
    {
        // Example: PlayLoopSound(clip, 2) stores 2, and after frames totalling at least 2 s the
        // timer reaches 0 or less and the clip starts.
        if (delayedLoopPlay > 0 && canStop)
        {
            delayedLoopPlay -= Time.deltaTime;
            if (delayedLoopPlay <= 0)
            {
                // Resetting to 0 keeps the meaning that nothing is pending and stops the check
                // from firing again.
                delayedLoopPlay = 0;
                // No postfix is passed, so the delayed clip goes to the shared loop source and is
                // skipped if that source is already playing.
                PlayLoopSound(delayedLoopClip);
            }
        }
    }

    void GetAllSounds()
    {
        Object[] clips = Resources.LoadAll("Sounds");
        if (clips.Length > 0)
        {
            foreach (Object clip in clips)
            {
                AudioClip audioClip = clip as AudioClip;
                // Add throws if two assets share a name, so the names under Sounds must be unique.
                sounds.Add(audioClip.name, audioClip);
            }
        }
        else
        {
            Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
        }
    }

    /*
	* This function plays the sound once, if sound effects are enabled.
	* Arguments:
	@ clip - an AudioClip that should play
	*/
    public void PlaySound(AudioClip clip)
    {
        if (clip)
        {
            // The clip must be registered by name, so an assigned clip that was not loaded from
            // Sounds is refused.
            if (sounds.ContainsKey(clip.name))
            {
                // When effects are switched off in settings, the call does nothing.
                if (SettingsManager.Instance.isEffect) { CreateOneShotObject(clip, clip.name); }
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    void CreateOneShotObject(AudioClip clip, string postfix)
    {
        GameObject obj = new GameObject();
        obj.transform.parent = this.transform;

        AudioSource newSource = obj.AddComponent<AudioSource>();
        obj.name = "OneShotObject_" + postfix;

        // Only these named clips play at reduced volume, and every other clip plays at the
        // AudioSource default.
        if(clip.name=="DropCoin"||clip.name=="Bonus") { newSource.volume = 0.5f; }
        if(clip.name=="Upgrade"||clip.name=="Tap") { newSource.volume = 0.5f; }
        if (clip.name == "Enemy") { newSource.volume = 0.25f; }
        newSource.PlayOneShot(clip);

        // The object lives exactly the clip's length, for example 1.5 s for a 1.5 s clip.
        Destroy(obj, clip.length);
    }

    /*
	* This function plays looping sounds. Without a postfix the shared loop source is used,
	* with a postfix a separate looping object is created.
	* Arguments:
	@ clip - an AudioClip that should play
	@ delay - delay time before playing
	@ postfix - postfix of the looping object
	*/
    public void PlayLoopSound(AudioClip clip, float delay = 0, string postfix = "")
    {
        if (clip)
        {
            if (sounds.ContainsKey(clip.name))
            {
                // Only a delay of exactly zero plays at once, and any other value is stored as
                // pending, so a negative value is never counted down by Update.
                if (delay == 0)
                {
                    if (postfix == string.Empty)
                    {
                        // A second request while the shared source is playing is ignored, so the
                        // current loop is neither restarted nor replaced.
                        if (!loopSoundSource.isPlaying)
                        {
                            loopSoundSource.clip = sounds[clip.name];
                            loopSoundSource.loop = true;
                            loopSoundSource.Play();
                        }
                    }
                    else
                    {
                        CreateLoopObject(clip, postfix);
                    }
                }
                else
                {
                    // Only one delayed loop is held, so a new delayed call replaces the earlier
                    // pending one.
                    delayedLoopPlay = delay;
                    delayedLoopClip = clip;
                    canStop = true;
                }
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    void CreateLoopObject(AudioClip clip, string postfix)
    {
        GameObject obj = new GameObject();
        obj.transform.parent = this.transform;

        AudioSource newSource = obj.AddComponent<AudioSource>();
        obj.name = "LoopSoundObject_" + postfix;

        // The dictionary's clip is played, which has the same name as the argument.
        newSource.clip = sounds[clip.name];
        newSource.loop = true;
        newSource.Play();

        // The postfix must not already be live, since SortedList.Add throws on a duplicate key.
        loopObjectsList.Add(postfix, obj);
    }

    /*
	* This function stops looping sounds.
	* Arguments:
	@ postfix - postfix of the looping object to stop; empty stops the shared loop source
	*/
    public void StopLoopSound(string postfix = "")
    {
        if (postfix == string.Empty)
        {
            // Clearing the clip and the loop flag leaves the shared source idle, so the next
            // PlayLoopSound starts fresh, and any pending delayed loop is cancelled too.
            loopSoundSource.Stop();
            loopSoundSource.loop = false;
            loopSoundSource.clip = null;
            StopDelayedSound();
        }
        else
        {
            if (loopObjectsList.ContainsKey(postfix))
            {
                // Destroying the object stops its sound, and removing the key frees the postfix
                // for reuse.
                Destroy(loopObjectsList[postfix].gameObject);
                loopObjectsList.Remove(postfix);
            }
        }
    }

    void StopDelayedSound()
    {
        if (canStop)
        {
            canStop = false;
            delayedLoopPlay = 0;
            delayedLoopClip = null;
        }
    }

    public void MuteSounds(bool mute)
    {
        foreach (AudioSource source in sources)
        {
            source.mute = mute;
        }
    }

    public void SetLoopPitch(float value)
    {
        // Pitch affects only the shared loop source, not the postfixed loops.
        loopSoundSource.pitch = value;
    }

    public void SetLoopVolume(float value)
    {
        loopSoundSource.volume = value;
        // The volume goes to the shared source and to every postfixed loop object, while one-shot
        // objects keep their own volumes.
        if(loopObjectsList.Count > 0)
        {
            foreach (KeyValuePair<string, GameObject> obj in loopObjectsList)
            {
                obj.Value.GetComponent<AudioSource>().volume = value;
            }
        }
    }
}
