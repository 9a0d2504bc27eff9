using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hello {
    public static class ComponentExtensions {
        public static T FindComponentInParent<T>(this Component component) where T : Component { throw new System.NotImplementedException(); }
    }
}
