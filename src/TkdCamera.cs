/*
 * Moves and turns the camera according to where the two fighters are, and shakes it on request. A
 * static instance set in Start lets SetPlayers and Shake reach it; before Start they do nothing.
 * Each Update, MoveCamera picks a target offset from the players' spacing and side, and TiltCamera
 * picks a small yaw toward their midpoint; both ease toward their targets. A coroutine started in
 * Start adds random jitter while a shake runs.
 */
using UnityEngine;
using System.Collections;

public class TkdCamera : MonoBehaviour
{
	private static TkdCamera instance;

	[SerializeField]
	public float zOffset;
	[SerializeField]
	public float xOffset;

	Vector3 posTarget = new Vector3();
	Vector3 posCurrent = new Vector3();
	Transform playerA;
	Transform playerB;

	float rotationTarget = 0f;
	float rotationCurrent = 0f;

	public static TkdCamera Instance()
	{
		return instance;
	}

	float elapsed = 0f;
	float duration = 0f;
	/// <summary>
	/// Runs for the object's life. Shake resets elapsed and duration, and the inner loop then
	/// jitters every frame until elapsed reaches duration.
	/// </summary>
	IEnumerator ShakeCamera()
	{
		Transform camTransform = this.transform;

		float magnitude = 0.05f;

		while (true)
		{
			while (elapsed < duration)
			{
				elapsed += Time.deltaTime;
				if (elapsed < duration)
				{
					float percentComplete = elapsed / duration;
					// The shake is at full strength for the first three quarters, then fades
					// linearly. At 0.875 of the duration, 4×0.875−3 gives 0.5, so the damper is
					// 0.5.
					float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
					float x = Random.value * 2.0f - 1.0f;
					float y = Random.value * 2.0f - 1.0f;

					x *= magnitude * damper;
					y *= magnitude * damper;

					// MoveCamera sets localPosition from posCurrent every Update, so each frame's
					// jitter is replaced rather than summed.
					camTransform.localPosition += new Vector3(x, y, 0f);
				}
				yield return null;
			}
			yield return null;
		}
	}

	void Start()
	{
		instance = this;
		StartCoroutine(ShakeCamera());
	}

	public static void Shake(float time)
	{
		if (instance != null)
		{
			instance.elapsed = 0f;
			instance.duration = time;
		}
	}

	void Update()
	{
		MoveCamera();
		TiltCamera();
	}

	void TiltCamera()
	{
		if (playerA && playerB)
		{
			Vector3 position = Vector3.Lerp(playerA.position, playerB.position, 0.5f);

			float xMiddle = position.x;
			float zMiddle = position.z;

			float xCamera = this.transform.position.x;
			float zCamera = this.transform.position.z;

			float x = xMiddle - xCamera;
			float z = zMiddle - zCamera;
			// Yaw from the camera toward the players' midpoint, in degrees, clamped to ±5.
			rotationTarget = Mathf.Clamp(Mathf.Atan2(x, z) * 180 / Mathf.PI, -5f, 5f);
		}
		else
			rotationTarget = 0f;

		// With t at 3×deltaTime, the angle eases toward the target instead of snapping to it.
		rotationCurrent = Mathf.SmoothStep(rotationCurrent, rotationTarget, Time.deltaTime * 3f);

		this.transform.localRotation = Quaternion.Euler(0f, rotationCurrent, 0f);
	}

	void MoveCamera()
	{
		if (playerA && playerB)
		{
			float aspect = UnityEngine.Camera.main.aspect;

			int zOffsetAspect = 0;
			if (aspect <= 1.4f)
			{
				// On screens with an aspect of 1.4 or less, −2 is added to the backed-up z offset.
				zOffsetAspect = -2;
			}

			if (Vector3.Distance(playerA.position, playerB.position) > 4f)
			{
				posTarget.z = zOffset + zOffsetAspect;		//	Backup camera
			}
			else
			{
				posTarget.z = 0f;
			}

			// The sum of the two x positions is twice the midpoint. A midpoint below −0.5 shifts
			// the camera to −xOffset, one above 0.5 shifts it to +xOffset, and anything else
			// centres it.
			if (playerA.position.x + playerB.position.x < -1)
			{
				posTarget.x = -xOffset;
			}
			else if (playerA.position.x + playerB.position.x > 1)
			{
				posTarget.x = xOffset;
			}
			else
			{
				posTarget.x = 0f;
			}
		}
		else
		{
			posTarget = new Vector3();
		}

		// posCurrent keeps the eased position between frames, moving 5×deltaTime of the way toward
		// posTarget each frame.
		this.transform.localPosition = posCurrent = Vector3.Slerp(posCurrent, posTarget, Time.deltaTime * 5f);
	}

	public static void SetPlayers(Transform a, Transform b)
	{
		if (instance != null)
		{
			instance.playerA = a;
			instance.playerB = b;
		}
	}
}
