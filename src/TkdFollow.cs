/*
 * Copies follow's world position onto this object every frame. follow is hidden from the
 * inspector, so code must assign it.
 */
using UnityEngine;

public class TkdFollow : MonoBehaviour
{

	[HideInInspector]
	public Transform follow;

	void Update()
	{
		this.transform.position = follow.position;
	}
}
