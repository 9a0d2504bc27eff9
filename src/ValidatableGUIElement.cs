using System.Collections.Generic;
using UnityEngine;
using SelleNo;

/// <summary>
/// A GUI element: finds its elements and its named sequence players when validated.
/// </summary>
public abstract class ValidatableGUIElement : ValidatableMonoBehaviour
{
	/// <summary>
	/// One element per name, at pPath + name (e.g. "*/TournamentMatch" and "1" give
	/// "*/TournamentMatch1"), keyed by name; names that find nothing are left out.
	/// </summary>
	protected Dictionary<string, T> GetElements<T>(string pPath, string[] pNames) where T : Component
	{
		Dictionary<string, T> elements = new Dictionary<string, T>();
		foreach (string name in pNames)
		{
			T element = GetElement<T>(pPath + name);
			if (element != null)
			{
				elements[name] = element;
			}
		}
		return elements;
	}

	/// <summary>
	/// The sequence player on the object with that name at any depth below this element; a
	/// missing one that is not optional is logged as an error.
	/// </summary>
	protected CalmefenSequencePlayer ValidateCalmefenSequencePlayer(string pName, bool pOptional = false)
	{
		CalmefenSequencePlayer player = GetElement<CalmefenSequencePlayer>("*/" + pName);
		if (player == null && !pOptional)
		{
			Debug.LogError(GetType().Name + " " + this.name + " has no sequence player named " + pName);
		}
		return player;
	}
}
