// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tk2dDynamicFonts {
    public static class TextMeshExtensions {
        public static void SetAlpha(this tk2dTextMesh textMesh, float alpha) { }
    }
}
