using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelleNo.Actions {
    public abstract class SimpleCurvedAction<T> : SelleNo.CalmefenAction {
        protected abstract void ApplyValues(T from, T to, float time);
        protected abstract T CurrentValue();
    }
}
