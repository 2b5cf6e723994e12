using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the example's scene afresh: the Unity stand-in keeps its scene, time and
// preferences in static state.
public abstract class SceneTest
{
	protected SceneTest()
	{
		Host.Reset();
	}

	// Builds the scene with these settings (key, value, ...) and runs its first two seconds, by
	// day unless a setting says otherwise.
	protected static void Build(params string[] settings)
	{
		PlayerPrefs.SetString("wallpaper_ambient", "1");
		for (int i = 0; i < settings.Length; i += 2)
			PlayerPrefs.SetString(settings[i], settings[i + 1]);
		Scene.Build(false);
		Host.Run(2);
	}

	// Dispatches an event as the phone does, then runs one frame.
	protected static void Send(string json)
	{
		SingleBehaviour<EventManager>.instance.DispatchEvent(json);
		Host.Frame(1 / 30f);
	}

	// A swipe with the velocity's sign as the phone sends it, as in the README.
	protected static void Swipe(string side)
	{
		string velocity = side == "left" ? "-9721.77" : "9721.77";
		Send("{\"eventName\":\"swipe\",\"eventParam\":{\"Velocity\":" + velocity + ",\"Side\":\"" + side + "\"}}");
	}

	// A touch at a screen point, origin top left, as the phone sends it.
	protected static void Touch(string eventName, float x, float y)
	{
		Send("{\"eventName\":\"" + eventName + "\",\"eventParam\":{\"x\":" + x + ",\"y\":" + y + "}}");
	}

	protected static void Click(float x, float y)
	{
		Host.Press(x, y);
		Host.Frame(1 / 30f);
	}

	// The picture's line of an active object, or null when it is not shown.
	protected static string Line(string name)
	{
		return Host.Picture().Split('\n').FirstOrDefault(l => l.StartsWith(name + " pos "));
	}

	// Runs frames until the object's line holds the text, for at most that many seconds.
	protected static string RunUntil(string name, string text, float seconds)
	{
		for (float t = 0; t < seconds && !(Line(name) ?? "").Contains(text); t += 1 / 30f)
			Host.Frame(1 / 30f);
		return Line(name);
	}
}
