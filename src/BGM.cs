using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Background music player kept alive across scene loads; a stored "musiconoff" key means the
/// player switched music off.
/// </summary>
public class BGM : MonoBehaviour {

    /// <summary>
    /// Lazily finds the object named "BGM" on first use and caches its component for later calls.
    /// </summary>
    public static BGM Instance {
        get {
            if(s_Instance) {
                return s_Instance;
            }

            s_Instance = GameObject.Find("BGM").GetComponent<BGM>();

            return s_Instance;
        }
    }

    private static BGM s_Instance = null;

    void Awake() {
        PlayerPrefs.DeleteKey("webservice");
    }

    public static void Log(string name) {
        Debug.Log(name);
    }


    /// <summary>
    /// Records the off state so Start keeps the music silent after the next launch.
    /// </summary>
    public static void StopMusic() {
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.StopCall());
        PlayerPrefs.SetInt("musiconoff", 1);
    }


    /// <summary>
    /// Deleting the key, rather than storing zero, is what marks music as on, since Start only
    /// checks HasKey.
    /// </summary>
    public static void StartMusic() {
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.StartCall());
        PlayerPrefs.DeleteKey("musiconoff");
    }

    // Use this for initialization
    void Start() {
        PlayerPrefs.SetString("gameId", "match");

        DontDestroyOnLoad(this.gameObject);

        if(!PlayerPrefs.HasKey("musiconoff")) {
            this.audio.Play();
        }
        else {
            this.audio.Stop();
        }
    }

    
    /// <summary>
    /// Pause silences the music at once; Resume brings it back to full volume over one second.
    /// </summary>
    public static void Pause() {
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.doFade(0, 0));
    }

    public static void Resume() {
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.doFade(1, 1));
    }

    /// <summary>
    /// Each fade stops any running fade or start/stop first, so only one coroutine drives the
    /// volume.
    /// </summary>
    public static void FadeIn(float duration = 0.2f) {
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.doFade(duration, 0.7f));
    }

    public static void FadeOut(float duration = 0.2f) {
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.doFade(duration, 0f));
    }


    IEnumerator StopCall() {
        if(this.audio.isPlaying) {
            this.audio.Stop();
        }
        yield return null;
    }

    IEnumerator StartCall() {
        if(!this.audio.isPlaying) {
            this.audio.Play();
        }
        yield return null;
    }


    /// <summary>
    /// Playback is started, unless the player switched music off, even for a fade to zero, and the
    /// clip keeps playing at zero volume afterwards.
    /// </summary>
    IEnumerator doFade(float duration, float destVolume) {
        if(!this.audio.isPlaying && !PlayerPrefs.HasKey("musiconoff")) {
            this.audio.Play();
        }
        float time = 0;
        float init = this.audio.volume;
        float delta = destVolume - init;
        // Time is clamped to duration so the last frame lands exactly on destVolume; a zero
        // duration skips the loop and sets the volume at once.
        while(time < duration) {
            time += Time.deltaTime;
            if(time > duration) {
                time = duration;
            }
            this.audio.volume = Tween.SineEaseOut(time, init, delta, duration);
            yield return null;
        }
        this.audio.volume = destVolume;
    }
}
