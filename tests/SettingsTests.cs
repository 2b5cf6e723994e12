/*
 * Checks what settings, messages and the weather service change in the built scene. Each test sets
 * PlayerPrefs through SceneTest.Build or directly, lets Host run frames, and reads object lines
 * from the picture. Settings changed after the build are expected to apply by the next frame. The
 * weather test starts WeatherServer on a free local port and points weather_url at it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// What the phone's settings, its calls and the weather service change in the scene.
public class SettingsTests : SceneTest
{
	static readonly string photo = Path.Combine(AppContext.BaseDirectory, "data", "photo.png");

	[Fact]
	public void InitSceneDressesTheSceneFromTheSettings()
	{
		Build("wallpaper_text", "HELLO", "wallpaper_poster_texture", "3", "wallpaper_poster_text", "POSTER",
			"wallpaper_poster_texture2", "2", "wallpaper_poster_photo2", photo, "wallpaper_skate_texture1", "3",
			"wallpaper_skate_photo1", photo, "wallpaper_skate_grip_texture2", "1", "wallpaper_is_spray", "false",
			"wallpaper_graph_texture", "2", "wallpaper_ambient", "2", "wallpaper_islauncher", "false", "wallpaper_camera_set", "1");
		Assert.EndsWith("text \"HELLO\"", Line("DynaText1"));
		Assert.EndsWith("text \"POSTER\"", Line("PosterText0"));
		Assert.Contains("_MainTex=poster2", Line("Poster1"));
		Assert.Contains("_MainTex=photo", Line("PosterB0"));
		Assert.Null(Line("PosterBText0"));
		Assert.Contains("(Board1Deck0Material0 _MainTex=grip0) (Board1Deck0Material1 _MainTex=photo)", Line("Board1Deck0"));
		Assert.Contains("(Board2Deck0Material0 _MainTex=grip1)", Line("Board2Deck0"));
		Assert.Null(Line("Spray0"));
		Assert.Contains("_MainTex=graph2", Line("Graph0"));
		// wallpaper_ambient 2 is expected to show AmbientScene1 and hide AmbientScene0.
		Assert.NotNull(Line("AmbientScene1"));
		Assert.Null(Line("AmbientScene0"));
		Assert.NotNull(Line("Lamp0"));
		Assert.Contains("GUI box (x:0, y:0, width:480, height:800) \"\" background", Host.Picture());
		// wallpaper_camera_set 1 puts the rig at (0,5,-14) and tilts it 15 degrees, unlike the
		// (0,2,-12) that the other tests see.
		Assert.StartsWith("CameraRig pos (0.00, 5.00, -14.00) rot (15.00, 0.00, 0.00)", Line("CameraRig"));
		// The automatic ambient leaves its scene running from frame to frame.
		Host.Reset();
		Build("wallpaper_ambient", "0");
		GameObject ambient = GameObject.Find("AmbientScene" + GameObject.Find("InitScene").GetComponent<InitScene>().GetActiveAmbient());
		ambient.AddComponent<RotateAnimation>().speedRotation = 20;
		Host.Run(1);
		// At a speedRotation of 20, one second of frames gives 20 degrees only if the object was
		// updated on every frame; the range allows for float drift.
		Assert.InRange(Quaternion.Angle(Quaternion.identity, ambient.transform.rotation), 19.9f, 20.1f);
	}

	[Fact]
	public void SkateboardLooksFollowTheirSettingsWhileRunning()
	{
		Build();
		// Board type 2 is expected to swap Deck0 for Deck2, and wheel type 1 to swap the cross
		// wheels for the large ones.
		PlayerPrefs.SetString("wallpaper_board_type0", "2");
		PlayerPrefs.SetString("wallpaper_wheel_type0", "1");
		PlayerPrefs.SetString("wallpaper_wheel_texture0", "3");
		PlayerPrefs.SetString("wallpaper_wheel_color0", "#00FF00");
		PlayerPrefs.SetString("wallpaper_trick_color0", "#FF0000");
		Host.Frame(1 / 30f);
		Assert.Null(Line("Board0Deck0"));
		Assert.NotNull(Line("Board0Deck2"));
		Assert.Null(Line("Board0WheelsCross0"));
		Assert.Contains("(WheelColor _Color=RGBA(0.000, 1.000, 0.000, 1.000))", Line("Board0WheelsLarge0"));
		// The trick colour is ignored until wallpaper_trick_custom_active0 is true, so the truck
		// stays at grey 0.5.
		Assert.Contains("_Color=RGBA(0.500, 0.500, 0.500, 1.000)", Line("Board0Truck0"));
		PlayerPrefs.SetString("wallpaper_trick_custom_active0", "true");
		PlayerPrefs.SetString("wallpaper_wheel_texture0", "1");
		Host.Frame(1 / 30f);
		Assert.Contains("_Color=RGBA(1.000, 0.000, 0.000, 1.000)", Line("Board0Truck1"));
		Assert.Contains("_MainTex=wheel1", Line("Board0WheelsLarge0"));
	}

	[Fact]
	public void TheTestButtonsDispatchTheirEvents()
	{
		PlayerPrefs.SetString("wallpaper_ambient", "1");
		// Build(true) adds the test buttons that the Build helper leaves out.
		Scene.Build(true);
		Host.Run(2);
		foreach (string button in new[] { "PLAY PLAYER PREF", "swipe RIGHT", "swipe Left", "swipe down", "double touch", "touch start" })
			Assert.Matches("GUI button .*\"" + button + "\"", Host.Picture());
		// Button y values are written as 800 - 88 - offset - 25; this button is expected to move
		// the camera to the checkpoint at x 10.
		Click(50, 800 - 88 - 100 - 25);
		Host.Run(3);
		Assert.StartsWith("CameraRig pos (10.00, 2.00, -12.00)", Line("CameraRig"));
		Click(50, 800 - 88 - 250 - 25);
		Click(50, 800 - 88 - 200 - 25);
		Click(50, 800 - 88 - 150 - 25);
		// The three clicks are expected to end with a trick playing on the board in view 1.
		Assert.Matches("playing (Ollie|Flip|360)$", Line("SkateAnimation1"));
		Click(50, 750);
		Host.Run(3);
		Assert.StartsWith("CameraRig pos (0.00, 2.00, -12.00)", Line("CameraRig"));
		Assert.Equal(0, Host.errors);
	}

	[Fact]
	public void TheSkyBoxLoadsItsImageOrTheUsersPhoto()
	{
		Build();
		GameObject.Find("MultiSkyBox").SendMessage("SetSkyBox", 3);
		Host.Frame(1 / 30f);
		Assert.Contains("skybox (_FrontTex=sky3 _BackTex=sky3", Line("CameraAnimation"));
		Assert.Contains("renderer off", Line("UserBackground"));
		// Skybox 5 needs wallpaper_photo_asset; without it the background stays hidden.
		GameObject.Find("MultiSkyBox").SendMessage("SetSkyBox", 5);
		Host.Frame(1 / 30f);
		Assert.Contains("renderer off", Line("UserBackground"));
		PlayerPrefs.SetString("wallpaper_photo_asset", photo);
		GameObject.Find("MultiSkyBox").SendMessage("SetSkyBox", 5);
		Host.Frame(1 / 30f);
		Assert.Contains("renderer on (UserBackgroundMaterial0 _MainTex=photo)", Line("UserBackground"));
	}

	[Fact]
	public void AutomaticWeatherShowsTheNearestPlacesWeather()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		// Binding port 0 lets the system pick a free port, which is read back and then released so
		// the server can take it.
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = WeatherServer.Start(port, Path.Combine(AppContext.BaseDirectory, "places.txt"));
		try {
			Build("weather_url", "http://127.0.0.1:" + port + "/data/2.5/weather", "user_latitude", "51.5", "user_longitude", "-0.1");
			Assert.Null(Line("Rain"));
			GameObject.Find("WeatherManager").SendMessage("SetWeatherAuto", true);
			Host.Run(0.1f);
			Assert.NotNull(Line("Rain"));
			// The longitude comes as text and is still expected to be read as a number.
			Send("{\"eventName\":\"location\",\"eventParam\":{\"latitude\":55.7,\"longitude\":\"37.6\"}}");
			Host.Run(0.1f);
			Assert.Null(Line("Rain"));
			Assert.NotNull(Line("Snow"));
			// A latitude that is not a number, with no longitude, leaves the weather as it was.
			Send("{\"eventName\":\"location\",\"eventParam\":{\"latitude\":\"north\"}}");
			Host.Run(0.1f);
			Assert.NotNull(Line("Snow"));
			Send("{\"eventName\":\"location\",\"eventParam\":{\"latitude\":25.7,\"longitude\":-80.2}}");
			Host.Run(0.1f);
			Assert.Null(Line("Snow"));
			Assert.NotNull(Line("Rain"));
			Assert.NotNull(Line("Thunder"));
		} finally {
			// Stopping the listener also ends the server's answer loop, which runs only while it
			// is listening.
			server.Stop();
		}
	}
}
