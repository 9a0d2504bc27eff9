/*
 * Routes volume and mute through a tree of buses. Each bus tracks the channels and buses that
 * output into it and pushes its changes down to them. Setting OutputBus unregisters the bus from
 * its old parent and registers it with the new one, which refreshes that parent's children. Both
 * lists are not serialized, so after loading, Init must resolve outputBusName through the mixer to
 * rebuild the links.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioBus : AudioBase
{
	[SerializeField] public BusType busType;
	public GameObject AudioEffectSettings;

	/// <summary>
	/// Null after deserialization; AddChannel and AddBus create the lists on first use.
	/// </summary>
	[NonSerialized] private List<AudioChannel> channels;
	[NonSerialized] private List<AudioBus> ingoingBuses;

	public enum BusType
	{
		Master,
		Regular
	}

	public AudioBus() {}

	public AudioBus(string name, AudioBus output, BusType type = BusType.Regular)
	{
		Name = name;
		Volume = 1;
		Mute = false;
		busType = type;
		channels = new List<AudioChannel>();
		ingoingBuses = new List<AudioBus>();
		OutputBus = output;
	}

	public float Volume
	{
		get { return _volume; }
		set
		{
			if (_volume != value)
			{
				_volume = value;

				// Channels and ingoing buses are each refreshed when their list exists.
				if (channels != null)
				{
					foreach (var audioChannel in channels)
					{
						audioChannel.UpdateOutputVolume();
					}
				}

				if (ingoingBuses != null)
				{
					foreach (var audioBus in ingoingBuses)
					{
						audioBus.UpdateOutputVolume();
					}
				}
			}
		}
	}

	public bool Mute
	{
		get { return _mute; }
		set
		{
			// Every child takes the new mute before this bus stores it, so unmuting a bus also
			// unmutes its channels and ingoing buses.
			if (channels != null) { foreach (var audioChannel in channels) { audioChannel.Mute = value; } }
			if(ingoingBuses != null) { foreach (var audioBus in ingoingBuses) { audioBus.Mute = value; } }
			_mute = value;
		}
	}

	public AudioBus OutputBus
	{
		get { return _outputBus; }
		set
		{
			if (_outputBus != null)
			{
				_outputBus.RemoveBus(this);
			}
            
			// A master bus only leaves its old parent and keeps no output.
			if (busType != BusType.Master)
			{
				value.AddBus(this);
				_outputBus = value;
				outputBusName = value.Name;
			}
		}
	}

	public void Init(AudioMixer mixer)
	{
		if (busType == BusType.Master) //Master
			OutputBus = null;
		else
			OutputBus = mixer.GetBus(outputBusName);
	}

	public void AddChannel(AudioChannel audioChannel)
	{
		if (channels == null)
			channels = new List<AudioChannel>();
        
		if (channels != null)
			channels.Add(audioChannel);

		UpdateOutputVolume();
	}

	public void RemoveChannel(AudioChannel audioChannel)
	{
		if (channels != null && channels.Contains(audioChannel)) 
			channels.Remove(audioChannel);
	}

	public void AddBus(AudioBus bus)
	{
		if (ingoingBuses == null)
			ingoingBuses = new List<AudioBus>();
        
		if (ingoingBuses != null)
			ingoingBuses.Add(bus);

		UpdateOutputVolume();
	}

	public void RemoveBus(AudioBus bus)
	{
		if (ingoingBuses != null)
			if (ingoingBuses.Contains(bus)) ingoingBuses.Remove(bus);

		UpdateOutputVolume();
	}

	public void UpdateOutputVolume()
	{
		//every channel
		if (channels != null)
		{
			foreach (var channel in channels)
			{
				// Channels always copy the bus mute state.
				channel.Mute = Mute;
				channel.UpdateOutputVolume();
				
			}
		}

		//every ingoing bus
		if (ingoingBuses != null)
		{
			foreach (var audioBus in ingoingBuses)
			{
				// Ingoing buses are only forced to mute; an unmuted parent leaves their own mute
				// as it is.
				if(Mute){audioBus.Mute = Mute;}
				audioBus.UpdateOutputVolume();
			} 
		}
	}
}
