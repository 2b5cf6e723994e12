using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ExampleTests : SceneTest
{
	[Fact]
	public void TheStartAnswersEachCommandAndGoesOnAfterABadLine()
	{
		string settings = Path.GetTempFileName();
		File.WriteAllText(settings, "# settings\nwallpaper_ambient=1\nwallpaper_text=FROM FILE\n");
		StringWriter output = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(output);
		Console.SetIn(new StringReader("bogus\n{\"eventName\":\ncall Nobody Foo\nclick x 1\nshow\npref wallpaper_text SKATE or DIE\n"
			+ "call InitScene LoadPlayerPref\n{\"eventName\":\"swipe\",\"eventParam\":{\"Side\":\"left\"}}\nwait 3\nshow\n"));
		try {
			Program.Main(new string[] { settings });
		} finally {
			Console.SetOut(stdout);
			File.Delete(settings);
		}
		string text = output.ToString();
		Assert.Contains("not understood: bogus", text);
		Assert.Contains("no active object named Nobody", text);
		Assert.Equal(3, text.Split("error: ").Length);
		Assert.Contains("DynaText0 pos (0.00, 0.00, 0.00) rot (0.00, 0.00, 0.00) text \"FROM FILE\"", text);
		Assert.Contains("DynaText0 pos (0.00, 0.00, 0.00) rot (0.00, 0.00, 0.00) text \"SKATE or DIE\"", text);
		Assert.Contains("CameraRig pos (10.00, 2.00, -12.00)", text);
	}

	[Fact]
	public void TheClockAndTheFollowersTrackWhatTheyFollow()
	{
		Build();
		Quaternion eye = GameObject.Find("CatEye0").transform.localRotation;
		Assert.True(Quaternion.Angle(eye, GameObject.Find("EyeConstraint").transform.localRotation) < 5);
		Send("{\"eventName\":\"cat_drinking\"}");
		Host.Run(1);
		Assert.Equal(GameObject.Find("CharaBrain").transform.position.ToString(), GameObject.Find("PositionConstrain").transform.position.ToString());
		DateTime now = DateTime.Now;
		Host.Frame(1 / 30f);
		Assert.InRange(GameObject.Find("ClockMinutes").transform.localRotation.eulerAngles.y, now.Minute * 6 - 0.1f, now.Minute * 6 + 6.1f);
		Transform fan = GameObject.Find("Rotate").transform, sign = GameObject.Find("RotateAnimation").transform;
		Quaternion fanBefore = fan.rotation, signBefore = sign.rotation;
		Host.Run(1);
		Assert.InRange(Quaternion.Angle(fanBefore, fan.rotation), 9.9f, 10.1f);
		Assert.InRange(Quaternion.Angle(signBefore, sign.rotation), 19.9f, 20.1f);
		Swipe("left");
		signBefore = sign.rotation;
		Host.Frame(1 / 30f);
		Assert.True(Quaternion.Angle(signBefore, sign.rotation) > 3);
	}
}
