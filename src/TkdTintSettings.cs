/*
 * Editable tint, rim colour and rim power that TkdAvatarNew pushes into its materials each frame.
 */
using UnityEngine;

public class TkdTintSettings : MonoBehaviour
{
    public Color TintColor = Color.white;
    public Color RimColor = Color.gray;
    public float RimPower = 3.0f;
}
