using UnityEngine;

public static class TransformExtensions
{
	/// <summary>
	/// Depth-first search of pRoot and everything under it for the first transform named pName;
	/// null when there is none.
	/// </summary>
	public static Transform FindRecursive(this Transform pRoot, string pName)
	{
		if (pRoot.name == pName)
			return pRoot;

		for (int i = 0; i < pRoot.childCount; i++)
		{
			Transform found = pRoot.GetChild(i).FindRecursive(pName);
			if (found != null)
				return found;
		}
		return null;
	}
}
