using UnityEngine;

/// <summary>
/// Plays the interface sounds: one-shot effects and the looping background music, all silent while
/// the sound switch of the settings is off.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UISoundHelper : MonoBehaviour
{
    private static UISoundHelper _sInst = null;
    public static UISoundHelper Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(UISoundHelper)) as UISoundHelper;
            }
            if (_sInst == null)
            {
                GameObject go = new GameObject("UISoundHelper");
                _sInst = go.AddComponent<UISoundHelper>();
                Debug.Log("Could not locate an UISoundHelper object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }

    /// <summary>Plays the background music; its clip is the music now set.</summary>
    public AudioSource bgmAudioSource;
    public AudioSource seAudioSource;

    /// <summary>The sound of gaining resources.</summary>
    public AudioClip addResAC;

    private const string AddResACPath = "sound/common/addres";

    private void Awake()
    {
        if (bgmAudioSource == null)
        {
            bgmAudioSource = gameObject.AddComponent<AudioSource>();
        }
        bgmAudioSource.loop = true;
        if (seAudioSource == null)
        {
            seAudioSource = gameObject.AddComponent<AudioSource>();
        }
        if (addResAC == null)
        {
            addResAC = Resources.Load<AudioClip>(AddResACPath);
        }
    }

    private void Update()
    {
        // Follows the settings' switch while music plays, so turning it off silences it at once.
        bgmAudioSource.mute = !LocalSaveManager.Inst.soundSwitch;
    }

    public void PlayAddResAC()
    {
        PlaySE(addResAC);
    }

    /// <summary>Plays a sound effect once; nothing while sound is off or without a clip.</summary>
    public void PlaySE(AudioClip _ac)
    {
        if (_ac == null || !LocalSaveManager.Inst.soundSwitch)
        {
            return;
        }
        seAudioSource.PlayOneShot(_ac);
    }

    /// <summary>
    /// Makes _ac the background music: the same clip already playing goes on, a null clip stops the
    /// music. The clip is set even while sound is off, muted, so it is heard once sound is on.
    /// </summary>
    public void TryPlayBGM(AudioClip _ac)
    {
        if (_ac == null)
        {
            bgmAudioSource.Stop();
            bgmAudioSource.clip = null;
            return;
        }
        if (bgmAudioSource.clip == _ac && bgmAudioSource.isPlaying)
        {
            return;
        }
        bgmAudioSource.clip = _ac;
        bgmAudioSource.mute = !LocalSaveManager.Inst.soundSwitch;
        bgmAudioSource.Play();
    }
}
