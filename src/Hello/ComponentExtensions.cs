using UnityEngine;

namespace Hello {
	public static class ComponentExtensions
	{
		/// <summary>
		/// The first T on this object or on the nearest parent that has one, or null.
		/// </summary>
		public static T FindComponentInParent<T>(this Component pSelf) where T : Component
		{
			for (Transform current = pSelf.transform; current != null; current = current.parent)
			{
				T component = current.GetComponent<T>();
				if (component != null)
					return component;
			}
			return null;
		}
	}
}
