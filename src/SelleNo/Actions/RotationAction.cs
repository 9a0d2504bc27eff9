using UnityEngine;

namespace SelleNo.Actions {
	public class RotationAction : SimpleCurvedAction<Vector3> {

		public Transform targetTransform;
		public bool local = true;

		protected override Vector3 CurrentValue () {
			// Reads the world rotation even when local is set, so the read and write can use
			// different spaces.
			return targetTransform.rotation.eulerAngles;
		}

		protected override void ApplyValues (Vector3 from, Vector3 to, float time) {
			if (local) {
				// Interpolates Euler angle vectors, not rotations, and the result is then turned
				// back into a quaternion.
				targetTransform.localRotation = Quaternion.Euler(Vector3.Slerp(from, to, time));
			} else {
				targetTransform.rotation = Quaternion.Euler(Vector3.Slerp(from, to, time));
			}
		}

		public override float GetContentDuration () {
			return 1;
		}
	}
}
