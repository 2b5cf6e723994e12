/*
 * Runs Program.Main on a temporary settings file with scripted console input and captures what it
 * prints, checking that bad lines report errors while the later commands still run.
 */
using System;
using System.IO;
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
			// Restores the console output and deletes the file even when Main throws.
			Console.SetOut(stdout);
			File.Delete(settings);
		}
		string text = output.ToString();
		Assert.Contains("not understood: bogus", text);
		Assert.Contains("no active object named Nobody", text);
		// Splitting on "error: " gives one piece more than there are matches, so 3 means exactly
		// two errors were printed.
		Assert.Equal(3, text.Split("error: ").Length);
		Assert.Contains("DynaText0 pos (0.00, 0.00, 0.00) rot (0.00, 0.00, 0.00) text \"FROM FILE\"", text);
		Assert.Contains("DynaText0 pos (0.00, 0.00, 0.00) rot (0.00, 0.00, 0.00) text \"SKATE or DIE\"", text);
		Assert.Contains("CameraRig pos (10.00, 2.00, -12.00)", text);
	}
}
