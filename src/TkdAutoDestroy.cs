/*
 * Destroys its GameObject once duration seconds have passed since Awake, checked every frame.
 */
using UnityEngine;
using tkd_data;

public class TkdAutoDestroy : MonoBehaviour
{
	[SerializeField]
	float duration = 2f;

	float time;

	void Awake()
	{
		time = Time.time + duration;
	}

	void Update()
	{
		if (Time.time >= time)
		{
			Destroy(this.gameObject);
		}
	}
}
