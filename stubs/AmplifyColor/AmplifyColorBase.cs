// Stand-in for Amplify Color, the colour-grading plug-in.
public class AmplifyColorBase : UnityEngine.MonoBehaviour {
    public float BlendAmount;
}
