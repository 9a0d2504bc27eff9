using System.Collections.Generic;
using UnityEngine;
using Hello.Validation;

/// <summary>
/// A behaviour that finds the elements it needs when validated, which happens on Awake (and
/// whenever Validate is called again, e.g. by the view manager before the first Awake).
/// </summary>
public abstract class ValidatableMonoBehaviour : MonoBehaviour, IValidatable
{
	protected virtual void Awake()
	{
		Validate(null);
	}

	public void Validate(ValidationResultHandler pResultHandler)
	{
		OnValidateComponent(pResultHandler);
	}

	protected virtual void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
	}

	/// <summary>
	/// Finds a component by object path relative to this object, e.g. "Container" (a child) or
	/// "*/Board/Text", where "*" stands for any depth, this object's own level included. The
	/// nearest match that has a T wins; inactive objects count. Returns null when nothing matches.
	/// </summary>
	protected T GetElement<T>(string pPath) where T : Component
	{
		foreach (Transform candidate in FindPath(transform, pPath.Split('/'), 0))
		{
			T element = candidate.GetComponent<T>();
			if (element != null)
			{
				return element;
			}
		}
		return null;
	}

	private static IEnumerable<Transform> FindPath(Transform pFrom, string[] pParts, int pIndex)
	{
		if (pIndex == pParts.Length)
		{
			yield return pFrom;
			yield break;
		}
		if (pParts[pIndex] == "*")
		{
			// Breadth first, so the nearest match comes first.
			Queue<Transform> queue = new Queue<Transform>();
			queue.Enqueue(pFrom);
			while (queue.Count > 0)
			{
				Transform t = queue.Dequeue();
				foreach (Transform found in FindPath(t, pParts, pIndex + 1))
				{
					yield return found;
				}
				for (int i = 0; i < t.childCount; i++)
				{
					queue.Enqueue(t.GetChild(i));
				}
			}
			yield break;
		}
		for (int i = 0; i < pFrom.childCount; i++)
		{
			Transform child = pFrom.GetChild(i);
			if (child.name == pParts[pIndex])
			{
				foreach (Transform found in FindPath(child, pParts, pIndex + 1))
				{
					yield return found;
				}
			}
		}
	}
}
