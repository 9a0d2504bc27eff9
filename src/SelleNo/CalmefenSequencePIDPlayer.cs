/*
 * Drives a CalmefenSequence toward targetPosition with a PID controller instead of playing it at a
 * fixed rate. Each frame the error between target and position feeds the controller. The output,
 * scaled by force and elapsed time and divided by the sequence length, advances a time value. The
 * step from old to new time is mapped through the sequence curve and passed to the sequence.
 */
using UnityEngine;
using System;

using SelleNo.Actions;
using Hello;

namespace SelleNo {
	[RequireComponent(typeof(CalmefenSequence))]
	public class CalmefenSequencePIDPlayer : MonoBehaviour
	{
		/* Members
		 *******************************************************************/
		public CalmefenSequence sequence;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public float targetPosition, position;
		public float force = 1f;

		/// <summary>
		/// Time comes from a TickTime made with the component, so values are seconds since
		/// creation.
		/// </summary>
		private Func<float> Now = new TickTime().Now;
		private float lastUpdate;

		public VectorPID pid;


		/* Events
		 *******************************************************************/

		private void Awake(){
			sequence = GetComponent<CalmefenSequence>();
			sequence.OnInitialize();
			lastUpdate = Now();
			ResetPID();
		}

		private void OnEnable(){
			lastUpdate = Now();
		}

		private float fromTime;
		private float toTime;

		private void Update(){
			float now = Now();
			float delta = now - lastUpdate;

			float error = targetPosition - position;
			float output = pid.Update(error, delta);

			float diff = output * force;

			fromTime = toTime;
			// Example: delta 0.1, output 2, force 1 and length 4 advance toTime by 0.05.
			toTime += delta * diff / sequence.length; 

			position = toTime;
			float from = sequence.curve.Evaluate(fromTime);
			float to = sequence.curve.Evaluate(toTime);
		
			sequence.OnAction(Mathf.Clamp01(from), Mathf.Clamp01(to));

			lastUpdate = now;
		}




		/* Animation methods
		 *******************************************************************/
		public void ResetPID(){
			// Keeps the tuned gains but clears the accumulated integral and last error.
			pid = new VectorPID(pid.pFactor, pid.iFactor, pid.dFactor);
		}

		//resample a sequence
		public void Sample(float from, float to){
			ResetPID();
			targetPosition = to;
			sequence.Sample(from, to);
		}
	}
}
