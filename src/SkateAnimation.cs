/*
 * Drives one skateboard: it plays trick animations from clicks, swipes and named events, and
 * rebuilds the board's look from preferences. Start registers four trick events whose names end in
 * eventPrefix, then applies the inspector defaults. Update reads board type, wheel type, wheel
 * texture, wheel colour and an optional truck colour from PlayerPrefs every frame. It compares
 * them with the values last applied and calls ChangeSkate only when one differs. ChangeSkate picks
 * the wheel set and shows a single board. It then either textures the customizable wheels or
 * paints them with a shared colour material, and tints every truck.
 */
using UnityEngine;

public class SkateAnimation : TouchBaseClass {
    /// <summary>
    /// Selects the clip OnMouseDown plays. -1, or any value outside 0 to 8, plays nothing.
    /// </summary>
    public int testTouch = -1;
    private float stateCountDown;
    private float stateCountDuration = 0.2f;

    public string[] animsSwipe;
    public string[] animsRampe;

    public int valueBoard = 0;
    public int valueWheels = 0;
    public int valueWheelsTexture = 0;
    public GameObject[] boardsArray;
    public GameObject[] wheelsCrossArray;
    public GameObject[] wheelsLargeArray;
    public GameObject[] wheelsNormalArray;
    public Texture2D[] wheelsTextureArray;
    public GameObject[] wheelsCustomizableArray;

    private Material StartWheelsMaterial;
    public Material WheelColorMaterial;

    private Color valueWheelColor;

    private Color valueWheelColorTemp;
    public bool valueIsTruckColor = false;
    private Color valueTruckTemp;

    public GameObject[] TrucksArray;
    
    /// <summary>
    /// These caches hold the values last passed to ChangeSkate. Starting at -1 makes the first
    /// Update see a difference and apply the preferences.
    /// </summary>
    private int valueBoardTemp = -1;
    private int valueWheelsTemp = -1;
    private int valueWheelsTextureTemp = -1;

    public Color wheelDefaultColor = Color.white;
    public Color truckDefaultColor = Color.gray;

    /// <summary>
    /// Suffix added to the event names and preference keys, so several boards in one scene can be
    /// driven separately.
    /// </summary>
    public string eventPrefix = "0";

    void  Start (){

        SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("TriggerSlice" + eventPrefix,"TriggerSlice" + eventPrefix);
        SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("TriggerTail" + eventPrefix,"TriggerTail" + eventPrefix);
        SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("TriggerDos" + eventPrefix,"TriggerDos" + eventPrefix);
        SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("TriggerRampe" + eventPrefix,"TriggerRampe" + eventPrefix);

        SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["TriggerSlice" + eventPrefix], TriggerSlice);
        SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["TriggerTail" + eventPrefix], TriggerTail);
        SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["TriggerDos" + eventPrefix], TriggerDos);
        SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["TriggerRampe" + eventPrefix], TriggerRampe);

        // Keeps the first customizable wheel's material so ChangeSkate can restore it after the
        // colour material has been used.
        StartWheelsMaterial = wheelsCustomizableArray[0].renderer.material;
        ChangeSkate(valueBoard,valueWheels,valueWheelsTexture,truckDefaultColor,wheelDefaultColor);
    }

    void Update(){
        int boardIndex = getPrefInt("wallpaper_board_type" + eventPrefix, this.valueBoard);
        int wheelIndex = getPrefInt("wallpaper_wheel_type" + eventPrefix, this.valueWheels);
        int wheelTextureIndex = getPrefInt("wallpaper_wheel_texture" + eventPrefix, this.valueWheelsTexture);
        
        // The truck flag is a string compared with "true". When it is off, the trucks take
        // truckDefaultColor whatever colour is saved.
        bool isCustomTruck = getPrefBool("wallpaper_trick_custom_active" + eventPrefix, this.valueIsTruckColor);
        
        Color colorTruck = truckDefaultColor;
        if(isCustomTruck){
            colorTruck = getPrefColor("wallpaper_trick_color" + eventPrefix,colorTruck);
        }

        Color colorWheel = getPrefColor("wallpaper_wheel_color" + eventPrefix,wheelDefaultColor);

        // Any change in an index or in a colour channel triggers one rebuild. When nothing
        // changed, nothing is reapplied that frame.
        if(boardIndex != valueBoardTemp || wheelIndex != valueWheelsTemp || wheelTextureIndex != valueWheelsTextureTemp || !colorTruck.Equals(valueTruckTemp) || !valueWheelColorTemp.Equals(colorWheel)){

            valueBoardTemp = boardIndex;
            valueWheelsTemp = wheelIndex;
            valueWheelsTextureTemp = wheelTextureIndex;
            valueTruckTemp = colorTruck;
            valueWheelColorTemp = colorWheel;
            
            ChangeSkate(valueBoardTemp,valueWheelsTemp,valueWheelsTextureTemp,valueTruckTemp,valueWheelColorTemp);
        }


    }

    public void  OnMouseDown (){
        switch(testTouch){
            case 0: animation.Play("Ollie");
            break;
            case 1: animation.Play("Flip");
            break;
            case 2: animation.Play("360");
            break;
            case 3: animation.Play("Rampe1");
            break;
            case 4: animation.Play("Rampe2");
            break;
            case 5: animation.Play("Rampe3");
            break;
            case 6: animation.Play("Tail");
            break;
            case 7: animation.Play("Dos");
            break;
            case 8: animation.Play("Tranche");
            break;
        }
        stateCountDown = stateCountDuration;
    }
    
    public void ChangeSkate(int boardIndex_,int wheelIndex_,int wheelTextureIndex_,Color color_,Color colorWheel_){
        // Wheel index 0 shows the cross set, 1 the large set and 2 the normal set. Any other value
        // leaves all three sets as they were.
        switch(wheelIndex_){
            case 0:
                EnableAll(wheelsCrossArray,true);
                EnableAll(wheelsLargeArray,false);
                EnableAll(wheelsNormalArray,false);
            break;
            
            case 1:
                EnableAll(wheelsCrossArray,false);
                EnableAll(wheelsLargeArray,true);
                EnableAll(wheelsNormalArray,false);
            break;
            
            case 2:
                EnableAll(wheelsCrossArray,false);
                EnableAll(wheelsLargeArray,false);
                EnableAll(wheelsNormalArray,true);
            break;
        }
        
        EnableOnlyOneItem(boardIndex_,boardsArray);

        // An index inside the texture array restores the start material and puts that texture on
        // material slot 0. An index at or past the end selects colour mode. Example: with three
        // textures, index 3 paints the wheels with colorWheel_.
        if(wheelTextureIndex_ < wheelsTextureArray.Length){
            foreach(GameObject go in wheelsCustomizableArray){
                go.renderer.material = StartWheelsMaterial;
            }
            ApplyTextureOn(wheelsCustomizableArray, wheelsTextureArray[wheelTextureIndex_],0);
        }else{
            // WheelColorMaterial is one material shared by every customizable wheel, so setting
            // its colour changes them all at once.
            this.WheelColorMaterial.SetColor("_Color",colorWheel_);
            foreach(GameObject go in wheelsCustomizableArray){
                go.renderer.material = this.WheelColorMaterial;
            }
        }
        
        foreach(GameObject go in TrucksArray){
            ApplyGameObjectColor(go,"_Color",color_,0);
        }

    }

    /// <summary>
    /// Expects one leading character followed by six hex digits. Substring(1) drops that first
    /// character before conversion.
    /// </summary>
    private Color getPrefColor(string pNameParam, Color pDefaultValue){
        if (PlayerPrefs.HasKey(pNameParam)){
            return HexToRGB(PlayerPrefs.GetString(pNameParam).Substring(1));
        }
        return pDefaultValue;
    }

    void  EnableAll ( GameObject[] goArray  ,   bool value_ ){
        foreach(GameObject go in goArray){
            go.SetActive(value_);
        }
    }

    /// <summary>
    /// Hides every active item, then shows array[value]. Passing value equal to array.Length leaves
    /// them all hidden.
    /// </summary>
    void  EnableOnlyOneItem (  int value  ,   GameObject[] array  ){
        foreach(GameObject go in array){
            if(go != null && go.activeSelf){
                go.SetActive(false);
            }
        }

        if(value != array.Length && array[value] != null){
            array[value].SetActive(true);
        }
    }

    private int getPrefInt(string pNameParam, int pDefaultValue){
        if (PlayerPrefs.HasKey(pNameParam)){
            return PlayerPrefs.GetInt(pNameParam);
        }
        return pDefaultValue;
    }

    private void ApplyTextureOn(GameObject[] gameObjects,Texture pText,int index){
        foreach(GameObject go in gameObjects){
            if (go != null && go.renderer != null){
                go.renderer.materials[index].mainTexture = pText;
            }
        }
    }
    
    private void ApplyGameObjectColor(GameObject pGameObject,string pNameColor, Color pColor,int pInt){
        if (pGameObject != null && pGameObject.renderer != null){
            pGameObject.renderer.materials[pInt].SetColor(pNameColor, pColor);
        }
    }

    /// <summary>
    /// Each pair of characters is one channel: the high digit times 16 plus the low digit, divided
    /// by 255, with alpha fixed at 1. Example: "FF8000" gives r = (15 + 15*16)/255 = 1, g = (0 +
    /// 8*16)/255 ≈ 0.502 and b = 0.
    /// </summary>
    public static Color HexToRGB(string color) {
        float r = (HexToInt(color[1]) + HexToInt(color[0])*16.0f) / 255.0f;
        float g = (HexToInt(color[3]) + HexToInt(color[2])*16.0f) / 255.0f;
        float b = (HexToInt(color[5]) + HexToInt(color[4])*16.0f) / 255.0f;
        
        Color theColor = new Color();
        theColor.r = r;
        theColor.g = g;
        theColor.b = b;
        theColor.a = 1;
        return theColor;
    }
    
    private static int HexToInt(char hexChar) {
        // Only digits and uppercase A to F are recognised. Any other character, lowercase letters
        // included, returns -1.
        switch (hexChar) {
        case '0' : return 0;
        case '1' : return 1;
        case '2' : return 2;
        case '3' : return 3;
        case '4' : return 4;
        case '5' : return 5;
        case '6' : return 6;
        case '7' : return 7;
        case '8' : return 8;
        case '9' : return 9;
        case 'A' : return 10;
        case 'B' : return 11;
        case 'C' : return 12;
        case 'D' : return 13;
        case 'E' : return 14;
        case 'F' : return 15;
        default: return -1;
        }
    }
    
    private bool getPrefBool(string pNameParam, bool pDefaultValue){
        if (PlayerPrefs.HasKey(pNameParam)){
            string tValue = PlayerPrefs.GetString(pNameParam);
            if(tValue == "true"){
                return true;
            }else{
                return false;
            }
        }
        return pDefaultValue;
    }

    /////////// EVENT DEFAULTD
    public void TriggerSwipeUpEvent(){
        // A trick starts only when no clip is playing, so a swipe made during a trick is dropped,
        // not queued.
        if (!animation.isPlaying) {
            // Random.Range with int bounds excludes the upper bound, so the index stays within 0
            // to animsSwipe.Length - 1.
            int tIndex = Random.Range(0,animsSwipe.Length);
            animation.Play(animsSwipe[tIndex]);
        }
    }
    
    /// <summary>
    /// Swipe down draws from the same animsSwipe list as swipe up.
    /// </summary>
    public void TriggerSwipeDownEvent(){
        if (!animation.isPlaying) {
            int tIndex = Random.Range(0,animsSwipe.Length);
            animation.Play(animsSwipe[tIndex]);
        }
    }
    
    private void TriggerSlice(EventBase e){
        if (!animation.isPlaying) {
            animation.Play("Tranche");
        }
    }
    
    void TriggerTail(EventBase e){
        if (!animation.isPlaying) {
            animation.Play("Tail");
        }
    }
    
    void TriggerDos(EventBase e){
        if (!animation.isPlaying) {
            animation.Play("Dos");
        }
    }
    
    private void TriggerRampe(EventBase e){
        if (!animation.isPlaying) {
            // The ramp event picks from animsRampe the same way, with the same no-overlap guard.
            int tIndex = Random.Range(0,animsRampe.Length);
            animation.Play(animsRampe[tIndex]);
        }
    }

    public override void ReloadEvent(int cam_){

    }
}
