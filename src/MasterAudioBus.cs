/*
 * A bus named "Master" whose OutputVolume is just its own volume; these hidden members apply only
 * through the MasterAudioBus type.
 */
using System;
using UnityEngine;

[Serializable]
public class MasterAudioBus : AudioBus
{
	public MasterAudioBus()
	{
		_name = "Master";

	}

	public MasterAudioBus(float volume)
	{
		_name = "Master";
		Volume = volume;
		busType = BusType.Master;
	}

	public new string Name { get { return "Master"; } }
	public new float OutputVolume { get { return _volume; } }

}
