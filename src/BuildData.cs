using UnityEngine;

/// <summary>
/// Facts about the build, kept as the asset "BuildData" in Resources (written when the game is
/// built); read through Instance.
/// </summary>
public class BuildData : ScriptableObject
{
	public string bundleVersion;

	static BuildData _instance;

	public static BuildData Instance
	{
		get
		{
			if (_instance == null)
				_instance = Resources.Load("BuildData", typeof(BuildData)) as BuildData;
			return _instance;
		}
	}
}
