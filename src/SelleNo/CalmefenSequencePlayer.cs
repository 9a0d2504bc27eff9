using System;
using UnityEngine;

namespace SelleNo {
	/// <summary>
	/// Plays the CalmefenSequence beside it frame by frame: speed 1 plays it forward in its length
	/// in seconds, -1 backward. The playhead stays where Stop leaves it.
	/// </summary>
	[RequireComponent(typeof(CalmefenSequence))]
	public class CalmefenSequencePlayer : MonoBehaviour
	{
		public float speed = 1f;
		public bool isPlaying { get; private set; }

		private CalmefenSequence _sequence;
		private float position;
		private Action onComplete;

		private CalmefenSequence sequence {
			get {
				if (_sequence == null) {
					_sequence = GetComponent<CalmefenSequence>();
					_sequence.OnInitialize();
				}
				return _sequence;
			}
		}

		public void Play(){
			Play(null);
		}

		/// <summary>
		/// Plays on from the playhead; a playhead already at the end it plays towards starts over
		/// from the other end. onComplete runs once the end is reached, unless Stop comes first.
		/// </summary>
		public void Play(Action onComplete){
			if (speed >= 0 ? position >= 1f : position <= 0f) {
				if (speed >= 0) {
					SampleStart();
				}
				else {
					SampleEnd();
				}
			}
			this.onComplete = onComplete;
			isPlaying = true;
		}

		public void PlayFromStart(){
			SampleStart();
			Play();
		}

		public void Stop(){
			isPlaying = false;
			onComplete = null;
		}

		/// <summary>
		/// Sets every action to its start, as a sweep back over the whole timeline.
		/// </summary>
		public void SampleStart(){
			sequence.Sample(Evaluate(1f), Evaluate(0f));
			position = 0f;
		}

		/// <summary>
		/// Sets every action to its end, as a sweep over the whole timeline.
		/// </summary>
		public void SampleEnd(){
			sequence.Sample(Evaluate(0f), Evaluate(1f));
			position = 1f;
		}

		private void Update(){
			if (!isPlaying) {
				return;
			}
			float length = sequence.length;
			float to = length > 0f ? position + Time.deltaTime * speed / length : (speed >= 0 ? 1f : 0f);
			// Within a ten-thousandth counts as the end: frame times do not add up exactly.
			bool done = speed >= 0 ? to >= 0.9999f : to <= 0.0001f;
			to = done ? (speed >= 0 ? 1f : 0f) : to;
			sequence.OnAction(Evaluate(position), Evaluate(to));
			position = to;
			if (done) {
				Action callback = onComplete;
				Stop();
				if (callback != null) {
					callback();
				}
			}
		}

		private float Evaluate(float time){
			return Mathf.Clamp01(sequence.curve.Evaluate(time));
		}
	}
}
