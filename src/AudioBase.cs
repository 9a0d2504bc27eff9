using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioBase {
    protected bool _mute;
    protected string _name;
    protected AudioBus _outputBus;
    protected float _volume;
    public string Name { get; set; }
    public string outputBusName;
    public float OutputVolume { get; }
}
