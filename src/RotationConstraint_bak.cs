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
        // with coefForce 0.5, a target.rotation.y of 0.4 gives ptvy -0.2.
        float ptvx = transform.rotation.x;
        float ptcx = transform.rotation.x;

        float ptvy = transform.rotation.y;
        float ptcy = transform.rotation.y;

        float ptvz = transform.rotation.z;
        float ptcz = transform.rotation.z;

        float ptvw = transform.rotation.w;
        float ptcw = transform.rotation.w;

        if(xActive){
            ptvx = target.rotation.x * coefForce;
            ptcx = constraint.rotation.x * coefForce;
        }

        if(yActive){
            ptvy = -target.rotation.y * coefForce;
            ptcy = -constraint.rotation.y * coefForce;
        }

        if(zActive){
            ptvz = target.rotation.z;
            ptcz = constraint.rotation.z;
        }

        if(wActive){
            ptvw = target.rotation.w;
            ptcw = constraint.rotation.w;
        }
        

        Quaternion targetRota = new Quaternion(ptvx,ptvy,ptvz,ptvw);
        Quaternion constraintRota = new Quaternion(ptcx,ptcy,ptcz,ptcw);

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
