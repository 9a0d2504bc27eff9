/*
 * Draws editor gizmos for a tk2dCamera: a wire rectangle of the camera's screen extents, plus
 * guide lines placed relative to that rectangle. Global guides are shared between instances
 * through a static array and a static version counter. Setting ApplyGlobalGuides publishes this
 * instance's list and bumps the version. Every other instance copies the shared list on its next
 * draw once its own version lags behind.
 */
using UnityEngine;

[AddComponentMenu("Sample Studio/PixelPerfect/PixelPerfectGuide")]
public class PixelPerfectGuide : MonoBehaviour {
	

	private static int GlobalGuideVersion = 0;
	private int ThisGlobalGuideVersion = -1;

	[SerializeField]
	public Guide[] GlobalGuides;
	[SerializeField]
	public Guide[] LocalGuides;

	public bool ApplyGlobalGuides;
	public bool useNativeResolution;

	public Color color = Color.white;

	
	public bool ShowGlobalGuides = true;
	public bool ShowLocalGuides = true;

	[SerializeField]
	private static Guide[] _GlobalGuides = null;

	
	void OnDrawGizmos()
	{
		// Since && binds before ||, this copies the shared list when it exists and is newer than
		// this instance's copy, or whenever the local list is null.
		if (_GlobalGuides != null && ThisGlobalGuideVersion < GlobalGuideVersion ||
			GlobalGuides == null)
		{
			ThisGlobalGuideVersion = GlobalGuideVersion;
			GlobalGuides = _GlobalGuides;
		}

		if (ApplyGlobalGuides)
		{
			GlobalGuideVersion++;
			ThisGlobalGuideVersion = GlobalGuideVersion;
			_GlobalGuides = GlobalGuides;
			
			ApplyGlobalGuides = false;
		}

		tk2dCamera cam = GetComponent<tk2dCamera>();
		if (cam == null)
		{
			cam = tk2dCamera.Instance;
		}
		// A camera that inherits its configuration is measured from the inherited one.
		if (cam.InheritConfig != null)
		{
			cam = cam.InheritConfig;
		}
		Vector3 center = Vector3.zero;
		Vector3 size = Vector3.zero;
		
			center = transform.position + new Vector3(cam.ScreenExtents.center.x, cam.ScreenExtents.center.y, 0);
			size = new Vector3(cam.ScreenExtents.width, cam.ScreenExtents.height, 1);
		
		
		
		Gizmos.color = color;
		
		
		Gizmos.DrawWireCube(center, size);
		Gizmos.color = color;
		
		if (ShowGlobalGuides && GlobalGuides != null)
			foreach (Guide guide in GlobalGuides)
			{
				guide.RenderGUI(center, size);
			}
		Gizmos.color = Color.blue;
		
		if (ShowLocalGuides && LocalGuides != null)
			foreach (Guide guide in LocalGuides)
			{
				guide.RenderGUI(center, size);
			}
	}
}

[System.Serializable]
public class Guide
{
	public bool IsVertical;
	public bool IsHorizontal;
	
	public Vector3 Position;

	public void RenderGUI(Vector3 center, Vector3 size)
	{
		// Position is an offset from the rectangle's bottom-left corner, center minus half the
		// size.
		Vector3 guidePos =  Position + (center - size * 0.5f);
		if (IsVertical && guidePos.y > center.y - size.y && guidePos.y < center.y + size.y)
		{
			Vector3 pos = new Vector3( center.x - size.x * 0.5f, guidePos.y, guidePos.z);
			Gizmos.DrawLine(pos, pos + new Vector3(size.x, 0, 0));
			
		}
		if (IsHorizontal && guidePos.x > center.x - size.x && guidePos.x < center.x + size.x)
		{
			Vector3 pos = new Vector3(guidePos.x, center.y - size.y * 0.5f, guidePos.z);
			Gizmos.DrawLine(pos, pos + new Vector3(0, size.y, 0));
		}
	}
}
