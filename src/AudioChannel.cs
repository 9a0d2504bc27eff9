/*
 * Plays clips on pooled AudioSources and keeps their volume, mute and effect components in line
 * with the channel's output bus. Play and PlayOneShot take a source from a Pool. The pool's setup
 * step applies the current volume, mute and effects, records the source in _audioSources and
 * attaches an AudioActionOnStoppedPlaying whose callback returns the source once it stops.
 * Returning runs ResetAudio, which clears the clip, strips effects and drops the source from
 * _audioSources. Changing the output bus swaps the effect set and refreshes every tracked source.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Hello;
using Hello.Collections;

[Serializable]
public class AudioChannel : AudioBase
{
    /// <summary>
    /// Pool collection for the "AudioSource" key; its InUse list is what Mute walks.
    /// </summary>
    private PoolCollection<AudioSource> _audioSourcePool;
    private Pool _pool;

    private bool _dontDestroyOnload;

    /// <summary>
    /// Shared parent for created sources, made on first creation and kept across scene loads.
    /// </summary>
    private GameObject _poolParent;
    private AudioMixer _mixer;
   
    [NonSerialized] private AudioEffect _effects;
    
    /// <summary>
    /// Sources handed out and not yet reset; volume updates and fades walk this list.
    /// </summary>
    private List<AudioSource> _audioSources;
    public GameObject AudioEffectSettings;


    #region constructors

    /// <summary>
    /// preCreateCount sources are made in the pool at once.
    /// </summary>
    public AudioChannel(AudioMixer mixer, string name, AudioBus output, bool dontDestroyOnload, int preCreateCount = 0)
    {
        _dontDestroyOnload = dontDestroyOnload;
        _mixer = mixer;
        _name = name;
        _volume = 1.0f;
        _mute = false;
        
        OutputBus = output;
        
        SetupAudioEffects();
        SetupPools(preCreateCount);
        
    }

    #endregion

    #region properties
    public float Volume {
        get { return _volume; }
        set
        {
            if (_volume != value)
            {
                _volume = value;
                UpdateOutputVolume();
            }
        }
    }

    public bool Mute
    {
        get { return _mute; }
        set
        {
            _mute = value;

            if (_audioSourcePool != null)
            {
                for (var i = 0; i < _audioSourcePool.InUse.Count; i++)
                {
                    _audioSourcePool.InUse[i].mute = _mute;
                }
            }
        }
    }

    public AudioBus OutputBus
    {
        get { return _outputBus; }

        set
        {
            // A null bus is ignored, so the channel keeps its current routing.
            if (value != null)
            {
                //Reset busses
                if (_outputBus != null)
                {
                    _outputBus.RemoveChannel(this);
                    // Sources still in use drop the old effects, which their reset would not find.
                    for (var i = 0; _effects != null && _audioSources != null && i < _audioSources.Count; i++)
                    {
                        var source = _audioSources[i];
                        _effects.RemoveFrom(ref source);
                    }
                    // The replacement effect set comes from the channel's own settings and is then
                    // overridden below when the new bus has settings of its own.
                    if (AudioEffectSettings != null)
                    {
                        _effects = new AudioEffect(AudioEffectSettings);
                    }
                    else
                    {
                        _effects = null;
                    }
                }
                
                value.AddChannel(this);
                _outputBus = value;
                outputBusName = value.Name;

                if (_outputBus.AudioEffectSettings != null)
                {
                    _effects = new AudioEffect(_outputBus.AudioEffectSettings);
                }

                UpdateOutputVolume();
                // UpdateOutputVolume touches only playing sources; this pass sets the volume of
                // every tracked source, playing or not.
                UpdateRunningVolume();
            }
        }
    }
    #endregion properties end

    private void UpdateRunningVolume()
    {
        if (_audioSources != null)
        {
            for (var i = 0; i < _audioSources.Count; i++)
            {
                if (_audioSources[i] != null)
                {
                    _audioSources[i].volume = OutputVolume;
                }
            }
        }
    }

    private void SetupAudioEffects()
    {
        if (AudioEffectSettings != null)
        {
            _effects = new AudioEffect(AudioEffectSettings);
        }
    }

    private void SetupPools(int preCreateCount = 0)
    {
        _audioSources = new List<AudioSource>();

        _pool = new Pool();
        // No prefab is passed because CreateAudio builds each source from scratch; SetupAudio runs
        // on every handout and ResetAudio on every return.
        _pool.AddPrefab<AudioSource>(null, "AudioSource", SetupAudio, ResetAudio, CreateAudio, preCreateCount);
        _audioSourcePool = _pool.GetPoolCollection<AudioSource>("AudioSource");
    }

    private void SetupAudio(AudioSource source, PoolCollection<AudioSource> pool)
    {
        source.volume = OutputVolume;
        source.mute = Mute;
        source.name = "AudioSource[" + Name + "]";
        source.gameObject.SetActive(true);
        // The component removes itself after firing, so a reused source gets a fresh one here; its
        // callback returns the source to this pool, which runs ResetAudio.
        source.gameObject.GetOrAddComponent<AudioActionOnStoppedPlaying>().CallbackOnStoppedPlaying = delegate
        {
            pool.Return(source);
        };

        // Must follow the line above: ApplyTo re-initialises that component so it sees an added
        // reverb filter.
        if (_effects != null)
        {
            _effects.ApplyTo(ref source);
        }

        _audioSources.Add(source);
    }

    private void ResetAudio(AudioSource source)
    {
        source.clip = null;
        source.mute = Mute;
        source.pitch = 1;
        source.volume = Volume;
        source.loop = false;
        source.name = "AudioSource[" + Name + "] Free";
        
        if (_effects != null)
        {
            _effects.RemoveFrom(ref source);
        }
        
        if (_audioSources.Contains(source)) _audioSources.Remove(source);
    }

    private AudioSource CreateAudio(AudioSource pPrefab)
    {
        var source = CreateAudioSourceGameObject();

        if (_dontDestroyOnload)
            GameObject.DontDestroyOnLoad(source);

        return source;
    }

    private AudioSource CreateAudioSourceGameObject()
    {
        if (_poolParent == null)
        {
            _poolParent = new GameObject("AudioSourcePool");
            GameObject.DontDestroyOnLoad(_poolParent);
        }

        var go = new GameObject("AudioSource");
        // Created inactive; SetupAudio activates it when it is handed out.
        go.SetActive(false);
        go.transform.parent = _poolParent.transform;

        return go.AddComponent<AudioSource>();
    }

    private AudioSource GetOrCreateAudioSource()
    {
        if (_pool == null)
            SetupPools();

        if (_effects == null)
        {
            SetupAudioEffects();
        }

        // The pool logs an error and returns null when it cannot create a source, which turns into
        // the exception below.
        var audioSource = _pool.GetOrCreate<AudioSource>("AudioSource");        

        if (audioSource != null)
            return audioSource;

        throw new Exception("Unable to create or get an AudioSource.");
    }

    public AudioSource Play(AudioClip pClip, float pDelay = 0, bool pLoop = false)
    {
        var audioSource = GetOrCreateAudioSource();
        
        audioSource.clip = pClip;
        audioSource.loop = pLoop;

        // A delay of zero or less plays immediately.
        if (pDelay > 0)
            audioSource.PlayDelayed(pDelay);
        else
            audioSource.Play();

        return audioSource;
    }

    public AudioSource PlayOneShot(AudioClip pAudioClip)
    {
        var audioSource = GetOrCreateAudioSource();

        // The clip is not assigned to the source, so source.clip stays null from creation or
        // reset.
        audioSource.PlayOneShot(pAudioClip);

        return audioSource;
    }

    public void FadeOutAndReset(float duration)
    {
        if (_audioSources != null)
        {
            if (_audioSources.Count <= 0)
                return;

            if (_audioSources != null)
            {
                foreach (var source in _audioSources)
                {
                    if (source != null)
                    {
                        // The reset runs in the fade callback on a later frame, so its removal
                        // from _audioSources does not change the list during this loop.
                        source.gameObject.GetOrAddComponent<AudioFade>().FadeTo(0, duration, (AudioSource pSource) => { ResetAudio(pSource); });
                    }
                }
            }
        }
    }

    public void ResetSource(AudioSource source)
    {
        ResetAudio(source);
    }

    public void UpdateOutputVolume()
    {
        if (_audioSources != null)
        {
            foreach (var source in _audioSources)
            {
                if (source != null)
                {
                    // Only playing sources are updated; stopped sources waiting for their return
                    // keep their values until reuse applies the current ones.
                    if (source.isPlaying)
                    {
                        source.volume = OutputVolume;
                        source.mute = Mute;
                    }
                }
            }
        }
    }



}
