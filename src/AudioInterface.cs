/// <summary>
/// Static face of the AudioHandler that set itself up last, so any code can ask for sounds by name.
/// Until a handler is set up every call does nothing.
/// </summary>
public static class AudioInterface
{
	private static AudioHandler handler;

	public static void Setup(AudioHandler pHandler)
	{
		handler = pHandler;
	}

	public static void PlaySound(AudioSetting pSetting)
	{
		if (handler != null) handler.PlaySound(pSetting);
	}

	public static void PlaySound(string pAudioSettingName)
	{
		if (handler != null) handler.PlaySound(pAudioSettingName);
	}

	public static void PlaySound(string pChannelName, string pAudioSettingName)
	{
		if (handler != null) handler.PlaySound(pChannelName, pAudioSettingName);
	}

	public static void PlayDefinedSound(string pChannel, params object[] pArgs)
	{
		if (handler != null) handler.PlayDefinedSound(pChannel, pArgs);
	}

	public static void GenericAction(params object[] pArgs)
	{
		if (handler != null) handler.GenericAction(pArgs);
	}

	public static void FadeOutChannel(string pChannelName)
	{
		if (handler != null) handler.FadeOutChannel(pChannelName);
	}
}
