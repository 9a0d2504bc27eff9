/*
 * Lists nine channel identifiers as an enum; the class holds no other members.
 */
using UnityEngine;

public class AudioChannelDefinitions
{
	public enum AudioChannels
	{
		Music,
		MenuMusic,
		FX,
		VO,
		Narrator,
		GUI,
		FXSwing,
		Ambience,
		FocusFx

	}
}
