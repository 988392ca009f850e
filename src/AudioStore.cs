/*
 * Keeps a list of named clips on an object that has an AudioSource, and plays them through that
 * source. The first instance to start goes into the static use, and the static Play, Stop and
 * isPlaying all go through it. The instance methods look up a clip by name in store and play it as
 * a one-shot.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class AudioStore : MonoBehaviour {
    public static AudioStore use = null;

    public List<AudioPack> store = new List<AudioPack>();
    public static bool isPlaying {
        get {
            if (use == null) {
                return false;
            }
            return use.GetComponent<AudioSource>().isPlaying;
        }
    }

    void Start() {
        // Only the first AudioStore to run Start registers itself; later ones leave use unchanged.
        if (use == null) {
            use = this;
        }
    }
    public static void Play(string audName) {
        if (!use) {
            return;
        }
        // Every entry with a matching name is played, so duplicate names play together.
        for (int i = 0; i < use.store.Count; i++) {
            if (use.store[i].name == audName) {
                use.GetComponent<AudioSource>().PlayOneShot(use.store[i].clip);
            }
        }
    }
    public static void Stop() {
        if (!use) {
            return;
        }
        use.GetComponent<AudioSource>().Stop();
    }

    public void playSound(string name) {
        // Skipped when GameSetting.bSoundOff is set; the other overloads do not check this flag.
        if (!GameSetting.bSoundOff) {
            GetComponent<AudioSource>().PlayOneShot(getAudioClip(name));
        }
    }

    public void playSound(string name, int vol) {
        GetComponent<AudioSource>().PlayOneShot(getAudioClip(name), vol);
    }

    public void playSound(AudioSource audSource, string name) {
        audSource.PlayOneShot(getAudioClip(name));
    }
    public void playSound(AudioSource audSource, string name, int vol) {
        audSource.PlayOneShot(getAudioClip(name), vol);
    }

    public void SetVolume(float vol) {
        GetComponent<AudioSource>().volume = vol;
    }

    int getAudioIndex(string audName) {
        for (int i = 0; i < store.Count; i++) {
            if (store[i].name == audName) {
                return i;
            }
        }
        return 0;
    }
    int getAudioIndex(AudioClip audClip) {
        for (int i = 0; i < store.Count; i++) {
            if (store[i].clip == audClip) {
                return i;
            }
        }
        return 0;
    }
    AudioClip getAudioClip(string audName) {
        for (int i = 0; i < store.Count; i++) {
            if (store[i].name == audName) {
                return store[i].clip;
            }
        }
        // Returns null when no entry has the name.
        return null;
    }
}
