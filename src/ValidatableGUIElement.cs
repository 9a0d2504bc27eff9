using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelleNo;

public abstract class ValidatableGUIElement : ValidatableMonoBehaviour {
    protected virtual void Awake() { }
    protected Dictionary<string, T> GetElements<T>(string path, string[] names) where T : Component { throw new System.NotImplementedException(); }
    protected CalmefenSequencePlayer ValidateCalmefenSequencePlayer(string name, bool optional = false) { throw new System.NotImplementedException(); }
}
