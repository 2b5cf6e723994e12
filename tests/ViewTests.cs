/*
 * Checks the camera moving between checkpoints at x 0, 10 and 20, the tricks of the board in view,
 * gyroscope tilt, and objects that follow others or turn on their own.
 */
using System;
using UnityEngine;
using Xunit;

// The camera between the skateboard views, what each view's skateboard plays, and what moves
// on its own.
public class ViewTests : SceneTest
{
	[Fact]
	public void SwipesMoveTheCameraOneCheckpointAtATime()
	{
		Build();
		Swipe("left");
		// Each Swipe runs one frame, so this swipe comes while the camera is still moving and is
		// ignored: the rig stops at x 10.
		Swipe("left");
		Host.Run(3);
		Assert.StartsWith("CameraRig pos (10.00, 2.00, -12.00)", Line("CameraRig"));
		// The cat moves with the view, from -2.5 to 7.5.
		Assert.StartsWith("CharaBrain pos (7.50, 0.00, 0.00)", Line("CharaBrain"));
		Swipe("right");
		Host.Run(3);
		Assert.StartsWith("CameraRig pos (0.00, 2.00, -12.00)", Line("CameraRig"));
		Swipe("right");
		Host.Run(3);
		Assert.StartsWith("CameraRig pos (0.00, 2.00, -12.00)", Line("CameraRig"));
	}

	[Fact]
	public void KeysAndDragsMoveTheCameraToo()
	{
		Build();
		Host.KeyDown(KeyCode.RightArrow);
		Host.Run(3);
		Assert.StartsWith("CameraRig pos (10.00, 2.00, -12.00)", Line("CameraRig"));
		// A drag of -4 on x goes on to the next checkpoint, as the right arrow did.
		Host.Touch(TouchPhase.Moved, new Vector2(-4, 0));
		Host.Run(3);
		Assert.StartsWith("CameraRig pos (20.00, 2.00, -12.00)", Line("CameraRig"));
		Host.KeyDown(KeyCode.LeftArrow);
		Host.Run(3);
		Assert.StartsWith("CameraRig pos (10.00, 2.00, -12.00)", Line("CameraRig"));
	}

	[Fact]
	public void VerticalSwipePlaysATrickOnTheSkateboardInView()
	{
		Build();
		Swipe("left");
		Host.Run(3);
		// A vertical swipe plays Ollie, Flip or 360 only on the board in view; a down swipe does
		// the same once the trick has ended.
		Swipe("up");
		Assert.Matches("playing (Ollie|Flip|360)$", Line("SkateAnimation1"));
		Assert.DoesNotContain("playing", Line("SkateAnimation0"));
		Host.Run(1.5f);
		Assert.DoesNotContain("playing", Line("SkateAnimation1"));
		Swipe("down");
		Assert.Matches("playing (Ollie|Flip|360)$", Line("SkateAnimation1"));
	}

	[Fact]
	public void TrickEventsClicksAndTheRampButtonPlayTheirClips()
	{
		Build();
		Send("{\"eventName\":\"TriggerTail0\"}");
		Send("{\"eventName\":\"TriggerDos1\"}");
		Send("{\"eventName\":\"TriggerSlice0\"}");
		// TriggerSlice0 came while Tail was still playing on board 0 and did not replace it.
		Assert.EndsWith("playing Tail", Line("SkateAnimation0"));
		Assert.EndsWith("playing Dos", Line("SkateAnimation1"));
		Host.Run(1.5f);
		Click(240, 285);
		Assert.EndsWith("playing Ollie", Line("SkateAnimation0"));
		Host.Run(1.5f);
		Touch("touch_start", 330, 750);
		// A touch at x 330 plays nothing, while x 430 plays one of the Rampe clips.
		Assert.DoesNotContain("playing", Line("SkateAnimation0"));
		Touch("touch_start", 430, 750);
		Assert.Matches("playing Rampe[123]$", Line("SkateAnimation0"));
	}

	[Fact]
	public void TiltMovesTheCameraWithinItsMarginWhenTheGyroscopeIsOn()
	{
		Build("wallpaper_gyro", "true");
		Host.Run(3);
		Host.Tilt(0.6f, 0.6f);
		Host.Run(3);
		// A tilt of 0.6 on both axes leaves the camera 0.5 off (0,2,-12) on x and y.
		Assert.StartsWith("CameraGyro pos (0.50, 2.50, -12.00)", Line("CameraGyro"));
		// Each checkpoint has its own margin.
		GameObject.Find("CameraAnimation").GetComponent<CameraAnimation>().gyroscopeMargesList[1] = 1;
		Swipe("left");
		Host.Run(3);
		Host.Tilt(0, 0);
		Host.Run(3);
		// With a margin of 1 at checkpoint 1, a zero tilt gives an offset of -0.8 from (10,2,-12).
		Assert.StartsWith("CameraGyro pos (9.20, 1.20, -12.00)", Line("CameraGyro"));
		Host.Reset();
		Build();
		GameObject.Find("InitScene").SendMessage("activateGyro", true);
		Host.Run(3);
		Host.Tilt(0.3f, 0.2f);
		Host.Run(2);
		Assert.StartsWith("CameraGyro pos (0.40, 2.27, -12.00)", Line("CameraGyro"));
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
		// The minute hand turns six degrees a minute, and the upper bound allows for the minute
		// changing before the frame: at 14 minutes the range is 83.9 to 90.1.
		Assert.InRange(GameObject.Find("ClockMinutes").transform.localRotation.eulerAngles.y, now.Minute * 6 - 0.1f, now.Minute * 6 + 6.1f);
		Transform fan = GameObject.Find("Rotate").transform, sign = GameObject.Find("RotateAnimation").transform;
		Quaternion fanBefore = fan.rotation, signBefore = sign.rotation;
		Host.Run(1);
		Assert.InRange(Quaternion.Angle(fanBefore, fan.rotation), 9.9f, 10.1f);
		Assert.InRange(Quaternion.Angle(signBefore, sign.rotation), 19.9f, 20.1f);
		// A swipe spins the sign faster, then it slows back to its own speed.
		foreach (string side in new[] { "left", "right" })
		{
			Swipe(side);
			signBefore = sign.rotation;
			Host.Frame(1 / 30f);
			// At 20 degrees a second one frame turns about 0.67 degrees, so more than 3 shows that
			// the swipe sped the sign up.
			Assert.True(Quaternion.Angle(signBefore, sign.rotation) > 3);
			Host.Run(5);
			signBefore = sign.rotation;
			Host.Run(1);
			Assert.InRange(Quaternion.Angle(signBefore, sign.rotation), 19.9f, 20.1f);
		}
		// An upward swipe leaves the sign as it is, and a tilted sign turns about its own axis.
		Swipe("up");
		signBefore = sign.rotation;
		Host.Run(1);
		Assert.InRange(Quaternion.Angle(signBefore, sign.rotation), 19.9f, 20.1f);
		GameObject tilted = new GameObject("Tilted");
		tilted.transform.rotation = Quaternion.Euler(30, 0, 0);
		tilted.AddComponent<RotateAnimation>().speedRotation = 20;
		Vector3 axis = tilted.transform.rotation * Vector3.up;
		Host.Run(1);
		// Its local up axis is kept, so it turns about its own tilted axis rather than world up.
		Assert.True(Vector3.Angle(axis, tilted.transform.rotation * Vector3.up) < 0.1f);
	}
}
