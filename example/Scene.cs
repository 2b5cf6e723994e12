/*
 * Build creates every object in code and fills each script's public fields. The helpers below make
 * named placeholders with optional renderers, particle and text objects, and small textures.
 * Several objects go to more than one script: the cat's eyes to CameraAnimation, PupilScale and
 * RotationConstraint, the decks of boards 1 to 4 to both SkateAnimation and InitScene, and the cat
 * targets to both target lists. Build only wires fields; Awake and Start run later in Host's
 * frames. PlayerPrefs must already hold the settings, because the weather URL is read here.
 */
using System;
using System.IO;
using UnityEngine;

// The wallpaper's scene, built as the Unity scene holds it: every script, wired to blank
// placeholder objects and textures. Skateboard i stands at x = 10 i, seen from checkpoint i; the
// touchable things of view 0 sit around skateboard 0.
public static class Scene
{
	public static void Build(bool isTest)
	{
		Application.dataPath = Path.Combine(AppContext.BaseDirectory, "data");

		// The camera rig: outer, gyroscope and camera objects.
		GameObject rig = Thing("CameraRig", new Vector3(0, 2, -12), null, 0);
		// The gyroscope and camera objects sit at their parents' origins, so the camera starts at
		// the rig's (0, 2, -12), the same spot as Checkpoint0.
		GameObject gyro = Thing("CameraGyro", Vector3.zero, rig.transform, 0);
		GameObject cam = Thing("CameraAnimation", Vector3.zero, gyro.transform, 0);
		// Host.Frame raycasts mouse clicks from Camera.main, which Unity finds by this tag;
		// without it, clicks would reach no collider.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraAnimation cameraAnimation = cam.AddComponent<CameraAnimation>();
		cameraAnimation.useCheckPoints = true;
		cameraAnimation.checkpointsList = new GameObject[5];
		cameraAnimation.checkpointsList2 = new GameObject[5];
		// Checkpoint i sits 12 units in front of board i at x = 10 i; its high twin is 3 units
		// higher and 2 further back, tilted 15 degrees down, so index i of both lists shows the
		// same board.
		for (int i = 0; i < 5; i++) {
			cameraAnimation.checkpointsList[i] = Thing("Checkpoint" + i, new Vector3(10 * i, 2, -12), null, 0);
			cameraAnimation.checkpointsList2[i] = Thing("CheckpointHigh" + i, new Vector3(10 * i, 5, -14), null, 0);
			cameraAnimation.checkpointsList2[i].transform.rotation = Quaternion.Euler(15, 0, 0);
		}
		// One entry per checkpoint in each list; all three keep the five-entry length of the
		// checkpoint arrays.
		cameraAnimation.gyroscopeForcesList = new float[] { 40, 40, 40, 40, 40 };
		cameraAnimation.gyroscopeMargesList = new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };
		cameraAnimation.gyroscopeAxesList = new string[] { "x", "x", "x", "x", "x" };
		cameraAnimation.cameraLookAtObject = Thing("CameraLookAt", Vector3.zero, null, 0);
		cameraAnimation.eyesLookAtItem = Thing("EyesLookAt", new Vector3(0, 1, -6), null, 0);
		cameraAnimation.eyesTrackingIsActive = true;
		ButtonsGUI buttons = cam.AddComponent<ButtonsGUI>();
		// In GUI coordinates on the 480 by 800 screen this covers x 380 to 480 and y 700 to 800
		// from the top, the bottom right corner; Rect.Contains excludes the right and bottom
		// edges.
		buttons.buttonRects = new Rect[] { new Rect(380, 700, 100, 100) };
		// Entries pair by index with buttonRects, so a touch inside rect 0 dispatches this JSON
		// through EventManager.
		buttons.buttonEvents = new string[] { "{\"eventName\":\"TriggerRampe0\"}" };

		// Five skateboards and the manager that routes vertical swipes to the one in view.
		SkateAnimation[] boards = new SkateAnimation[5];
		for (int i = 0; i < 5; i++) {
			GameObject skate = Thing("SkateAnimation" + i, new Vector3(10 * i, 0, 0), null, 0);
			// The 2 by 0.5 by 1 box lets a click's raycast hit the board and reach its scripts'
			// OnMouseDown.
			skate.AddComponent<BoxCollider>().size = new Vector3(2, 0.5f, 1);
			Animation clips = skate.AddComponent<Animation>();
			// Every board gets all nine 1.2-second clips; the names must match animsSwipe and
			// animsRampe below, and Tail, Dos and Tranche are added though neither list names
			// them.
			foreach (string clip in new string[] { "Ollie", "Flip", "360", "Rampe1", "Rampe2", "Rampe3", "Tail", "Dos", "Tranche" })
				clips.AddClip(new AnimationClip { name = clip, length = 1.2f }, clip);
			boards[i] = skate.AddComponent<SkateAnimation>();
			// eventPrefix is the board index as text, "0" to "4", and testTouch is the same index
			// as a number.
			boards[i].eventPrefix = i.ToString();
			boards[i].testTouch = i;
			boards[i].animsSwipe = new string[] { "Ollie", "Flip", "360" };
			boards[i].animsRampe = new string[] { "Rampe1", "Rampe2", "Rampe3" };
			// Three decks of two material slots each; skateBoardBackArray1 to 4 below receive
			// these same arrays for boards 1 to 4.
			boards[i].boardsArray = Things("Board" + i + "Deck", 3, skate.transform, 2);
			boards[i].wheelsCrossArray = Things("Board" + i + "WheelsCross", 1, skate.transform, 1);
			boards[i].wheelsLargeArray = Things("Board" + i + "WheelsLarge", 1, skate.transform, 1);
			boards[i].wheelsNormalArray = Things("Board" + i + "WheelsNormal", 1, skate.transform, 1);
			// Holds the same objects as the three one-element arrays, not copies: index 0 is
			// cross, 1 large, 2 normal.
			boards[i].wheelsCustomizableArray = new GameObject[] { boards[i].wheelsCrossArray[0], boards[i].wheelsLargeArray[0], boards[i].wheelsNormalArray[0] };
			boards[i].wheelsTextureArray = Textures("wheel", 3);
			boards[i].WheelColorMaterial = new Material(Shader.Find("Diffuse")) { name = "WheelColor" };
			boards[i].TrucksArray = Things("Board" + i + "Truck", 2, skate.transform, 1);
		}
		SlideManager slides = Thing("SlideManager", Vector3.zero, null, 0).AddComponent<SlideManager>();
		// skate1 to skate5 are boards 0 to 4, so each field number is one ahead of the index.
		slides.skate1 = boards[0].gameObject;
		slides.skate2 = boards[1].gameObject;
		slides.skate3 = boards[2].gameObject;
		slides.skate4 = boards[3].gameObject;
		slides.skate5 = boards[4].gameObject;
		// CameraAnimation gets the manager's GameObject, not the component.
		cameraAnimation.slideManager = slides.gameObject;

		// The cat, a target beside each skateboard, its bowl, its eyes and what follows them.
		Transform[] catTargets = new Transform[5];
		for (int i = 0; i < 5; i++) {
			// Target i is 2.5 units left of board i; the 180 degree turn about y makes it face -z,
			// towards the checkpoints at z = -12.
			catTargets[i] = Thing("CatTarget" + i, new Vector3(10 * i - 2.5f, 0, 0), null, 0).transform;
			catTargets[i].rotation = Quaternion.Euler(0, 180, 0);
		}
		// The cat starts on target 0, beside the first board.
		GameObject cat = Thing("CharaBrain", catTargets[0].position, null, 1);
		cat.AddComponent<BoxCollider>();
		cat.AddComponent<NavMeshAgent>();
		cat.AddComponent<Animator>();
		CharaBrain brain = cat.AddComponent<CharaBrain>();
		brain.targets = catTargets;
		// Both fields get the same array instance, so a change to one list shows in the other.
		brain.targets2 = catTargets;
		brain.targeDrink = Thing("CatBowl", new Vector3(-4, 0, 3), null, 1).transform;
		brain.particuleSystems = new GameObject[] { Particles("CatFart", cat.transform), Particles("CatSleep", cat.transform) };
		// Paired by index with particuleSystems: 0.3 for CatFart, 1 for CatSleep.
		brain.particuleTimers = new float[] { 0.3f, 1 };
		GameObject[] eyes = Things("CatEye", 2, cat.transform, 1);
		GameObject eyeConstraint = Thing("EyeConstraint", new Vector3(0, 0.5f, 0), cat.transform, 0);
		// The two eyes go to CameraAnimation, PupilScale and the RotationConstraint below as the
		// same objects.
		cameraAnimation.eyes = eyes;
		cameraAnimation.eyeConstraint = eyeConstraint;
		Thing("PupilScale", Vector3.zero, null, 0).AddComponent<PupilScale>().eyes = eyes;
		RotationConstraint eyesFollow = Thing("RotationConstraint", Vector3.zero, null, 0).AddComponent<RotationConstraint>();
		eyesFollow.target = eyeConstraint.transform;
		// target and constraint are the same transform here.
		eyesFollow.constraint = eyeConstraint.transform;
		eyesFollow.eyes = eyes;
		RotationConstraint_bak head = Thing("RotationConstraint_bak", new Vector3(0, 0.6f, 0), cat.transform, 1).AddComponent<RotationConstraint_bak>();
		head.target = eyeConstraint.transform;
		// Unlike the constraint above, this one's constraint is the cat itself, while its target
		// is the shared EyeConstraint.
		head.constraint = cat.transform;
		Thing("PositionConstrain", Vector3.zero, null, 1).AddComponent<PositionConstrain>().target = cat.transform;

		// A bird flying between two points, which heads for the camera when the screen is touched.
		GameObject bird = Thing("MoveToTarget", new Vector3(0, 8, 5), null, 1);
		// The bird starts midway between its targets at x = -3 and x = 3, all at height 8 and z =
		// 5.
		bird.AddComponent<BoxCollider>();
		MoveToTarget flight = bird.AddComponent<MoveToTarget>();
		flight.firstTarget = Thing("BirdTarget0", new Vector3(-3, 8, 5), null, 0).transform;
		flight.secondTarget = Thing("BirdTarget1", new Vector3(3, 8, 5), null, 0).transform;
		flight.RotateOnTouch = true;
		bird.AddComponent<Animator>();
		TouchAnimation touched = bird.AddComponent<TouchAnimation>();
		touched.GoToCamera = true;
		touched.particleEmitter = Particles("BirdFeathers", bird.transform);
		GameObject wall = Thing("Wall", new Vector3(7, 8, 5), null, 1);
		// Tagged Wall and placed at x = 7, 4 units past the second target on the bird's line;
		// Things("Wall", ...) below makes Wall0 and Wall1, which are untagged.
		wall.tag = "Wall";
		wall.AddComponent<BoxCollider>().size = new Vector3(1, 10, 10);

		// Things that turn, a clock, and what a click within 10 units removes.
		Thing("Rotate", new Vector3(3, 6, 5), null, 1).AddComponent<Rotate>().isEnabled = true;
		RotateAnimation sign = Thing("RotateAnimation", new Vector3(0, 5, 3), null, 1).AddComponent<RotateAnimation>();
		sign.speedRotation = 20;
		sign.swipeIsAllow = true;
		GameObject clockFace = Thing("Clock", new Vector3(-3, 6, 5), null, 1);
		Clock clock = clockFace.AddComponent<Clock>();
		clock.hours = Thing("ClockHours", Vector3.zero, clockFace.transform, 1).transform;
		clock.minutes = Thing("ClockMinutes", Vector3.zero, clockFace.transform, 1).transform;
		clock.seconds = Thing("ClockSeconds", Vector3.zero, clockFace.transform, 1).transform;
		// These two scripts get no fields set and no renderer.
		Thing("LockRotate", Vector3.zero, null, 0).AddComponent<LockRotate>();
		Thing("PlayAnimation", Vector3.zero, null, 0).AddComponent<PlayAnimation>();
		// Only a collider and one material, giving a click something to hit.
		Thing("Bubble", new Vector3(-1.5f, 4, -4), null, 1).AddComponent<BoxCollider>();

		// Touchable things of view 0.
		GameObject chest = Thing("PlayOnClick", new Vector3(2.5f, 0, 0), null, 1);
		// The chest stands at x = 2.5, right of board 0, and myCam = 0 ties it to view 0.
		PlayOnClick play = chest.AddComponent<PlayOnClick>();
		chest.animation.AddClip(new AnimationClip { name = "Open", length = 1 }, "Open");
		play.myCam = 0;
		// The sparks use the legacy ParticleEmitter and the smoke a ParticleSystem; they go into
		// separate lists.
		GameObject sparks = Thing("PlayOnClickSparks", Vector3.zero, chest.transform, 0);
		sparks.AddComponent<ParticleEmitter>();
		play.particleEmitters.Add(sparks);
		play.particleSystems.Add(Particles("PlayOnClickSmoke", chest.transform));
		// The asteroid and the cover are children of the chest, 2 and 0.5 units above it.
		GameObject asteroid = Thing("Asteroid", new Vector3(0, 2, 0), chest.transform, 1);
		asteroid.AddComponent<Animation>().AddClip(new AnimationClip { name = "Asteroid_Animation", length = 2 }, "Asteroid_Animation");
		play.stuffToAnimate.Add(asteroid);
		play.stuffToDisappear = Thing("PlayOnClickCover", new Vector3(0, 0.5f, 0), chest.transform, 1);
		ColorChangeCtrl colors = Thing("ColorChangeCtrl", new Vector3(-2.5f, 3, 0), null, 1).AddComponent<ColorChangeCtrl>();
		colors.objectPool = Things("ColorPool", 6, colors.transform, 1);
		// Each pooled object has its own material from Thing, so setting its sharedMaterial colour
		// to dark grey (0.2) changes that object only.
		foreach (GameObject pooled in colors.objectPool)
			pooled.renderer.sharedMaterial.color = new Color(0.2f, 0.2f, 0.2f);
		colors.redDelta = 0.5f;
		// The lever sits above the chest at (2.5, 3, 0), mirroring ColorChangeCtrl at x = -2.5.
		GameObject lever = Thing("SwitchPusher", new Vector3(2.5f, 3, 0), null, 1);
		lever.AddComponent<BoxCollider>();
		SwitchPusher pusher = lever.AddComponent<SwitchPusher>();
		// Two lamps and two shades, each with one material slot; matGlow and matDark are separate
		// materials placed on no renderer here.
		pusher.listObjects = Things("Lamp", 2, lever.transform, 1);
		pusher.objectTextured = Things("LampShade", 2, lever.transform, 1);
		pusher.matGlow = new Material(Shader.Find("Diffuse")) { name = "Glow" };
		pusher.matDark = new Material(Shader.Find("Diffuse")) { name = "Dark" };

		// The settings' scene object, and the placeholders that the settings dress.
		GameObject initObject = new GameObject("InitScene");
		// Made directly rather than through Thing, so it stands at the origin with no renderer;
		// WeatherManager below is handed this same object.
		initObject.tag = "InitScene";
		InitScene init = initObject.AddComponent<InitScene>();
		init.isTest = isTest;
		// Every dressing placeholder sits at Decor's origin, which itself stays at the world
		// origin.
		Transform decor = new GameObject("Decor").transform;
		init.Spray = Things("Spray", 2, decor, 1);
		init.Sneakers = Things("Sneakers", 2, decor, 1);
		init.SunFlare = Things("SunFlare", 1, decor, 1);
		init.MoonFlare = Things("MoonFlare", 1, decor, 1);
		init.SunRays = Things("SunRays", 2, decor, 1);
		init.MoonRays = Things("MoonRays", 2, decor, 1);
		init.Dust = Things("Dust", 2, decor, 1);
		init.AmbientLayers = Things("AmbientLayer", 2, decor, 1);
		init.GraphTextureArray = Textures("graph", 3);
		init.GraphObject = Things("Graph", 2, decor, 1);
		init.SkateTextureArray = Textures("skate", 3);
		init.SkateBoardTextureArray = Textures("grip", 3);
		// Board 0's decks are not handed to InitScene; array n is boards[n].
		init.skateBoardBackArray1 = boards[1].boardsArray;
		init.skateBoardBackArray2 = boards[2].boardsArray;
		init.skateBoardBackArray3 = boards[3].boardsArray;
		init.skateBoardBackArray4 = boards[4].boardsArray;
		init.WallTextureArray = Textures("wall", 3);
		init.WallObjects = Things("Wall", 2, decor, 1);
		init.GroundTextureArray = Textures("ground", 3);
		init.GroundObjects = Things("Ground", 1, decor, 1);
		init.PosterTextureArray = Textures("poster", 3);
		init.PosterObjects = Things("Poster", 2, decor, 1);
		init.PosterTextObjects = Texts("PosterText", 1, decor);
		init.PosterObjects2 = Things("PosterB", 2, decor, 1);
		init.PosterTextObjects2 = Texts("PosterBText", 1, decor);
		init.DynaTexts = Texts("DynaText", 2, decor);
		init.WheelsTextureArray = Textures("wheels", 3);
		init.WheelsObjects = Things("Wheels", 2, decor, 1);
		// Shelves are named Board1Shelf0 to Board4Shelf0, one each, separate from the skateboards'
		// deck objects.
		init.Board1 = Things("Board1Shelf", 1, decor, 1);
		init.Board2 = Things("Board2Shelf", 1, decor, 1);
		init.Board3 = Things("Board3Shelf", 1, decor, 1);
		init.Board4 = Things("Board4Shelf", 1, decor, 1);
		// Ambient scenes and effects get no renderers; there are two of each, matching the
		// two-entry colour and density arrays below.
		init.AmbientScenes = Things("AmbientScene", 2, decor, 0);
		init.AmbientFX = Things("AmbientFX", 2, decor, 0);
		init.fogColors = new Color[] { Color.white, Color.black };
		init.ambientColors = new Color[] { Color.white, Color.gray };
		init.fogDensities = new float[] { 0.01f, 0.02f };

		// Weather and sky.
		WeatherManager weather = Thing("WeatherManager", Vector3.zero, null, 0).AddComponent<WeatherManager>();
		weather.rainObject = Particles("Rain", null);
		weather.snowObject = Particles("Snow", null);
		weather.thunderObject = Particles("Thunder", null);
		weather.cloudObject = Thing("Clouds", new Vector3(0, 20, 20), null, 1);
		weather.initScene = initObject;
		// Read once at build time, so the URL must come from the settings file; a later pref
		// command does not change this field.
		if (PlayerPrefs.HasKey("weather_url"))
			weather.urlToRequest = PlayerPrefs.GetString("weather_url");
		MultiSkyBox sky = Thing("MultiSkyBox", Vector3.zero, null, 0).AddComponent<MultiSkyBox>();
		// Five names, as many as there are checkpoints.
		sky.SkyboxFileName = new string[] { "sky0.png", "sky1.png", "sky2.png", "sky3.png", "sky4.png" };
		// The user background stands far back at z = 30 with one material.
		sky.userBg = Thing("UserBackground", new Vector3(0, 5, 30), null, 1);
	}

	// A blank placeholder under parent, with a renderer of that many materials when it has any.
	static GameObject Thing(string name, Vector3 position, Transform parent, int materials)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so position is relative to the parent; with a
		// null parent it is the world position.
		go.transform.parent = parent;
		go.transform.localPosition = position;
		// Zero materials means no Renderer at all, as for the camera rig or the checkpoints; each
		// slot is a separate Material, named for example LampShade0Material0.
		if (materials > 0) {
			Material[] slots = new Material[materials];
			for (int i = 0; i < materials; i++)
				slots[i] = new Material(Shader.Find("Diffuse")) { name = name + "Material" + i };
			go.AddComponent<Renderer>().sharedMaterials = slots;
		}
		return go;
	}

	static GameObject[] Things(string name, int count, Transform parent, int materials)
	{
		// Names take the index as a suffix, so Things("CatEye", 2, ...) gives CatEye0 and CatEye1,
		// all at the parent's origin.
		GameObject[] things = new GameObject[count];
		for (int i = 0; i < count; i++)
			things[i] = Thing(name + i, Vector3.zero, parent, materials);
		return things;
	}

	static GameObject[] Texts(string name, int count, Transform parent)
	{
		// Text objects get no renderer, only a TextMesh and the SetText that writes into it.
		GameObject[] texts = Things(name, count, parent, 0);
		foreach (GameObject text in texts) {
			text.AddComponent<TextMesh>();
			text.AddComponent<SetText>();
		}
		return texts;
	}

	static GameObject Particles(string name, Transform parent)
	{
		// Particle holders have no renderer; with a null parent they stand at the world origin.
		GameObject go = Thing(name, Vector3.zero, parent, 0);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static Texture2D[] Textures(string name, int count)
	{
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++)
			textures[i] = new Texture2D(2, 2) { name = name + i };
		return textures;
	}
}
