using UnityEngine;
using Xunit;

// The camera between the skateboard views, and what each view's skateboard plays.
public class ViewTests : SceneTest
{
	[Fact]
	public void SwipesMoveTheCameraOneCheckpointAtATime()
	{
		Build();
		Swipe("left");
		Swipe("left");
		Host.Run(3);
		Assert.StartsWith("CameraRig pos (10.00, 2.00, -12.00)", Line("CameraRig"));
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
		Assert.EndsWith("playing Tail", Line("SkateAnimation0"));
		Assert.EndsWith("playing Dos", Line("SkateAnimation1"));
		Host.Run(1.5f);
		Click(240, 285);
		Assert.EndsWith("playing Ollie", Line("SkateAnimation0"));
		Host.Run(1.5f);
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
		Assert.StartsWith("CameraGyro pos (0.50, 2.50, -12.00)", Line("CameraGyro"));
	}
}
