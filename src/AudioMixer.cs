/*
 * Holds the channels and buses as a ScriptableObject asset loaded from Resources under
 * "AudioMixer". Because the bus link lists are not serialized, Init must run after loading. It
 * reconnects each channel to its named bus, then lets each bus resolve its own output. New
 * channels and buses are routed to the master bus.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AudioMixer : ScriptableObject
{
	#region Constructor
	public AudioMixer()
	{
		channels = new List<AudioChannel>();
		audioBuses = new List<AudioBus>();
		master = new MasterAudioBus();
		// Listed among the buses so GetBus("Master") resolves to it.
		audioBuses.Add(master);
	}
	#endregion Constructor end

	#region singleton
	static AudioMixer _instance;
	public static AudioMixer Instance
	{
		get{
			// Loads on first access; if no asset is found it stays null and loading is retried on
			// the next access.
			if(_instance == null)
				_instance = Resources.Load("AudioMixer", typeof(AudioMixer)) as AudioMixer;
			return _instance;
		}
	}
	#endregion singleton end

	public List<AudioChannel> channels;
	public List<AudioBus> audioBuses;
	public MasterAudioBus master;
	
	#region Properties
	public AudioHandler handler { get; set; }
	#endregion Properties end
	
	#region Public Methods
	public void Init()
	{
		foreach (var audioChannel in channels)
		{
			audioChannel.OutputBus = GetBus(audioChannel.outputBusName);
		}

		foreach (var audioBus in audioBuses)
		{
			audioBus.Init(this);
		}
	}

	/// <summary>
	/// Add a new channel to the AudioMixer.
	/// </summary>
	/// <param name="name">name of the channel, for reference</param>
	public void AddChannel(string name)
	{
		if (channels != null&&master!=null)
		{
			// Channels made here keep their pooled sources across scene loads.
			channels.Add(new AudioChannel(this, name, master, true));
		}
	}

	/// <summary>
	/// Add a new bus to the AudioMixer.
	/// </summary>
	/// <param name="name">name of the bus, for reference</param>
	public void AddBus(string name)
	{
		if (audioBuses != null)
		{
			audioBuses.Add(new AudioBus(name, master, AudioBus.BusType.Regular));
		}
	}

	public AudioBus GetBus(string name)
	{
		if (audioBuses == null)
			throw new NullReferenceException("audiobuses reference is null");
		// An unknown name makes FindIndex return -1 and the indexer throw, unlike GetChannel,
		// which returns null.
		return audioBuses[audioBuses.FindIndex(x => x.Name == name)];
	}

	public AudioChannel GetChannel(string name)
	{
		if (channels == null)
			throw new NullReferenceException("channels reference is null");

		var index = channels.FindIndex(x => x.Name == name);

		if (index < 0)
			return null;

		return channels[index];
	}

	public MasterAudioBus GetMaster()
	{
		if (master == null)
			throw new NullReferenceException("master reference is null");
		
		return master;
	}

	public void RemoveChannel(string name)
	{
		if (audioBuses != null)
		{
			channels.RemoveAll(x=>x.Name == name);
		}
	}

	public void SetChannelVolume(string name, float volume)
	{
		// Same lookup as GetBus: an unknown name throws.
		var channel = channels[channels.FindIndex(x => x.Name == name)];
		channel.Volume = volume;
	}

	public void MuteChannel(string name, bool value)
	{
		var channel = channels[channels.FindIndex(x => x.Name == name)];
		channel.Mute = value;
	}
	#endregion Public Methods
}
