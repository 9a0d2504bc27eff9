using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.ChainReaction;

public class ChainReactionRunner : UnityEngine.MonoBehaviour {
    public ChainReaction chain { get; }
    public static ChainReactionRunner Create() { throw new System.NotImplementedException(); }
    public void Dispose() { }
    public bool RemoveWhenEmpty { get; set; }
    public void ToLocalPosition(Vector3 position, float duration) { }
}
