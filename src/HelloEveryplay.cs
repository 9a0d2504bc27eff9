/// <summary>
/// The game's one way to the Everyplay recorder: says whether this device can record and passes
/// start and stop on to it.
/// </summary>
public class HelloEveryplay
{
	static HelloEveryplay _instance;

	public static HelloEveryplay Instance
	{
		get
		{
			if (_instance == null)
				_instance = new HelloEveryplay();
			return _instance;
		}
	}

	public bool isRecordingSupported
	{
		get { return Everyplay.IsRecordingSupported(); }
	}

	/// <summary>
	/// Does nothing on a device that cannot record.
	/// </summary>
	public void StartRecording()
	{
		if (isRecordingSupported)
			Everyplay.StartRecording();
	}

	public void StopRecording()
	{
		if (isRecordingSupported)
			Everyplay.StopRecording();
	}
}
