/*
 * Loads saved PlayerPrefs, starts the lobby, runs typed commands until end of input or quit, then
 * saves the prefs.
 */
using System;
using System.IO;

public static class Program
{
	public static void Main()
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Slots", "PlayerPrefs");
		Host.LoadPrefs(prefs);
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null && Host.Execute(line, Console.Out)) { }
		Host.SavePrefs(prefs);
	}
}
