/*
 * A component whose handler for Unity's application pause message is empty.
 */
using UnityEngine;

public class TkdBackgroundStats : MonoBehaviour
{
	void OnApplicationPause(bool paused)
	{

	}
}
