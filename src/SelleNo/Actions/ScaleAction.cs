/*
 * Animates a transform's local scale by linear interpolation between two vectors and reports a
 * content duration of 1.
 */
using UnityEngine;

namespace SelleNo.Actions {
	public class ScaleAction : SimpleCurvedAction<Vector3> {

		public Transform targetTransform;
		
		protected override Vector3 CurrentValue () {
			return targetTransform.localScale;
		}

		protected override void ApplyValues (Vector3 from, Vector3 to, float time) {
			targetTransform.localScale = Vector3.Lerp(from, to, time);
		}

		public override float GetContentDuration () {
			return 1;
		}
	}
}
