/*
 * Toggles a group of scene objects on and off, by click or through TriggerEvent, with a 0.4 second
 * lockout between toggles. It also switches the first two textured objects between a glow material
 * and a dark material to match. Each frame it polls InitScene for the active ambient. When that
 * value changes, a positive ambient switches everything on and zero or below switches it off,
 * overriding the last touch. The stored ambient decides whether the day flags or the night flags
 * choose which textured objects follow.
 */
using UnityEngine;

public class SwitchPusher : TouchBaseClass {
    public GameObject[] listObjects;
    private bool isActive = false;
    /// <summary>
    /// Seconds left before another toggle is accepted. Update counts it down and OnMouseDown resets
    /// it to timerSimple.
    /// </summary>
    private float timerCount = 0;
    private float timerSimple = 0.4f;

    public GameObject[] objectTextured;
    public Material matGlow;
    public Material matDark;

    public bool object1ActiveByDay = true;
    public bool object2ActiveByDay = true;
    public bool object1ActiveByNight = true;
    public bool object2ActiveByNight = true;
    /// <summary>
    /// Last ambient value read from InitScene. 0 makes EnableTexture use the ByDay flags; any other
    /// value makes it use the ByNight flags.
    /// </summary>
    private int lastAmbient = 0;

    private InitScene initscene;

    void Start(){
        EnableAll(listObjects,isActive);
        EnableTexture(isActive);
        // Needs an object tagged InitScene that carries an InitScene component, because
        // TestAmbientChange uses it from the first Update onward.
        GameObject lInitScene = GameObject.FindGameObjectWithTag ("InitScene");
        initscene = lInitScene.GetComponent<InitScene> ();
    }

    // Update is called once per frame
    void Update () {
        if (timerCount >= 0) {
            timerCount -= Time.deltaTime;
        }

        TestAmbientChange ();
    }

    public override void TriggerEvent() {
        OnMouseDown ();
    }

    void OnMouseDown(){
        if (timerCount <= 0) {
            isActive = !isActive;
            EnableAll(listObjects,isActive);
            timerCount = timerSimple;
            if(objectTextured != null){
                EnableTexture(isActive);
            }
        }
    }

    void EnableAll(GameObject[] goArray, bool value_){
        foreach(GameObject go in goArray){
            go.SetActive(value_);
        }
    }
    
    /// <summary>
    /// Only indexes 0 and 1 of objectTextured can be restyled, and later entries are left alone.
    /// Example: at night with object1ActiveByNight false, only the second object changes material.
    /// </summary>
    void EnableTexture(bool isActive_){
        int i = 0;
        if (isActive_) {
            foreach(GameObject go in objectTextured){
                if(lastAmbient == 0){
                    if((i == 0 && object1ActiveByDay) || (i == 1 && object2ActiveByDay))
                        ApplyMaterialTo(go,matGlow);
                }else{
                    if((i == 0 && object1ActiveByNight) || (i == 1 && object2ActiveByNight))
                        ApplyMaterialTo(go,matGlow);
                }
                i++;
            }
        }else{
            foreach(GameObject go in objectTextured){
                if(lastAmbient == 0){
                    if((i == 0 && object1ActiveByDay) || (i == 1 && object2ActiveByDay))
                        ApplyMaterialTo(go,matDark);
                }else{
                    if((i == 0 && object1ActiveByNight) || (i == 1 && object2ActiveByNight))
                        ApplyMaterialTo(go,matDark);
                }
                i++;
            }
        }
    }
    
    private void ApplyMaterialTo(GameObject go,Material pMat){
        if (go.renderer != null){
            go.renderer.material = pMat;
        }
    }

    public void TestAmbientChange(){
        int tempAmbient = initscene.GetActiveAmbient();

        if (tempAmbient != lastAmbient){
            Debug.Log("############## ReloadEvent " + gameObject.name + " ################");
            Debug.Log("tempAmbient= " + tempAmbient);
            Debug.Log("lastAmbient= " + lastAmbient);
            Debug.Log("---> Changing !!");
            
            // lastAmbient is written only after EnableTexture runs, so the material pass in this
            // block still picks the flags of the previous ambient.
            if(tempAmbient <= 0){
                isActive = false;
                EnableAll(listObjects,isActive);
                if(objectTextured != null){
                    EnableTexture(isActive);
                }
            }else{
                isActive = true;
                EnableAll(listObjects,isActive);
                if(objectTextured != null){
                    EnableTexture(isActive);
                }
            }
            
            lastAmbient = tempAmbient;
        }
        
    }
}
