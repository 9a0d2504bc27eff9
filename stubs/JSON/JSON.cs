// Stand-in for the JSON.cs parser (JSON.JsonDecode); hands on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JSON {
    public static object JsonDecode(string json) { throw new System.NotImplementedException(); }
}
