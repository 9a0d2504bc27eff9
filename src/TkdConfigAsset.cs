/*
 * A ScriptableObject asset holding one stamina configuration with default values.
 */
using UnityEngine;

public class TkdConfigAsset : ScriptableObject
{
	public tkd.StaminaConfig stamina = new tkd.StaminaConfig();
}
