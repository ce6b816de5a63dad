/*
 * Plays music and sound effects through one scene singleton with three AudioSources: bgm for
 * music, sfx_high for most effects and sfx_low for frequent pickup sounds. LoadAudioSource maps an
 * SFX value to a serialized clip, and the static play methods send that clip to a source. The
 * enable flag is loaded from PlayerPrefs in Start, flipped by ChageState, and gates most playback.
 * The static methods assume Instance exists.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

    static SoundManager Instance;

    public bool enable;

    // BGM
    public AudioSource bgm;
    public AudioSource sfx_high;
    public AudioSource sfx_low;

    public AudioClip bgm_lobby;
    public AudioClip bgm_run;

    public AudioClip sfx_button;
    public AudioClip sfx_crash;
    public AudioClip sfx_food;
    public AudioClip sfx_jump;
    public AudioClip sfx_magnet;
    public AudioClip sfx_pause;
    public AudioClip sfx_potion;
    public AudioClip sfx_power;
    public AudioClip sfx_coin;
    public AudioClip sfx_heal;
    public AudioClip sfx_count;
    public AudioClip sfx_go;
    public AudioClip sfx_upgrade;

    public AudioClip[] sfx_kick;

    public SoundManager() {

    }

    void Awake() {

        if(Instance == null)
            Instance = this;
        else
            Debug.LogError("SoundManager already have a Instance!");
    }

    void Start() {

        // The stored value is inverted: 0, or no saved key, means sound on and 1 means off;
        // ChageState writes the same convention.
        if(PlayerPrefs.GetInt("sound", 0) == 0)
            enable = true;
        else
            enable = false;
    }


    void OnDestroy() {
        if(Instance == this)
            Instance = null;
    }

    public AudioClip LoadAudioSource(SFX name) {

        AudioClip clip = null;

        switch(name) {
            case SFX.LOBBY:
                clip = bgm_lobby;
                break;
            case SFX.RUN:
                clip = bgm_run;
                break;
            case SFX.BUTTON:
                clip = sfx_button;
                break;
            case SFX.CRASH:
                clip = sfx_crash;
                break;
            case SFX.FOOD:
                clip = sfx_food;
                break;
            case SFX.JUMP:
                clip = sfx_jump;
                break;
            case SFX.MAGNET:
                clip = sfx_magnet;
                break;
            case SFX.PAUSE:
                clip = sfx_pause;
                break;
            case SFX.POTION:
                clip = sfx_potion;
                break;
            case SFX.POWER:
                clip = sfx_power;
                break;
            case SFX.KICK:
                // Random.Range with int bounds excludes the upper bound, so it picks index 0, 1 or
                // 2, and sfx_kick needs at least three clips.
                clip = sfx_kick[UnityEngine.Random.Range(0, 3)];
                break;
            case SFX.COIN:
                clip = sfx_coin;
                break;
            case SFX.HEAL:
                clip = sfx_heal;
                break;
            case SFX.COUNT:
                clip = sfx_count;
                break;
            case SFX.GO:
                clip = sfx_go;
                break;
            case SFX.UPGRADE:
                clip = sfx_upgrade;
                break;
        }

        // An SFX value with no case above returns null.
        return clip;
    }

    public static void PlaySound(SFX name) {
        if(!Instance.enable)
            return;

        AudioClip clip = Instance.LoadAudioSource(name);

        // Coin, food and jump sounds share sfx_low and are dropped while it is still playing, so
        // rapid repeats do not stack; other effects can overlap on sfx_high.
        if(name == SFX.COIN || name == SFX.FOOD || name == SFX.JUMP) {
            if(Instance.sfx_low.isPlaying)
                return;
            Instance.sfx_low.PlayOneShot(clip);
        }
        else
            Instance.sfx_high.PlayOneShot(clip);
    }

    public static void PlayBGM(SFX name) {
        if(!Instance.enable)
            return;

        Instance.bgm.Stop();

        AudioClip clip = Instance.LoadAudioSource(name);

        Instance.bgm.clip = clip;
        Instance.bgm.Play();
    }

    public static void PlayBGM() {
        // Starts lobby music only if nothing is playing, unlike the overload above, which always
        // restarts with the given clip.
        if(!Instance.enable || Instance.bgm.isPlaying)
            return;

        Instance.bgm.clip = Instance.LoadAudioSource(SFX.LOBBY);
        Instance.bgm.Play();
    }
    public static void ChangePitch(float pitch, bool up) {
        Instance.StartCoroutine( ChangePitchUp(pitch, up) );
    }

    /// <summary>
    /// Moves the music pitch toward the target at 0.5 per second, one step per frame, and clamps at
    /// the target; for example, going from 1.0 up to 1.5 takes about one second. If up does not
    /// match the direction to the target, the loop never runs and the pitch stays where it was.
    /// </summary>
    static IEnumerator ChangePitchUp(float pitch, bool up) {

        float origin = Instance.bgm.pitch;

        if(up){
            while(origin < pitch)
            {
                yield return new WaitForEndOfFrame();

                origin = origin + Time.deltaTime * 0.5f > pitch ? pitch : origin + Time.deltaTime * 0.5f;
                Instance.bgm.pitch = origin;
            }
        } else {
            while(origin > pitch)
            {
                yield return new WaitForEndOfFrame();

                origin = origin - Time.deltaTime * 0.5f < pitch ? pitch : origin - Time.deltaTime * 0.5f;
                Instance.bgm.pitch = origin;
            }
        }
    }

    public static void ResetPitch() {
        Instance.bgm.pitch = 1.0f;
    }


    public static void StopBGM() {
        if(!Instance.enable)
            return;
        Instance.bgm.Stop();
    }

    public static void ResumeBGM() {
        if(!Instance.enable)
            return;
        Instance.bgm.Play();
    }

    public static void ChageState() {
        // Turning sound on always restarts lobby music, whatever clip was set before.
        Instance.enable = !Instance.enable;
        if(Instance.enable) {
            Instance.bgm.clip = Instance.bgm_lobby;
            Instance.bgm.Play();
            PlayerPrefs.SetInt("sound", 0);
        }
        else {
            Instance.bgm.Stop();
            PlayerPrefs.SetInt("sound", 1);
        }
    }

}
