/*
 * Eases this object's rotation toward a quaternion built from the target's components. When the
 * target and constraint quaternions built here are more than limitAngle degrees apart, it eases
 * toward the constraint's rotation instead.
 */
using UnityEngine;

public class RotationConstraint_bak : MonoBehaviour {

    public Transform target;
    public Transform constraint;

    public float limitAngle = 0;

    private bool smooth = false;

    public float damping = 6.0f;
    public float dampingLow = 6.0f;

    public float coefForce = 0.5f;

    public bool xActive = true;
    public bool yActive = true;
    public bool zActive = true;
    public bool wActive = true;

    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
        
        // Each component defaults to this object's own value. An enabled axis takes the target and
        // constraint values instead, with x scaled by coefForce and y negated and scaled. Example:
        // with coefForce 0.5, a target.rotation.y of 0.4 gives targetY -0.2.
        float targetX = transform.rotation.x;
        float constraintX = transform.rotation.x;

        float targetY = transform.rotation.y;
        float constraintY = transform.rotation.y;

        float targetZ = transform.rotation.z;
        float constraintZ = transform.rotation.z;

        float targetW = transform.rotation.w;
        float constraintW = transform.rotation.w;

        if(xActive){
            targetX = target.rotation.x * coefForce;
            constraintX = constraint.rotation.x * coefForce;
        }

        if(yActive){
            targetY = -target.rotation.y * coefForce;
            constraintY = -constraint.rotation.y * coefForce;
        }

        if(zActive){
            targetZ = target.rotation.z;
            constraintZ = constraint.rotation.z;
        }

        if(wActive){
            targetW = target.rotation.w;
            constraintW = constraint.rotation.w;
        }
        

        Quaternion targetRota = new Quaternion(targetX,targetY,targetZ,targetW);
        Quaternion constraintRota = new Quaternion(constraintX,constraintY,constraintZ,constraintW);

        // With limitAngle left at 0, only matching quaternions take the first branch. Otherwise
        // the full, unscaled constraint rotation is followed at dampingLow.
        if(Quaternion.Angle(targetRota,constraintRota) <= this.limitAngle){
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRota, Time.deltaTime * damping);   
        }else{
            smooth = true;
            transform.rotation = Quaternion.Slerp(transform.rotation, constraint.rotation, Time.deltaTime * dampingLow);   
        }

        if(Quaternion.Angle(transform.rotation,targetRota) <= 3){
            smooth = false;
        }

    }
}
