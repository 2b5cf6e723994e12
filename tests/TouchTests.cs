/*
 * Drives view 0 and the cat through phone events and clicks. The asserts read object lines from
 * the picture, and RunUntil waits for changes that take time.
 */
using UnityEngine;
using Xunit;

// Touches and clicks on the things of view 0, and the cat.
public class TouchTests : SceneTest
{
	[Fact]
	public void TouchStartReachesPlayOnClickOnlyInItsOwnView()
	{
		Build();
		Touch("touch_start", 384, 515);
		Assert.EndsWith("playing Open", Line("PlayOnClick"));
		Assert.EndsWith("particles playing", Line("PlayOnClickSmoke"));
		Assert.EndsWith("particles 1", Line("PlayOnClickSparks"));
		Assert.EndsWith("playing Asteroid_Animation", Line("Asteroid"));
		Assert.Contains("renderer off", Line("PlayOnClickCover"));
		Swipe("left");
		Host.Run(3);
		Assert.Contains("renderer on", Line("PlayOnClickCover"));
		// Called directly while the camera is on view 1, the trigger plays nothing.
		GameObject.Find("PlayOnClick").GetComponent<PlayOnClick>().TriggerEvent();
		Host.Frame(1 / 30f);
		Assert.DoesNotContain("playing", Line("PlayOnClick"));
	}

	[Fact]
	public void TouchStartTogglesTheSwitchAfterItsLockout()
	{
		Build();
		Assert.Null(Line("Lamp0"));
		Touch("touch_start", 384, 342);
		Assert.NotNull(Line("Lamp0"));
		Assert.EndsWith("(Glow)", Line("LampShade0"));
		// A second touch straight away falls within the lockout and changes nothing; after half a
		// second the next touch switches the lamp off.
		Touch("touch_start", 384, 342);
		Assert.NotNull(Line("Lamp0"));
		Host.Run(0.5f);
		Touch("touch_start", 384, 342);
		Assert.Null(Line("Lamp1"));
		Assert.EndsWith("(Dark)", Line("LampShade1"));
	}

	[Fact]
	public void TouchStartFlushesThePaletteRedThenBack()
	{
		Build();
		Touch("touch_start", 96, 342);
		// The pool turns red (0.5,0.2,0.2) and then goes back to grey 0.2, and each change is
		// awaited for up to five seconds.
		Assert.Contains("_Color=RGBA(0.500, 0.200, 0.200", RunUntil("ColorPool5", "RGBA(0.500", 5));
		Assert.Contains("_Color=RGBA(0.200, 0.200, 0.200", RunUntil("ColorPool5", "RGBA(0.200", 5));
		// A smaller pool, each object back to its own red.
		ColorChangeCtrl colors = GameObject.Find("ColorChangeCtrl").GetComponent<ColorChangeCtrl>();
		colors.objectPool = new[] { GameObject.Find("ColorPool0"), GameObject.Find("ColorPool1") };
		colors.objectPool[0].renderer.material.color = new Color(0.5f, 0.2f, 0.2f);
		colors.objectPool[1].renderer.material.color = new Color(0.1f, 0.2f, 0.2f);
		// Awake is sent again so the controller takes up the new pool and its current colours.
		colors.SendMessage("Awake");
		Touch("touch_start", 96, 342);
		Assert.Contains("_Color=RGBA(0.500, 0.200, 0.200", RunUntil("ColorPool1", "RGBA(0.500", 5));
		Assert.Contains("_Color=RGBA(0.100, 0.200, 0.200", RunUntil("ColorPool1", "RGBA(0.100", 5));
		Assert.Contains("_Color=RGBA(0.500, 0.200, 0.200", Line("ColorPool0"));
	}

	[Fact]
	public void AClickWithinTenUnitsRemovesWhatItHits()
	{
		Build();
		// The object hit goes, not another of the same name.
		GameObject.Find("Rotate").name = "Bubble";
		Click(110, 573);
		Assert.StartsWith("Bubble pos (3.00, 6.00, 5.00)", Line("Bubble"));
		Click(384, 285);
		Assert.NotNull(Line("PlayOnClick"));
		Assert.Equal(0, Host.errors);
	}

	[Fact]
	public void ATouchSendsTheBirdToTheCameraAndAWallTurnsItAround()
	{
		Build();
		GameObject bird = GameObject.Find("MoveToTarget");
		Touch("touch_start", 240, 100);
		Assert.Contains("animator [Action]", Line("MoveToTarget"));
		Host.Run(3);
		// A forward z below -0.9 means the bird faces along -z, toward the camera, within about 26
		// degrees.
		Assert.True(bird.transform.forward.z < -0.9f);
		Host.Run(3);
		Assert.Contains("animator []", Line("MoveToTarget"));
		Vector3 before = bird.transform.forward;
		bird.transform.position = GameObject.Find("Wall").transform.position;
		Host.Frame(1 / 30f);
		Assert.True(Vector3.Angle(before, bird.transform.forward) > 100);
	}

	[Fact]
	public void TheCatDrinksAtItsBowlThenComesBack()
	{
		Build();
		Send("{\"eventName\":\"cat_drinking\"}");
		Assert.Contains("animator [walk]", Line("CharaBrain"));
		Assert.Contains("animator [drink]", RunUntil("CharaBrain", "[drink]", 5));
		// The bowl spot is taken to be (-4,0,3); five seconds later the cat is back at its start,
		// (-2.5,0,0).
		Assert.True(Vector3.Distance(GameObject.Find("CharaBrain").transform.position, new Vector3(-4, 0, 3)) < 0.1f);
		Host.Run(5);
		Assert.StartsWith("CharaBrain pos (-2.50, 0.00, 0.00)", Line("CharaBrain"));
	}

	[Fact]
	public void RepeatedDoubleTouchesMakeTheCatAttackWithClosedIrises()
	{
		Build();
		Touch("touch_double", 240, 100);
		// One double touch widens the irises to 12 without an attack; five in all start the attack
		// with irises at 1.5, which then grow to 60.
		Assert.Contains("_Scale=12.00", Line("CatEye0"));
		Assert.DoesNotContain("[attack]", Line("CharaBrain"));
		for (int i = 0; i < 4; i++)
			Touch("touch_double", 240, 100);
		Host.Frame(1 / 30f);
		Assert.Contains("animator [attack]", Line("CharaBrain"));
		Assert.Contains("_Scale=1.50", Line("CatEye1"));
		Assert.Contains("_Scale=60.00", RunUntil("CatEye1", "_Scale=60.00", 5));
		// Another cat event in the same frame.
		foreach (string name in new[] { "cat_attention", "repeated_touch", "shake" }) {
			// cat_stand is dispatched without running a frame, so two cat events arrive in the
			// same frame and the later one must win.
			SingleBehaviour<EventManager>.instance.DispatchEvent("{\"eventName\":\"cat_stand\"}");
			Send("{\"eventName\":\"" + name + "\"}");
		}
		Assert.Contains("animator [shake]", Line("CharaBrain"));
	}

	[Fact]
	public void TheCatSleepsWhenLeftAloneAndWakesOnAnEvent()
	{
		Build();
		// Left alone for up to 40 seconds the cat sleeps; cat_stand wakes it and stops the sleep
		// particles, and it stands within six seconds.
		Assert.Contains("animator [sleep]", RunUntil("CharaBrain", "[sleep]", 40));
		Assert.EndsWith("particles playing", RunUntil("CatSleep", "particles playing", 2));
		Send("{\"eventName\":\"cat_stand\"}");
		Assert.Contains("animator [wakeup]", Line("CharaBrain"));
		Assert.DoesNotContain("playing", Line("CatSleep"));
		Assert.Contains("animator [stand]", RunUntil("CharaBrain", "[stand]", 6));
	}
}
