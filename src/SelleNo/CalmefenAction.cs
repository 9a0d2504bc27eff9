using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelleNo {
    public abstract class CalmefenAction : UnityEngine.MonoBehaviour {
        public AnimationCurve curve;
        public abstract float GetContentDuration();
        public virtual void InitializeCurve() { }
        public virtual void OnAction(float fromTime, float toTime) { }
        public virtual void OnActionEnter() { }
        public virtual void OnActionLeave() { }
        public virtual void OnInitialize() { }
    }
}
