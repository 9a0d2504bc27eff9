/*
 * Builds and drives a shadow copy of a skinned mesh. Setup returns null on low-end devices.
 * Otherwise it creates a shadow object on the Shadows layer and, if a ShadowLight-tagged object
 * exists, gives it a skinned renderer that shares the caller's mesh and bones and has two copies
 * of shadowMaterial. Once a camera is found, Update pushes colour and light direction into those
 * materials each frame. OnDestroy frees the material copies and the shadow object.
 */
using UnityEngine;

public class TkdShadow : MonoBehaviour
{
	Color _color;

	SkinnedMeshRenderer shadowSMR;

	public Renderer objToProjectRenderer = null;
	GameObject _objShadow = null;
	public Material shadowMaterial;
	Material _shadowMaterial;
	public Transform shadowLight;
	public Camera cam = null;

	Matrix4x4 mat = new Matrix4x4();
	
	private Vector3 L, n, E;
	private float c, d;

	public GameObject Setup(Transform[] bones, Transform root, Mesh m)
	{
		if(TkdPerformanceSettings.GetIsLowEndDevice())
		{
			return null;
		}

		GameObject shadowLightObj = GameObject.FindGameObjectWithTag("ShadowLight");
		// The object is created whether or not a light is found; without a light it gets no
		// renderer.
		_objShadow = new GameObject(objToProjectRenderer.gameObject.name + " shadow");
		_objShadow.layer = LayerMask.NameToLayer("Shadows");

		if (shadowLightObj)
		{
			shadowLight = shadowLightObj.transform;

			SkinnedMeshRenderer smr = (SkinnedMeshRenderer)(objToProjectRenderer);
			shadowSMR = _objShadow.AddComponent<SkinnedMeshRenderer>();
			shadowSMR.sharedMesh = m;
			shadowSMR.bones = bones;
			shadowSMR.rootBone = root;
			// Instantiated copies let each shadow's colour change without touching the shared
			// material asset.
			shadowSMR.materials = new Material[] { Instantiate(shadowMaterial) as Material, Instantiate(shadowMaterial) as Material };
			shadowSMR.castShadows = false;
			shadowSMR.receiveShadows = false;
			_shadowMaterial = shadowSMR.sharedMaterial;
		}

		return _objShadow;
	}

	void OnDestroy()
	{
		if (shadowSMR)
			foreach (Material m in shadowSMR.materials)
				Destroy(m);
		if (_objShadow)
			Destroy(_objShadow);
	}

	void Update()
	{
		if (!shadowLight)
			return;

		if (!cam)
		{
			TkdCamera camera = TkdCamera.Instance();
			// With no camera assigned, this falls back to the TkdCamera instance's camera. Until
			// one exists, the materials are not updated.
			if (camera)
				cam = camera.camera;
		}

		if (cam && _objShadow)
		{
			TkdShadowConfig shadowConfig = shadowLight.GetComponent<TkdShadowConfig>();
			if (shadowConfig)
				_color = shadowConfig.Color;
			else
				_color = new Color(0, 0, 0, 0.5f);

			foreach (Material mat in shadowSMR.materials)
			{
				mat.SetColor("_Color", _color);
				// The light's up vector in world space is passed as the direction for the shadow
				// shader.
				mat.SetVector("_Light", shadowLight.rotation * Vector3.up);
			}
		}
	}
}
