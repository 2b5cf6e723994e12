/*
 * Builds a skate scene from stored settings under "wallpaper_" keys, falling back to the inspector
 * defaults for anything not stored. Awake makes a full-screen black overlay texture, then
 * LoadPlayerPref applies the settings. That means toggling object groups, setting textures from
 * inspector arrays or from local photos loaded by coroutines, pushing texts through SetText, and
 * passing camera set and gyro choices to CameraAnimation. It also picks a day or night ambient
 * scene. When the ambient setting is automatic, Update switches day and night by the clock. OnGUI
 * draws the black overlay when the launcher flag is off, plus optional test buttons that send JSON
 * events through EventManager.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The test buttons in OnGUI dispatch through EventManager, so the attribute makes Unity add one to
/// this object if it is missing.
/// </summary>
[RequireComponent(typeof(EventManager))]
public class InitScene : MonoBehaviour
{
	/// <summary>
	/// Overwritten from the "wallpaper_islauncher" preference in LoadPlayerPref; when false, OnGUI
	/// covers the screen with the black overlay.
	/// </summary>
	private bool isLauncher = true;
	/// <summary>
	/// Inspector defaults, used only when the matching preference key is not stored.
	/// </summary>
	public bool isSpray = true;
	public bool isSneakers = true;
	public bool isSun = true;
	public bool isMoon = true;
	public bool isSunRay = true;
	public bool isMoonRay = true;
	public bool isDust = true;
	public bool isAmbientLayer = true;

	private GameObject mainCamera;
	private GUIStyle styleBigBlack;
	private Texture2D texture_black;
	/// <summary>
	/// Screen size is captured once in Awake, so the overlay keeps that size even if the resolution
	/// changes later.
	/// </summary>
	private Rect rect_bigblack;
	private bool isBigBlack;
	
	public bool isGyroDefault = false;
	public bool isTest = false;

	/// <summary>
	/// Default camera set passed to CameraAnimation.ChangeCamSet when "wallpaper_camera_set" is not
	/// stored.
	/// </summary>
	public int cameraSet = 0;

	public GameObject[] Spray;
	public GameObject[] Sneakers;
	
	public GameObject[] SunFlare;
	public GameObject[] MoonFlare;
	
	public GameObject[] SunRays;
	public GameObject[] MoonRays;
	public GameObject[] Dust;
	public GameObject[] AmbientLayers;
	
	public Texture2D[] GraphTextureArray;
	public GameObject[] GraphObject;
	public int indexGraph = 0;
	public Texture2D[] SkateTextureArray;
	public Texture2D[] SkateBoardTextureArray;
	
	/// <summary>
	/// Each board array needs at least three parts; applyTextureBoard writes to elements 0, 1 and
	/// 2.
	/// </summary>
	public GameObject[] skateBoardBackArray1;
	/// <summary>
	/// Default deck and grip texture indices for board 1, used when its preferences are missing.
	/// </summary>
	public int skateBoard_index1;
	public int skateBoard_grip_index1;
	public GameObject[] skateBoardBackArray2;
	public int skateBoard_index2;
	public int skateBoard_grip_index2;
	public GameObject[] skateBoardBackArray3;
	public int skateBoard_index3;
	public int skateBoard_grip_index3;
	public GameObject[] skateBoardBackArray4;
	public int skateBoard_index4;
	public int skateBoard_grip_index4;


	public Texture2D[] WallTextureArray;
	public GameObject[] WallObjects;
	public int indexWall = 0;
	
	public Texture2D[] GroundTextureArray;
	public GameObject[] GroundObjects;
	public int indexGround = 0;
	
	public Texture2D[] PosterTextureArray;
	public GameObject[] PosterObjects;
	public GameObject[] PosterTextObjects;
	public int indexPoster = 0;
	
	public GameObject[] PosterObjects2;
	public GameObject[] PosterTextObjects2;
	public int indexPoster2 = 0;

	public GameObject[] DynaTexts;
	
	public Texture2D[] WheelsTextureArray;
	public GameObject[] WheelsObjects;
	public int indexWheels = 0;

	public GameObject[] Board1;
	public bool isBoard1;
	public GameObject[] Board2;
	public bool isBoard2;
	public GameObject[] Board3;
	public bool isBoard3;
	public GameObject[] Board4;
	public bool isBoard4;

	public GameObject[] AmbientScenes;
	public GameObject[] AmbientFX;
	/// <summary>
	/// Indexed per ambient scene, matching the order expected by ChangeColors callers.
	/// </summary>
	public Color[] fogColors;
	public Color[] ambientColors;
	public float[] fogDensities; 
	
	/// <summary>
	/// Number of far/near lightmap pairs that InitLightmaps loads and installs.
	/// </summary>
	private int lightmapCount = 4;
	
	private bool firstMemoryLaunch = true;
	private bool lowMemory = false;
	
	/// <summary>
	/// Stored ambient mode: 0 lets Update choose day or night by the clock, 1 forces scene 0 and 2
	/// forces scene 1.
	/// </summary>
	private int ambientCurrent; 
	public int ambientIndex;
	/// <summary>
	/// Starts at -1 so the first setAmbient call always runs, whichever scene it selects.
	/// </summary>
	private int ambientActive = -1;

	public int GetActiveAmbient() {
		return ambientActive;
	}

	void OnGUI () {
		if (isTest)
		{
			if(GUI.Button(new Rect(0, 0, 300, 100), "PLAY PLAYER PREF")) { LoadPlayerPref(); }
			
			// Each debug button sends a hand-written JSON event, the same way external input would
			// arrive.
			if(GUI.Button(new Rect(0,Screen.height/9 + 50, 100, 50), "swipe RIGHT"))
				SingleBehaviour<EventManager>.instance.DispatchEvent("{\"eventName\":\"swipe\",\"eventParam\":{\"Velocity\":9721.7744140625,\"Side\":\"right\"}}");
			
			if(GUI.Button(new Rect(0,Screen.height/9 + 100, 100, 50), "swipe Left"))
				SingleBehaviour<EventManager>.instance.DispatchEvent("{\"eventName\":\"swipe\",\"eventParam\":{\"Velocity\":-9721.7744140625,\"Side\":\"left\"}}");
			
			if(GUI.Button(new Rect(0,Screen.height/9 + 150, 100, 50), "swipe down"))
				SingleBehaviour<EventManager>.instance.DispatchEvent("{\"eventName\":\"swipe\",\"eventParam\":{\"Velocity\":9721.7744140625,\"Side\":\"down\"}}");
			
			if(GUI.Button(new Rect(0,Screen.height/9 + 200, 100, 50), "double touch"))
				SingleBehaviour<EventManager>.instance.DispatchEvent("{\"eventName\":\"touch_double\",\"eventParam\":{\"y\":-0.2889847,\"x\":-9.92659}}");

			if(GUI.Button(new Rect(0,Screen.height/9 + 250, 100, 50), "touch start"))
				SingleBehaviour<EventManager>.instance.DispatchEvent("{\"eventName\":\"touch_start\",\"eventParam\":{\"y\":1,\"x\":-2}}");
		}

		// The black texture is drawn last, so it covers everything drawn by OnGUI above it.
		if (!isLauncher)
			GUI.Box(rect_bigblack, string.Empty, styleBigBlack);
	}
	
	/// <summary>
	/// num is appended to each key so several panels can share this code, and nature_ is the
	/// fallback display mode. Mode 0 shows text, 1 shows the clock (when one is given) and 2 shows
	/// the image. Any other stored value takes the default branch and shows text.
	/// </summary>
	private void setPanel(string num, int nature_, GameObject holoText_, GameObject holoImage_, GameObject holoClock_)
	{
		string text		= getPrefString("wallpaper_banner_text" + num, "USER TEXT HERE!");
		string image	= getPrefPath("wallpaper_banner_photo" + num, string.Empty);
		
		// The photo loads asynchronously, so the image object may be visible before its texture
		// arrives.
		if (image.Length != 0)	StartCoroutine(LoadImages(image, holoImage_));
		
		int nature		= getPrefInt("wallpaper_banner_nature" + num, nature_);
		
		if (text != string.Empty)
		{
			var setTextTmp					= (SetText) holoText_.GetComponent(typeof(SetText));
			setTextTmp.prefInterface(text);
		}
		
		switch (nature)
        {
            default:
			case 0:
				ApplyVisibilityOnObject(holoText_, true);
				ApplyVisibilityOnObject(holoImage_, false);
                if (holoClock_ != null) ApplyVisibilityOnObject(holoClock_, false);
				break;
			
            case 2: 
				ApplyVisibilityOnObject(holoText_, false);
				// The image is shown only when a photo path was stored; an empty path hides it
				// rather than showing an untextured panel.
				ApplyVisibilityOnObject(holoImage_, image.Length > 0);
                if (holoClock_ != null) ApplyVisibilityOnObject(holoClock_, false);
				break;

            case 1:
				ApplyVisibilityOnObject(holoText_, false);
				ApplyVisibilityOnObject(holoImage_, false);
                if (holoClock_ != null) ApplyVisibilityOnObject(holoClock_, true);
                break;
		}
	}
	
	void setAmbient(int index_)
	{
		// Scenes and effects are switched with the same index, so both arrays must list ambients
		// in the same order.
		EnableOnlyOneItem(index_, AmbientScenes);
		EnableOnlyOneItem(index_, AmbientFX);
		
		ambientActive	= index_;
	}
	
	public void setColorOnParticles(GameObject object_, Color color_)
	{
		var pSysTmp	= object_.GetComponent<ParticleSystem>();
		if (pSysTmp != null) pSysTmp.startColor = color_;
	}

    void Awake()
    {
        // One black pixel is written per screen pixel; Apply uploads the pixels to the GPU before
        // the texture is used as a GUI background.
        texture_black	= new Texture2D(Screen.width, Screen.height);
        for(int y = 0; y < texture_black.height; ++y)
            for(int x = 0; x < texture_black.width; ++x)
            {
                texture_black.SetPixel(x, y, Color.black);
            }
        texture_black.Apply();
		
        styleBigBlack				= new GUIStyle();
        styleBigBlack.normal.background	= texture_black;
        rect_bigblack				= new Rect(0, 0, Screen.width, Screen.height);
		
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
				
        // Settings are applied in Awake so the scene is configured before its first rendered
        // frame.
        LoadPlayerPref();

    }

	public void ChangeColors(Color fogColor_, Color ambientColor_, float fog_)
	{
		// Fog is forced on each time. The camera check refers to a Camera component on this same
		// GameObject, whose background is matched to the fog so distant geometry blends into it.
		RenderSettings.fog				= true;
		RenderSettings.fogColor				= fogColor_;
		RenderSettings.ambientLight 		= ambientColor_;
		RenderSettings.fogDensity 			= fog_;
		if (camera) { camera.backgroundColor = fogColor_; }
	}

	void EnableAll(GameObject[] goArray, bool value_) {
		foreach (GameObject goTmp in goArray)
			goTmp.SetActive(value_);
	}
	
	/// <summary>
	/// Every active item is turned off first, then only array[value] is turned on. Passing
	/// array.Length therefore leaves all items off; for example, value 2 with three items ends with
	/// only the third item active.
	/// </summary>
	void EnableOnlyOneItem(int value, GameObject[] array){
		foreach(GameObject lObj in array)
			if (lObj != null && lObj.activeSelf) lObj.SetActive(false);
		
		if (value != array.Length)
			if (array[value] != null) array[value].SetActive(true);
	}

	/// <summary>
	/// Booleans are stored as strings, and only the exact text "true" counts as true. A stored
	/// "True" or "1" reads as false even when the default is true.
	/// </summary>
	private bool getPrefBool(string pNameParam, bool pDefaultValue) {
		if (PlayerPrefs.HasKey(pNameParam)) { 
			string tmp = PlayerPrefs.GetString(pNameParam);
			if (tmp == "true") return true; else return false;
		}
		
		return pDefaultValue;
	}
	
	private string getPrefString(string pNameParam, string pDefaultValue) {
		if (PlayerPrefs.HasKey(pNameParam))
			return PlayerPrefs.GetString(pNameParam);
		return pDefaultValue;
	}
	
	private Color getPrefColor(string pNameParam, Color pDefaultValue) {
		if (PlayerPrefs.HasKey(pNameParam)) {
			// The first character of the stored string is dropped, as for a leading '#', and the
			// remaining six hex digits are passed to HexToRGB.
			return HexToRGB(PlayerPrefs.GetString(pNameParam).Substring(1));
		}
		return pDefaultValue;
	}
	
	private int getPrefInt(string pNameParam, int pDefaultValue) {
		if (PlayerPrefs.HasKey(pNameParam))
				return PlayerPrefs.GetInt(pNameParam);
		return pDefaultValue;
	}
	
	private string getPrefPath(string pNameParam, string pDefaultValue) {
		if (PlayerPrefs.HasKey(pNameParam))
				return "file://" + PlayerPrefs.GetString(pNameParam);
		
		return pDefaultValue;
	}
	
	IEnumerator LoadImages(string pFile, GameObject pObject){
		WWW www = new WWW(pFile);
        // Yielding the WWW suspends the coroutine until the download finishes; a size of zero is
        // treated as a failed load and nothing is changed.
        yield return www;
		   
        if (www.size > 0) {
			Debug.Log("LoadImages() image is OK!");
			if (pObject != null)
				pObject.renderer.material.SetTexture("_MainTex", www.texture);
        } 
    }
	
	/// <summary>
	/// Same as the overload above, but it writes into one material slot so multi-material renderers
	/// such as the boards get the photo on a chosen face.
	/// </summary>
	IEnumerator LoadImages(string pFile, GameObject pObject, int matIndex_){
		WWW www = new WWW(pFile);
        yield return www;
		   
        if (www.size > 0) {
			Debug.Log("LoadImages() image is OK!");
			if (pObject != null)
				pObject.renderer.materials[matIndex_].SetTexture("_MainTex", www.texture);
				
        } 
    }
	
	/// <summary>
	/// One download is shared by every object in the array, instead of fetching the file once per
	/// object.
	/// </summary>
	IEnumerator LoadImages(string pFile, GameObject[] pObjects){
		WWW www = new WWW(pFile);
        yield return www;
		   
        if (www.size > 0) {
			Debug.Log("LoadImages() image is OK!");
			foreach(GameObject pObject in pObjects)
                if (pObject != null)
                    pObject.renderer.material.SetTexture("_MainTex", www.texture);
        } 
    }
	
	public void activateGyro(bool val_)
	{
		// Requires an object tagged MainCamera that carries CameraAnimation; the lookup is
		// repeated on each call rather than using the cached field.
		GameObject mainCamera			= GameObject.FindGameObjectWithTag("MainCamera");
		var cameraAnimationTmp			= (CameraAnimation) mainCamera.GetComponent(typeof(CameraAnimation));
		cameraAnimationTmp.activateGyro(val_);
	}

	private void InitLightmaps(string nameMap)
	{
		// Textures are loaded from Resources folders named after nameMap, with indices 0 to
		// lightmapCount-1. A missing file yields null through the "as" cast rather than an error.
		LightmapData[] lightmapData		= new LightmapData[lightmapCount];
		for (int i = 0; i < lightmapCount; i++)
			lightmapData[i]				= new LightmapData();
		
		for (int i = 0; i < lightmapCount; i++) {
			lightmapData[i].lightmapFar		= Resources.Load("LibertyIsland_" + nameMap + "/LightmapFar-" + i.ToString(), typeof(Texture2D)) as Texture2D;
			lightmapData[i].lightmapNear	= Resources.Load("LibertyIsland_" + nameMap + "/LightmapNear-" + i.ToString(), typeof(Texture2D)) as Texture2D;
		}
		
		LightmapSettings.lightmaps		= lightmapData;
	}

	void Update () {
		//This bit will periodically check the current time for day/night and set shaders accordingly
		System.DateTime dt		= System.DateTime.Now;
		int hour				= dt.Hour;
		
		// Only automatic mode (0) follows the clock. Hours 8 through 19 select scene 0 and all
		// others select scene 1; for example, 7:59 gives 1, 8:00 gives 0 and 20:00 gives 1. The
		// ambientActive check stops the scenes being re-toggled every frame.
		if (ambientCurrent == 0) {
			if (hour > 7 && hour < 20) {
				if (ambientActive != 0) setAmbient(0);
			}else{
				if (ambientActive != 1) setAmbient(1);
			}
		}
	}
	
	private void LoadPlayerPref() {
        Debug.Log("############## LoadPlayerPref ################");
        // The same key order runs from Awake and from the test button, so pressing the button
        // re-applies every stored setting.
        firstMemoryLaunch			= false;
		
		string isLauncher_str = "true";
		if (PlayerPrefs.HasKey("wallpaper_islauncher")) { isLauncher_str = PlayerPrefs.GetString("wallpaper_islauncher"); }
		if (isLauncher_str == "true") { isLauncher	= true; } else { isLauncher	= false; }
		
		int camSet				= getPrefInt("wallpaper_camera_set", cameraSet);
		GameObject mainCamera	= GameObject.FindGameObjectWithTag("MainCamera");
		var cameraAnimationTmp	= (CameraAnimation) mainCamera.GetComponent(typeof(CameraAnimation));
		cameraAnimationTmp.ChangeCamSet(camSet);
		
		bool bool_				= getPrefBool("wallpaper_is_spray", isSpray);
		EnableAll(Spray, bool_);
		bool_					= getPrefBool("wallpaper_is_sneaker", isSneakers);
		EnableAll(Sneakers, bool_);
		bool_					= getPrefBool("wallpaper_is_sun_ray", isSunRay);
		EnableAll(SunRays, bool_);
		bool_					= getPrefBool("wallpaper_is_moon_ray", isMoonRay);
		EnableAll(MoonRays, bool_);
		bool_					= getPrefBool("wallpaper_is_dust", isDust);
		EnableAll(Dust, bool_);
		bool_					= getPrefBool("wallpaper_is_ambient_layer", isAmbientLayer);
		EnableAll(AmbientLayers, bool_);
		
		bool_					= getPrefBool("wallpaper_board1", isBoard1);
		EnableAll(Board1, bool_);
		bool_					= getPrefBool("wallpaper_board2", isBoard2);
		EnableAll(Board2, bool_);
		bool_					= getPrefBool("wallpaper_board3", isBoard3);
		EnableAll(Board3, bool_);
		bool_					= getPrefBool("wallpaper_board4", isBoard4);
		EnableAll(Board4, bool_);
		
		int texture				= getPrefInt("wallpaper_graph_texture", indexGraph);
		// The stored index is used directly, so it must lie within GraphTextureArray.
		ApplyTextureOn(GraphObject, GraphTextureArray[texture]);
		
		bool_					= getPrefBool("wallpaper_is_graph", true);
		EnableAll(GraphObject, bool_);
		
		texture					= getPrefInt("wallpaper_ground_texture", indexGround);
		ApplyTextureOn(GroundObjects, GroundTextureArray[texture]);
		
		texture					= getPrefInt("wallpaper_wall_texture", indexWall);
		// Walls and wheels receive the texture on material slot 0 only, leaving other slots
		// unchanged.
		ApplyTextureOn(WallObjects, WallTextureArray[texture], 0);

		texture					= getPrefInt("wallpaper_wheels_texture", indexWheels);
		ApplyTextureOn(WheelsObjects, WheelsTextureArray[texture], 0);
		applyTextureBoard("1", skateBoardBackArray1, skateBoard_index1, skateBoard_grip_index1);
		applyTextureBoard("2", skateBoardBackArray2, skateBoard_index2, skateBoard_grip_index2);
		applyTextureBoard("3", skateBoardBackArray3, skateBoard_index3, skateBoard_grip_index3);
		applyTextureBoard("4", skateBoardBackArray4, skateBoard_index4, skateBoard_grip_index4);
		
		texture					= getPrefInt("wallpaper_poster_texture", indexPoster);
		// Poster mode 2 loads the stored photo onto the first two poster objects and hides the
		// poster text. Mode 3 uses the third poster texture with the text shown. Any other value
		// indexes PosterTextureArray directly with the text hidden.
		if (texture == 2) {
			string pString		= getPrefPath("wallpaper_poster_photo", string.Empty);
			if (pString.Length != 0)	StartCoroutine(LoadImages(pString, PosterObjects[0]));
			if (pString.Length != 0)	StartCoroutine(LoadImages(pString, PosterObjects[1]));
			EnableAll(PosterTextObjects, false);
		}else if (texture == 3) {
			ApplyTextureOn(PosterObjects, PosterTextureArray[2]);
			EnableAll(PosterTextObjects, true);
		}else{
			ApplyTextureOn(PosterObjects, PosterTextureArray[texture]);
			EnableAll(PosterTextObjects, false);
		}
		
		// Second poster group, decoded with the same modes as the first but under its own keys.
		texture					= getPrefInt("wallpaper_poster_texture2", indexPoster2);
		if (texture == 2) {
			string pString		= getPrefPath("wallpaper_poster_photo2", string.Empty);
			
			if (pString.Length != 0)	StartCoroutine(LoadImages(pString, PosterObjects2[0]));
			if (pString.Length != 0)	StartCoroutine(LoadImages(pString, PosterObjects2[1]));

			EnableAll(PosterTextObjects2, false);
		}else if (texture == 3) {
			ApplyTextureOn(PosterObjects2, PosterTextureArray[2]);
			EnableAll(PosterTextObjects2, true);
		}else{
			ApplyTextureOn(PosterObjects2, PosterTextureArray[texture]);
			EnableAll(PosterTextObjects2, false);
		}
		
		var pStringSetTexts			= getPrefString("wallpaper_text", "SKATE");
		foreach (GameObject setTextSKATEObj in DynaTexts) {
			var objSetTextTmp		= setTextSKATEObj.GetComponent<SetText>();
			objSetTextTmp.prefInterface(pStringSetTexts);
		}
		
		pStringSetTexts				= getPrefString("wallpaper_poster_text", "SKATE or DIE");
		foreach (GameObject setTextSKATEPosterObj in PosterTextObjects) {
			var objSetTextTmp		= setTextSKATEPosterObj.GetComponent<SetText>();
			objSetTextTmp.prefInterface(pStringSetTexts);
		}
		
		pStringSetTexts				= getPrefString("wallpaper_poster_text2", "SKATE or DIE");
		foreach (GameObject setTextSKATEPosterObj2 in PosterTextObjects2) {
			var objSetTextTmp		= setTextSKATEPosterObj2.GetComponent<SetText>();
			objSetTextTmp.prefInterface(pStringSetTexts);
		}
		
		ambientCurrent				= getPrefInt("wallpaper_ambient", ambientIndex);
		// Mode 1 fixes scene 0 and mode 2 fixes scene 1. Mode 0 sets nothing here and waits for
		// Update to pick by the hour.
		if (ambientCurrent == 1) {
			setAmbient(0);
		}else if (ambientCurrent == 2) {
			setAmbient(1);
		}

		bool gyro					= getPrefBool("wallpaper_gyro", isGyroDefault);
		activateGyro(gyro);
	}
	
	/// <summary>
	/// The grip texture goes to slot 0 of parts 0 and 2 and slot 1 of part 1; the deck texture goes
	/// to the opposite slots. A grip index past the array skips the grip. A deck index past the
	/// array falls back to a stored photo path, loaded into the deck slots.
	/// </summary>
	private void applyTextureBoard(string prefix_, GameObject[] boardArray_, int defaultVal_board, int defaultVal_grip) {
		int texture					= getPrefInt("wallpaper_skate_grip_texture" + prefix_, defaultVal_grip);
		if (texture <= SkateBoardTextureArray.Length - 1) {
			ApplyTextureOn(boardArray_[0], SkateBoardTextureArray[texture], 0);
			ApplyTextureOn(boardArray_[1], SkateBoardTextureArray[texture], 1);
			ApplyTextureOn(boardArray_[2], SkateBoardTextureArray[texture], 0);
		}
		texture						= getPrefInt("wallpaper_skate_texture" + prefix_, defaultVal_board);
		if (texture <= SkateTextureArray.Length - 1) {
			ApplyTextureOn(boardArray_[0], SkateTextureArray[texture], 1);
			ApplyTextureOn(boardArray_[1], SkateTextureArray[texture], 0);
			ApplyTextureOn(boardArray_[2], SkateTextureArray[texture], 1);
		} else {
			string pString			= getPrefPath("wallpaper_skate_photo" + prefix_, string.Empty);
			if (pString.Length != 0) {
				StartCoroutine(LoadImages(pString, boardArray_[0], 1));
				StartCoroutine(LoadImages(pString, boardArray_[1], 0));
				StartCoroutine(LoadImages(pString, boardArray_[2], 1));
			}
		}
		// Shadow casting and receiving are turned off on all three parts whichever texture path
		// was taken.
		boardArray_[0].renderer.castShadows		= false;
		boardArray_[1].renderer.castShadows		= false;
		boardArray_[2].renderer.castShadows		= false;
		boardArray_[0].renderer.receiveShadows	= false;
		boardArray_[1].renderer.receiveShadows	= false;
		boardArray_[2].renderer.receiveShadows	= false;
	}
	
	private void ApplyTextureOn(string pNameObject, Texture pText) {
		GameObject lObject = GameObject.Find(pNameObject);
		if (lObject != null && lObject.renderer != null) {
			// Reading renderer.material gives this renderer its own material instance, so other
			// objects sharing the material are not changed.
			lObject.renderer.material.mainTexture = pText;
        }
	}
	
	private void ApplyTextureOn(GameObject[] gameObjects, Texture pText) {
		foreach(GameObject lObject in gameObjects)
			if (lObject != null && lObject.renderer != null) {
				lObject.renderer.material.mainTexture = pText;
			}
    }
	
	private void ApplyTextureOn(GameObject[] gameObjects, Texture pText, int index) {
		foreach(GameObject lObject in gameObjects)
			if (lObject != null && lObject.renderer != null) {
				// index must be a valid slot in the renderer's materials array for every listed
				// object.
				lObject.renderer.materials[index].mainTexture = pText;
			}
    }
	
	private void ApplyTextureOn(GameObject lObject, Texture pText, int index) {
			if (lObject != null && lObject.renderer != null) {
				lObject.renderer.materials[index].mainTexture = pText;
			}
    }

	private void ApplyVisibilityOn(string pNameObject, bool pBool) {
		GameObject lObject = GameObject.Find(pNameObject);
		if (lObject != null && lObject.renderer != null) {
			// Only rendering is toggled; the object stays active, so its scripts and colliders
			// keep running.
			lObject.renderer.enabled = pBool;
        }
	}
	
	private void ApplyActiveOn(string pNameObject, bool pBool) {
		GameObject lObject = GameObject.Find(pNameObject);
		if (lObject != null) {
			// Unlike the renderer helpers, this deactivates the whole object and its children.
			lObject.active = pBool;
        }
	}
	
	private void ApplyVisibilityOnObject(GameObject lObject, bool pBool) {
		if (lObject != null && lObject.renderer != null) {
			lObject.renderer.enabled = pBool;
        }
	}

	/// <summary>
	/// Only direct children are affected; deeper descendants and the parent's own renderer keep
	/// their state.
	/// </summary>
	private void ApplyVisibilityGroup(string pNameObject, bool pBool) {
		if (GameObject.Find(pNameObject) != null) {
			foreach (Transform child in GameObject.Find(pNameObject).transform)
			{ 
				if (child.renderer != null) {
					child.renderer.enabled = pBool;
				}
			}
		}
	}

	/// <summary>
	/// Covers the object itself plus its direct children, not grandchildren.
	/// </summary>
	private void ApplyVisibilityObjectGroup(GameObject pNameObject, bool pBool) {
		if (pNameObject.renderer != null) {
			pNameObject.renderer.enabled = pBool;
		}
		
		foreach (Transform child in pNameObject.transform) { 
				if (child.renderer != null) {
					child.renderer.enabled = pBool;
				}
		}
	}
  
	private void ApplyMaterialToGroup(GameObject[] pGroup, Material pMat)
  	{
		foreach(GameObject lObject in pGroup)
			if (lObject.renderer != null) {
				lObject.renderer.material = pMat;
			}
	}
	
	private void ApplyMaterialTo(GameObject go, Material pMat)
  	{
		if (go.renderer != null) {
				go.renderer.material	= pMat;
			}
	}
					
	private void ApplyObjectColor(string pNameObject, string pNameColor, Color pColor, int pInt) {
		GameObject lObject = GameObject.Find(pNameObject);
		if (lObject != null && lObject.renderer != null) {
			lObject.renderer.materials[pInt].SetColor(pNameColor, pColor);
        }
	}
	
	private void ApplyGameObjectColor(GameObject pGameObject, string pNameColor, Color pColor, int pInt) {
		if (pGameObject != null && pGameObject.renderer != null) {
			pGameObject.renderer.materials[pInt].SetColor(pNameColor, pColor);
        }
	}
		
	/// <summary>
	/// Expects at least six uppercase hex digits as RRGGBB. For example, "FF8000" gives r = (15 +
	/// 15*16)/255 = 1, g = (0 + 8*16)/255 ≈ 0.502 and b = 0, with alpha fixed at 1.
	/// </summary>
	public static Color HexToRGB(string color){
      
		float r = (HexToInt (color[1]) + HexToInt (color[0]) * 16) / 255.0f;
		float g = (HexToInt (color[3]) + HexToInt (color[2]) * 16) / 255.0f;
		float b = (HexToInt (color[5]) + HexToInt (color[4]) * 16) / 255.0f;

		Color tmp = new Color();
		tmp.r = r; tmp.g = g; tmp.b = b; tmp.a = 1;
		return tmp;
	}
 	
	/// <summary>
	/// Only '0'–'9' and uppercase 'A'–'F' are recognised; any other character, including lowercase
	/// letters, returns -1.
	/// </summary>
	private static int HexToInt(char hexChar){
		switch (hexChar) {
		case '0':
			return 0;
		case '1':
			return 1;
		case '2':
			return 2;
		case '3':
			return 3;
		case '4':
			return 4;
		case '5':
			return 5;
		case '6':
			return 6;
		case '7':
			return 7;
		case '8':
			return 8;
		case '9':
			return 9;
		case 'A':
			return 10;
		case 'B':
			return 11;
		case 'C':
			return 12;
		case 'D':
			return 13;
		case 'E':
			return 14;
		case 'F':
			return 15;
		default:
			return -1;
		}
	}
	
	/// <summary>
	/// The language is matched by its enum name, and unlisted languages fall back to English. Each
	/// language has separate texts for zero, one and several messages, with the count inserted only
	/// in the plural text.
	/// </summary>
	private string messageWaitingText(int num){
		string lang = Application.systemLanguage.ToString();
		
		if (lang == "Spanish") {
			if (num == 0) {
				return "YUsted tiene ningún mensaje! Disfruta de tu día!";
			}else if (num == 1) {
				return "Usted ha 1 Texto de mensaje en espera!";
			}else{
				return "Has "+num+" de mensajes de texto en espera!";
			}
		}else if (lang == "Portuguese") {
			if (num == 0) {
				return "Você não tem nenhuma mensagem! Aproveite o seu dia!";
			}else if (num == 1) {
				return "Você tem 1 mensagem de texto à espera!";
			}else{
				return "Você "+num+" mensagens de texto em espera.";
			}
		}else if (lang == "Italian") {
			if (num == 0) {
				return "Non ci sono messaggi! Godetevi il vostro giorno!";
			}else if (num == 1) {
				return "Hai 1 messaggio di testo attesa.";
			}else{
				return "Avete  "+num+" messaggi di testo attesa.";
			}
		}else if (lang == "French") {
			if (num == 0) {
				return "Vous n'avez pas de messages!";
			}else if (num == 1) {
				return "Vous avez 1 message en attente!";
			}else{
				return "Vous avez "+num+" messages en attente!";
			}
		}else{
			if (num == 0) {
				return "You have no messages! Enjoy your day!";
			}else if (num == 1) {
				return "You have 1 Text Message waiting!";
			}else{
				return "You have " + num + " Text Messages waiting!";
			}
		}
	}

	/// <summary>
	/// Only records the flag; nothing is unloaded here.
	/// </summary>
	public void MemoryIsLow()
	{
		lowMemory		= true;
	}
}
