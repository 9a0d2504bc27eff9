// Stand-in for Amplify Color, the colour-grading plug-in.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmplifyColorBase : UnityEngine.MonoBehaviour {
    public float BlendAmount;
}
