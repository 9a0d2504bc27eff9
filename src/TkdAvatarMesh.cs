/*
 * A serializable pair of GameObjects, a body and a helmet.
 */
using UnityEngine;

[System.Serializable]
public class TkdAvatarMesh
{
	public GameObject body;
	public GameObject helmet;
}
