/*
 * Keeps every AudioSource on this object playing at its own pitch times Time.timeScale: each frame
 * it looks up each source in a list of remembered base pitches and rescales it, registering
 * sources it has not seen yet.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity will not update the pitch of the sound when timeScale changes,
/// So we make a script that will take care of this.
/// </summary>
public class AudioSourceTimeScaled : MonoBehaviour
{
    /// <summary>
    /// Base pitches are captured the first time a source is seen; later outside changes to a
    /// source's pitch are overwritten the next frame.
    /// </summary>
    [SerializeField] private List<AudioPitchManager> audios = new List<AudioPitchManager>();

	void Update ()
    {
        // Get attached audio sources
	    foreach (AudioSource source in this.GetComponents<AudioSource>())
	    {
            bool sourceExists = false;

            foreach (AudioPitchManager manager in this.audios)
            {
                if (manager.source != source) continue;
                
                // Actualize its pitch
                manager.source.pitch = Time.timeScale * manager.pitch;
                sourceExists = true;
                break;
            }

            // If the audio source doesn't existing in our manager,
            // we add it.
            if (sourceExists)
                continue;

            this.audios.Add(new AudioPitchManager(source));
            source.pitch = Time.timeScale*source.pitch;
	    }
	}

    /// <summary>
    /// Manage the multiplication between audio source pitches and the time scale.
    /// </summary>
    [Serializable]
    private class AudioPitchManager
    {
        public AudioSource source;
        public float pitch;

        public AudioPitchManager(AudioSource s)
        {
            this.source = s;
            this.pitch = this.source.pitch;
        }
    }
}
