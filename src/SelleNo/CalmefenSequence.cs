using System.Collections.Generic;
using UnityEngine;
using SelleNo.Core;

namespace SelleNo {
	/// <summary>
	/// A timeline of actions, each placed from begin to end seconds. OnAction and Sample take
	/// positions as fractions (0..1) of length, which is the given length or the last action's end,
	/// whichever is later.
	/// </summary>
	public class CalmefenSequence : MonoBehaviour
	{
		public AnimationCurve curve;
		public List<CalmefenActionContainer> actions = new List<CalmefenActionContainer>();

		[SerializeField]
		private float _length;
		private bool initialized;

		public float length {
			get { return _length; }
		}

		/// <summary>
		/// Runs once; later calls do nothing.
		/// </summary>
		public void OnInitialize(){
			if (initialized) {
				return;
			}
			initialized = true;
			if (curve == null || curve.keys == null || curve.keys.Length == 0) {
				curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			}
			foreach (CalmefenActionContainer container in actions) {
				container.Initialize();
				_length = Mathf.Max(_length, container.end);
			}
		}

		/// <summary>
		/// Moves the playhead from one position to the other: the actions it enters, passes or
		/// leaves are updated, in timeline order going forward and in reverse order going back.
		/// </summary>
		public void OnAction(float fromTime, float toTime){
			OnInitialize();
			bool forward = toTime >= fromTime;
			for (int i = 0; i < actions.Count; i++) {
				actions[forward ? i : actions.Count - 1 - i].Update(fromTime * _length, toTime * _length);
			}
		}

		/// <summary>
		/// A jump rather than playback: every action forgets whether the playhead was inside it, so
		/// each action the span crosses is entered, set and left again.
		/// </summary>
		public void Sample(float fromTime, float toTime){
			OnInitialize();
			foreach (CalmefenActionContainer container in actions) {
				container.Reset();
			}
			OnAction(fromTime, toTime);
		}
	}
}
