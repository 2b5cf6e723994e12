/*
 * Routes vertical swipes to the skateboard of the current camera view. ReloadEvent stores the
 * camera index, and selectSkate maps 0 to 4 onto skate1 to skate5. Slide then asks that board's
 * SkateAnimation to play a swipe trick.
 */
using UnityEngine;

public class SlideManager : TouchBaseClass {
    public GameObject skate1;
    public GameObject skate2;
    public GameObject skate3;
    public GameObject skate4;
    public GameObject skate5;
    
    private GameObject skateActive;

    private int cameraIndex;

    private void Awake(){
        selectSkate();
    }

    public void Slide (EventBase e)
    {
        // Velocity is read and logged but plays no part in choosing the trick.
        double velocity = e.GetParamValue<double>("Velocity", 0);
        string side;
        if (e.TryGetParamValue("Side", out side))
        {
            Debug.Log(string.Format("side found: {0}", side));
            Debug.Log(string.Format("velocity found: {0}", velocity));
        }
        
        // Only "up" and "down" reach the board; "left", "right" and any other side do nothing.
        if(side != "left" && side != "right" && skateActive != null){
            SkateAnimation skateAnimation = skateActive.GetComponent<SkateAnimation>();
            if(side == "up"){
                skateAnimation.TriggerSwipeUpEvent();
            } else if (side == "down"){
                skateAnimation.TriggerSwipeDownEvent();
            }
        }
    }

    public override void ReloadEvent(int currentCam_){
        this.cameraIndex = currentCam_;
        selectSkate();
    }

    private void selectSkate(){
        // An index outside 0 to 4 keeps the board selected before. Awake runs with index 0, so
        // skate1 is chosen first.
        switch(this.cameraIndex){
            case 0:
                skateActive = skate1;
            break;
            case 1:
                skateActive = skate2;
            break;
            case 2:
                skateActive = skate3;
            break;
            case 3:
                skateActive = skate4;
            break;
            case 4:
                skateActive = skate5;
            break;
        }
    }
}
