/*
 * Appends AI debug messages as lines to one timestamped text file, creating the file on the first
 * write.
 */
using UnityEngine;
using System.IO;

public static class TkdAiLogger
{
	private static string _path = null;
	public static void DebugAI(string message, string path)
	{
		// The file name is fixed on the first call. The path passed to later calls is ignored.
		if (_path == null)
			_path = path + string.Format("BT-{0:yyyy-MM-dd_hh-mm-ss-tt}.txt", System.DateTime.Now);

		if (!File.Exists(_path))
		{
			using (StreamWriter sw = File.CreateText(_path))
			{
				sw.WriteLine(message);
			}
		}
		else
		{
			using (StreamWriter sw = File.AppendText(_path))
			{
				sw.WriteLine(message);
			}
		}
	}
}
