using System;
using System.Collections.Generic;

namespace Hello {
	/// <summary>
	/// List-style helpers for plain arrays, and picking a random element of any list.
	/// </summary>
	public static class ArrayExtensions
	{
		/// <summary>
		/// Returns a new array one longer, with pItem last; a null array counts as empty.
		/// </summary>
		public static T[] Append<T>(this T[] pArray, T pItem)
		{
			int length = pArray == null ? 0 : pArray.Length;
			T[] result = new T[length + 1];
			if (length > 0)
				Array.Copy(pArray, result, length);
			result[length] = pItem;
			return result;
		}

		/// <summary>
		/// The first element that matches, or default (null) when none does.
		/// </summary>
		public static T Find<T>(this T[] pArray, Predicate<T> pMatch)
		{
			return Array.Find(pArray, pMatch);
		}

		/// <summary>
		/// Every matching element, in array order.
		/// </summary>
		public static T[] FindAll<T>(this T[] pArray, Predicate<T> pMatch)
		{
			return Array.FindAll(pArray, pMatch);
		}

		public static void ForEach<T>(this T[] pArray, Action<T> pAction)
		{
			Array.ForEach(pArray, pAction);
		}

		/// <summary>
		/// A random element drawn with the engine's Random; an empty list gives default (null).
		/// </summary>
		public static T Random<T>(this IList<T> pList)
		{
			if (pList.Count == 0)
				return default(T);
			return pList[UnityEngine.Random.Range(0, pList.Count)];
		}
	}
}
