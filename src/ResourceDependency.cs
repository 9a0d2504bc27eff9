using UnityEngine;

/// <summary>
/// Names the Resources paths of the GameAttribute assets that the objects it sits on need; a
/// GenericLoader above it collects and loads them.
/// </summary>
public class ResourceDependency : MonoBehaviour
{
	public string[] paths;
}
