/*
 * Moves an object between two or three target points, switching target every 20 to 22 seconds and
 * turning to face the current one. Awake reads the targets and starts the repeating SetTarget.
 * LateUpdate either eases the position toward the target or walks forward at speed. A click
 * doubles the speed, which then decays back to its starting value.
 */
using UnityEngine;

public class MoveToTarget : MonoBehaviour {
    private const float SMOOTH_TIME = 5.0f;
    
    public float speed = 1.0f;
    public float damping = 6.0f;
    private Vector3 target;
    public Transform firstTarget;
    public Transform secondTarget;
    public Transform thirdTarget;
    private int countTarget = 2;
    
    private float setSpeed;
    
    public bool LockX = false;
    public bool LockY = false;
    public bool LockZ = false;
    
    public bool RotateOnTouch = false;
    public bool useSmoothing = false;
    
    
    private Transform thisTransform;
    private Vector3 velocity;
    private int count = 0;
    // Use this for initialization
    void Awake () {
        if(secondTarget == null){
            Debug.LogError("You must choose a second target for " + gameObject.name);
        }
        
        // A third target lengthens the cycle from first, second, first to first, second, third,
        // first.
        if(thirdTarget != null)
            countTarget = 3;
        
        setSpeed = speed;
        thisTransform = this.transform;
        target = firstTarget.position;
        velocity = new Vector3(0.1f, 0.1f, 0.1f) * speed;
        
        // The repeat interval is drawn once here, between 20 and 22 seconds, and stays fixed
        // afterwards.
        InvokeRepeating("SetTarget",Time.deltaTime,20.0f + Random.value*2);
    }
    
    // Update is called once per frame
    void LateUpdate () {
        Vector3 aimPos = Vector3.zero;
        
        if(useSmoothing){
            aimPos.x = Mathf.SmoothDamp (thisTransform.position.x, target.x, ref velocity.x, SMOOTH_TIME);
            aimPos.y = Mathf.SmoothDamp (thisTransform.position.y, target.y, ref velocity.y, SMOOTH_TIME);
            aimPos.z = Mathf.SmoothDamp (thisTransform.position.z, target.z, ref velocity.z, SMOOTH_TIME);
            if(LockX)
                aimPos.x = thisTransform.position.x;
            if(LockY)
                aimPos.y = thisTransform.position.y;
            if(LockZ)
                aimPos.z = thisTransform.position.z;
            
            // Vector3.Slerp clamps its factor to 1, and Time.time passes 1 after the first second.
            // From then on the position jumps straight to the smoothed aimPos.
            transform.position = Vector3.Slerp (transform.position, aimPos, Time.time);
        }else{
            transform.Translate(Vector3.forward*speed*Time.deltaTime);
        }
        
        // look at the target
        Quaternion rotation = Quaternion.LookRotation(target - thisTransform.position);
        thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, rotation, Time.deltaTime * damping);
        // Speed decays by 0.5 per second until it reaches or just passes below setSpeed. Example:
        // a speed of 1 becomes 2 after one tap and returns in about 2 seconds.
        if(setSpeed < speed){
            speed -= Time.deltaTime*0.5f;
        }
    }  
    
    
    void OnCollisionEnter(Collision col){
        if(col.gameObject.tag == "Wall"){
            transform.Rotate(0,180,0);
        }
    }
    
    void SetTarget(){
        
        if(count == 0){
            ChangeTarget(secondTarget.position);
            count = count + 1;
        }else if(count == 1){
            if(countTarget == 2){
                ChangeTarget(firstTarget.position);
                count = 0;
            }else if(countTarget == 3){
                count = count + 1;
                ChangeTarget(thirdTarget.position);
            }
            
        }else if(count == 2){
            ChangeTarget(firstTarget.position);
            count = 0;
        }
    }
    
    void OnMouseDown(){
        if(RotateOnTouch)
            this.transform.Rotate(0,20,0);
        // velocity is the running state SmoothDamp updates, so doubling it gives only a brief push
        // in smoothing mode.
        velocity *= 2.0f;
        speed *= 2.0f;
    }
    
    void ChangeTarget(Vector3 v){
        target = v;
    }
}
