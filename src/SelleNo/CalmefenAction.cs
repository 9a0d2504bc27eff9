using UnityEngine;

namespace SelleNo {
	/// <summary>
	/// One action on a sequence's timeline; its container maps the sequence time into the action's
	/// own 0..1 time through curve.
	/// </summary>
	public abstract class CalmefenAction : MonoBehaviour
	{
		public AnimationCurve curve;

		public abstract float GetContentDuration();

		/// <summary>
		/// An action given no curve (or one without keys) runs linearly.
		/// </summary>
		public virtual void InitializeCurve(){
			if (curve == null || curve.keys == null || curve.keys.Length == 0) {
				curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			}
		}

		public virtual void OnInitialize(){
		}

		public virtual void OnActionEnter(){
		}

		public virtual void OnAction(float fromTime, float toTime){
		}

		public virtual void OnActionLeave(){
		}
	}
}
