/*
 * Returns the GameObject's existing component of type T or adds one, whether called on the
 * GameObject itself or on any of its components.
 */
using UnityEngine;

public static class GameObjectExtensions 
{
	public static T GetOrAddComponent<T>(this GameObject pSelf) where T : Component
	{
		var comp = pSelf.GetComponent<T>();

		if (comp == null)
			comp = pSelf.AddComponent<T>();

		return comp;
	}

	public static T GetOrAddComponent<T>(this Component pSelf) where T : Component
	{
		var comp = pSelf.gameObject.GetComponent<T>();

		if (comp == null)
			comp = pSelf.gameObject.AddComponent<T>();

		return comp;
	}
}
