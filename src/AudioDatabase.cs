/*
 * Holds the AudioSetting list as a scriptable object loaded once from Resources under
 * "AudioDatabase", with lookup by setting name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioDatabase : ValidatableScriptableObject
{
    public override void OnValidateObject(Hello.Validation.ValidationResultHandler pResultHandler)
    {
    }
    private static AudioDatabase _instance;

    public AudioSetting[] audioSettings;

    private Dictionary<string, AudioSetting> audioDictionary;

    public static AudioDatabase Instance
    {
        get
        {
            if (_instance == null)
            {
                // Loaded lazily on first access and cached in the static field.
                _instance = Resources.Load("AudioDatabase", typeof(AudioDatabase)) as AudioDatabase;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Must be called before GetAudioSetting can find anything. Each call builds a fresh dictionary
    /// from audioSettings.
    /// </summary>
    public void InGameInit()
    {
        audioDictionary = new Dictionary<string, AudioSetting>();
        AddArrayToDictionary(audioSettings);
    }

    public AudioSetting GetAudioSetting(string name)
    {
        // Returns null both for unknown names and when InGameInit has not run yet.
        if (audioDictionary != null && audioDictionary.ContainsKey(name))
        {
            return audioDictionary[name];
        }
        return null;
    }

    private void AddArrayToDictionary(AudioSetting[] settings)
    {
        for (int i = 0; i < settings.Length; i++)
        {
            // Null entries in the array are skipped.
            if (settings[i] != null)
            {
                // Two settings with the same name abort initialisation with an exception, which
                // names the duplicate.
                if (audioDictionary.ContainsKey(settings[i].name))
                {
                    throw new System.Exception(string.Format("Multiple name usage in AudioDatabase: \"{0}\"", settings[i].name));
                }
                audioDictionary.Add(settings[i].name, settings[i]);
            }
        }
    }
}
