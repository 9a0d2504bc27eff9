  /*
   * Places one action on a sequence timeline between begin and end. Update receives the time span
   * covered each frame, in either direction. It tracks entry and exit in isInside, which Reset
   * clears. It remaps the span into the action's own 0 to 1 range through the action's curve,
   * whose setup happens in Initialize. Enter, per-frame action and leave callbacks run in that
   * order.
   */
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
        /// Enter fires when the span crosses begin going forward, or crosses end going backward.
        /// </summary>
        public void Update(float fromTime, float toTime)
        {
            bool forward = toTime >= fromTime;
            bool actionBegin = false;
            bool actionEnd = false;
            if (!isInside)
            {
                actionBegin = forward && fromTime <= begin && toTime >= begin ||
                              !forward && fromTime >= end && toTime <= end;
                if (actionBegin)
                {
                    isInside = true;
                }
            }
            // Not an else: a span that crosses the whole range, such as 0 to 10 over begin 2 and
            // end 5, enters and leaves in one call.
            if (isInside)
            {
                actionEnd = forward && fromTime <= end && toTime >= end ||
                              !forward && fromTime >= begin && toTime <= begin;
                if (actionEnd)
                {
                    isInside = false;
                }
            }
            // The action also runs on the frame it enters or leaves, even when toTime has already
            // passed the range.
            bool executeUpdate = actionBegin || actionEnd || (toTime >= begin && toTime <= end);
            if (actionBegin)
            {
                action.OnActionEnter();
            }
            if (executeUpdate)
            {
                // Example: begin 2, end 6 and fromTime 3 give 0.25; a zero-length range always
                // maps to 0.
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
