using System;
using UnityEngine;

/// <summary>
/// What channels and buses of the AudioMixer share: a name, a volume, a mute flag and the bus they
/// feed. The name, volume, mute and output bus name are kept in the mixer asset; the output bus
/// itself is linked again from outputBusName when the mixer is set up.
/// </summary>
[Serializable]
public class AudioBase
{
	[SerializeField] protected string _name;
	[SerializeField] protected float _volume;
	[SerializeField] protected bool _mute;
	[NonSerialized] protected AudioBus _outputBus;

	public string outputBusName;

	public string Name
	{
		get { return _name; }
		set { _name = value; }
	}

	/// <summary>
	/// The volume that reaches the speakers: this volume times the volumes of every bus on the way
	/// to the master.
	/// </summary>
	public float OutputVolume
	{
		get { return _outputBus == null ? _volume : _volume * _outputBus.OutputVolume; }
	}
}
