/*
 * When enabled, binds this object's skinned mesh to smrOriginal's skeleton and builds a TkdShadow
 * for it. The shadow object is destroyed again on disable.
 */
using UnityEngine;

public class MeshSelector : MonoBehaviour
{
	[SerializeField]
	SkinnedMeshRenderer smrOriginal;

	GameObject shadow;

	void OnEnable()
	{
		var smr = GetComponent<SkinnedMeshRenderer>();

		smr.bones = smrOriginal.bones;
		smr.rootBone = smrOriginal.rootBone;

		shadow = GetComponent<TkdShadow>().Setup(smr.bones, smr.rootBone, smr.sharedMesh);
	}

	void OnDisable()
	{
		// Setup returns null on low-end devices, so there may be no shadow to destroy.
		if(shadow)
		{
			Destroy(shadow);
		}
	}
}
