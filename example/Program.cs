/*
 * Reads KEY=VALUE lines from the settings file into PlayerPrefs, builds the scene on a 480 by 800
 * screen and runs one second of frames, so every script has woken and started before input
 * arrives. Run turns each input line into an event, a preference or simulated input and steps one
 * frame. An exception from a command is printed and the loop continues until input ends.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The start: it does the host's and the phone's part. It loads the settings as the phone's
// settings screen leaves them, builds the scene, then runs frames and reads one command a line.
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length == 0) {
			Console.WriteLine("usage: Example SETTINGS_FILE [--test]");
			return;
		}
		foreach (string line in File.ReadAllLines(args[0])) {
			int equals = line.IndexOf('=');
			// Lines without '=', starting with '=' or starting with '#' are skipped; "a = b"
			// stores key "a" with value "b".
			if (equals > 0 && !line.StartsWith("#"))
				PlayerPrefs.SetString(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
		}
		Screen.width = 480;
		Screen.height = 800;
		// --test counts only after the settings file, since index 0 is the file itself.
		Scene.Build(Array.IndexOf(args, "--test") > 0);
		Host.Run(1);
		string command;
		while ((command = Console.ReadLine()) != null) {
			try {
				Run(command.Trim());
			} catch (Exception e) {
				Console.WriteLine("error: " + e.GetBaseException().Message);
			}
		}
	}

	// One command, then one frame; wait runs frames for that many seconds.
	static void Run(string command)
	{
		// pref splits into at most 3 parts so its value keeps spaces: "pref name Big Red" gives
		// "Big Red"; other commands split into at most 4.
		string[] words = command.Split(new char[] { ' ' }, command.StartsWith("pref ") ? 3 : 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		if (command.StartsWith("{"))
			SingleBehaviour<EventManager>.instance.DispatchEvent(command);
		else if (words[0] == "pref" && words.Length == 3)
			PlayerPrefs.SetString(words[1], words[2]);
		else if (words[0] == "click" && words.Length == 3)
			Host.Press(Number(words[1]), Number(words[2]));
		else if (words[0] == "key" && words.Length == 2 && (words[1] == "left" || words[1] == "right"))
			Host.KeyDown(words[1] == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow);
		else if (words[0] == "drag" && words.Length == 2)
			Host.Touch(TouchPhase.Moved, new Vector2(Number(words[1]), 0));
		else if (words[0] == "tilt" && words.Length == 3)
			Host.Tilt(Number(words[1]), Number(words[2]));
		else if (words[0] == "call" && words.Length >= 3 && GameObject.Find(words[1]) == null) {
			Console.WriteLine("no active object named " + words[1]);
			return;
		} else if (words[0] == "call" && words.Length >= 3)
			GameObject.Find(words[1]).SendMessage(words[2], words.Length == 4 ? words[3] : null);
		else if (words[0] == "wait" && words.Length == 2) {
			Host.Run(Number(words[1]));
			return;
		} else if (command == "show") {
			Console.Write(Host.Picture());
			return;
		} else {
			Console.WriteLine("not understood: " + command);
			return;
		}
		// Only accepted commands reach this extra frame; wait, show, call errors and unknown text
		// return before it.
		Host.Frame(1 / 30f);
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
