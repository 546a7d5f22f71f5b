/*
 * Plays background music and sound effects through two AudioSources that Awake adds to its own
 * GameObject, one looping for music and one for one-shot effects. Clips load from Resources under
 * ResourceDir, in bgm and effect subfolders, or by bare name when ResourceDir is empty. The mute
 * flag of each source is saved to PlayerPrefs as 0 or 1 and restored in Start.
 */
using System.Collections;
using UnityEngine;

public class Sound : MonoBehaviour
{
    public static Sound instances { get; set; }
    public AudioSource m_bgSound;
    public AudioSource m_effectSound;

    public string ResourceDir = "03Sound";//路径的默认值


    public float BgVolume
    {
        get { return m_bgSound.volume; }
        set { m_bgSound.volume = value; }
    }

    public float EffectVolume
    {
        get { return m_effectSound.volume; }
        set { m_effectSound.volume = value; }
    }

    public bool IsSoundOff
    {
        get { return m_effectSound.mute; }
        set
        {
            m_effectSound.mute = value;
            if (value)
            {
                PlayerPrefs.SetInt("IsSoundOff", 1);
            }
            else
            {
                PlayerPrefs.SetInt("IsSoundOff", 0);

            }
        }
    }

    public bool IsMusicOff
    {
        get { return m_bgSound.mute; }
        set
        {
            m_bgSound.mute = value;
            if (value)
            {
                PlayerPrefs.SetInt("IsMusicOff", 1);
            }
            else
            {
                PlayerPrefs.SetInt("IsMusicOff", 0);
            }

        }
    }

    void Awake()
    {
        instances = this;

        m_bgSound = gameObject.AddComponent<AudioSource>();
        m_bgSound.playOnAwake = true;
        m_bgSound.loop = true;

        m_effectSound = gameObject.AddComponent<AudioSource>();

    }

    void Start()
    {
        if (PlayerPrefs.GetInt("IsMusicOff", 0) == 0)
        {
            IsMusicOff = false;
        }
        else
        {
            IsMusicOff = true;
        }

        if (PlayerPrefs.GetInt("IsSoundOff", 0) == 0)
        {
            IsSoundOff = false;
        }
        else
        {
            IsSoundOff = true;
        }

    }


    /// <summary>
    /// Must be run as a coroutine. It steps the volume ten times at 0.1-second intervals, so fading
    /// from 1 to 0 lowers it by 0.1 each step over about a second.
    /// </summary>
    public IEnumerator SetBgVolumeFade(float endValue)
    {
        if (!m_bgSound.isPlaying)
        {
            m_bgSound.Play();
        }

        var delta = (endValue - BgVolume) * 0.1f;

        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.1f);
            BgVolume += delta;
        }

        // The exact end value is set afterwards to absorb float rounding, and music faded to zero
        // is paused rather than stopped, so it keeps its position.
        BgVolume = endValue;
        if (endValue == 0)
        {
            m_bgSound.Pause();
        }

    }

    public void PlayBg(string audioName)
    {
        // Only the clip name is compared, not the resource path, so requesting the track already
        // playing does nothing and does not restart it.
        var curBgSoundName = m_bgSound.clip == null ? string.Empty : m_bgSound.clip.name;
        if (curBgSoundName == audioName)
        {
            return;
        }

        string name;
        if (string.IsNullOrEmpty(ResourceDir))
        {
            name = audioName;
        }
        else
        {
            name = ResourceDir + "/bgm/" + audioName;
        }

        AudioClip clip = Resources.Load<AudioClip>(name);
        // If the load fails, the current track keeps playing.
        if (clip != null)
        {
            m_bgSound.clip = clip;
            m_bgSound.Play();
        }
    }

    public void PlayBg(AudioClip clip)
    {
        var curBgClip = m_bgSound.clip == null ? null : m_bgSound.clip ;
        if (clip == curBgClip)
        {
            return;
        }


        // A null clip is ignored.
        if (clip != null)
        {
            m_bgSound.clip = clip;
            m_bgSound.Play();
        }
    }

    public void StopBg()
    {
        m_bgSound.Stop();
        // Clearing the clip lets a later PlayBg with the same name load and play it again.
        m_bgSound.clip = null;
    }

    //Play
    public void PlayEffect(string audioName, float vol = 1.0f)
    {
        string name;
        if (string.IsNullOrEmpty(ResourceDir))
        {
            name = audioName;
        }
        else
        {
            name = ResourceDir + "/effect/" + audioName;
        }

        AudioClip ac = Resources.Load<AudioClip>(name);
        
        m_effectSound.PlayOneShot(ac, vol);
    }

    public void PlayEffect(AudioClip clip, float vol = 1.0f)
    {

        m_effectSound.PlayOneShot(clip, vol);
    }

    public void PlayEffectDelay(string audioName, float delayTime, float vol = 1.0f)
    {
        // The delay runs as a coroutine on this component.
        StartCoroutine(PlayEffectDelay2(audioName, delayTime, vol));
    }

    IEnumerator PlayEffectDelay2(string audioName, float delayTime, float vol = 1.0f)
    {
        yield return new WaitForSeconds(delayTime);
        PlayEffect(audioName, vol);
    }


    public void SetBg(AudioClip clip)
    {
        if (clip != null)
        {
            // Only assigns the clip; playback must be started separately.
            m_bgSound.clip = clip;
        }
    }
}
