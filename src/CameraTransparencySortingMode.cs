/*
 * Sets how the attached camera sorts transparent objects: on Awake from Mode, and again whenever
 * SetMode is called.
 */
using UnityEngine;

public class CameraTransparencySortingMode : MonoBehaviour {

	public TransparencySortMode Mode;

	void Awake ()
	{
		Camera camera = gameObject.GetComponent<Camera>();
		camera.transparencySortMode = Mode;
	}

    public void SetMode(TransparencySortMode mode)
    {
        // The new mode is stored as well as applied, so Mode always reflects the camera's current
        // setting.
        Mode = mode;
        Camera camera = gameObject.GetComponent<Camera>();
        camera.transparencySortMode = Mode;
    }
}
