  using System;
using UnityEngine;

namespace SelleNo.Core {
	[Serializable]
	public class CalmefenActionContainer
	{
        private bool isInside;

        public CalmefenAction action;
        public float heightPos;
		public float begin, end;

		public float duration{
			get{
				return end - begin;
			}
		}

		public void Initialize(){
			action.InitializeCurve();
			action.OnInitialize();
		}

		public void Reset(){
			isInside = false;
		}

        /// <summary>
        /// The variable named reverse is true when time moves forward. Enter fires when the span
        /// crosses begin going forward, or crosses end going backward.
        /// </summary>
        public void Update(float fromTime, float toTime)
        {
            bool reverse = toTime >= fromTime;
            bool actionBegin = false;
            bool actionEnd = false;
            bool executeUpdate = false;
            if (!isInside)
            {
                bool actionResult = reverse && fromTime <= begin && toTime >= begin ||
                              !reverse && fromTime >= end && toTime <= end;
                actionBegin = actionResult;
                if (actionResult)
                {
                    isInside = true;
                }
            }
            // Checked in the same call as entering, so a span that jumps over the whole action
            // fires both enter and leave.
            if (isInside)
            {
                bool actionResult = reverse && fromTime <= end && toTime >= end ||
                              !reverse && fromTime >= begin && toTime <= begin;
                actionEnd = actionResult;
                if (actionResult)
                {
                    isInside = false;
                }
            }
            // Also runs when toTime lies inside the range, so the action is updated while the
            // playhead stays within it.
            executeUpdate = actionBegin || actionEnd || (toTime >= begin && toTime <= end);
            if (actionBegin)
            {
                action.OnActionEnter();
            }
            if (executeUpdate)
            {
                // A zero-length action always gets local time 0; otherwise time maps into 0..1 of
                // its own range, then passes through the action's curve.
                float actionFromTime = duration == 0 ? 0 : Mathf.Clamp01((fromTime - begin) / duration);
                float actionToTime = duration == 0 ? 0 : Mathf.Clamp01((toTime - begin) / duration);
                actionFromTime = action.curve.Evaluate(actionFromTime);
                actionToTime = action.curve.Evaluate(actionToTime);

                action.OnAction(actionFromTime, actionToTime);
            }
            if (actionEnd)
            {
                action.OnActionLeave();
            }
        }
    }
}
