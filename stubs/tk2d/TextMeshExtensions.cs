// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using UnityEngine;

namespace tk2dDynamicFonts
{
    public static class TextMeshExtensions
    {
        /// <summary>Keeps the text's colour and sets its alpha.</summary>
        public static void SetAlpha(this tk2dTextMesh textMesh, float alpha)
        {
            Color c = textMesh.color;
            textMesh.color = new Color(c.r, c.g, c.b, alpha);
        }
    }
}
