using UnityEngine;

namespace SelleNo.Actions {
	public class RotationAction : SimpleCurvedAction<Vector3> {

		public Transform targetTransform;
		public bool local = true;

		protected override Vector3 CurrentValue () {
			// Reads the rotation in the space it is written in.
			return (local ? targetTransform.localRotation : targetTransform.rotation).eulerAngles;
		}

		protected override void ApplyValues (Vector3 from, Vector3 to, float time) {
			if (local) {
				// Interpolates the rotations the Euler angles give.
				targetTransform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), time);
			} else {
				targetTransform.rotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), time);
			}
		}

		public override float GetContentDuration () {
			return 1;
		}
	}
}
