using UnityEngine;
using RenvaTra.ChainReaction;

/// <summary>
/// Runs a chain reaction every frame on the object it sits on.
/// </summary>
public class ChainReactionRunner : MonoBehaviour
{
	private ChainReaction _chain = new ChainReaction();
	private bool _ownsGameObject;

	public ChainReaction chain { get { return _chain; } }

	/// <summary>
	/// Once its chain is empty, the runner removes itself.
	/// </summary>
	public bool RemoveWhenEmpty { get; set; }

	/// <summary>
	/// A runner on a new object of its own, which Dispose destroys.
	/// </summary>
	public static ChainReactionRunner Create()
	{
		ChainReactionRunner runner = new GameObject("ChainReactionRunner").AddComponent<ChainReactionRunner>();
		runner._ownsGameObject = true;
		return runner;
	}

	public void Dispose()
	{
		if (_ownsGameObject)
		{
			Destroy(gameObject);
		}
		else
		{
			Destroy(this);
		}
	}

	/// <summary>
	/// Queues a move of this object's local position to pPosition, over pDuration seconds from
	/// where it is when the move begins.
	/// </summary>
	public void ToLocalPosition(Vector3 pPosition, float pDuration)
	{
		_chain.Add(new MoveEvent(transform, pPosition, pDuration));
	}

	void Update()
	{
		_chain.Update();
		if (RemoveWhenEmpty && _chain.isEmpty)
		{
			Dispose();
		}
	}

	private class MoveEvent : IChainReactionEvent
	{
		private Transform _transform;
		private Vector3 _from;
		private Vector3 _to;
		private float _duration;
		private float _start;

		public MoveEvent(Transform pTransform, Vector3 pTo, float pDuration)
		{
			_transform = pTransform;
			_to = pTo;
			_duration = pDuration;
		}

		public ITimeProvider timeProvider { get; set; }

		public void Begin()
		{
			_from = _transform.localPosition;
			_start = timeProvider.Now();
			Update();
		}

		public void Update()
		{
			float t = _duration > 0f ? Mathf.Clamp01((timeProvider.Now() - _start) / _duration) : 1f;
			_transform.localPosition = Vector3.Lerp(_from, _to, t);
		}

		public void End()
		{
		}

		public bool CheckComplete()
		{
			return _duration <= 0f || timeProvider.Now() - _start >= _duration;
		}
	}
}
