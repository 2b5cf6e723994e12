/*
 * Makes the active eye objects follow the constraint's local rotation, but only while that
 * rotation stays within limitAngle degrees of origin. Origin is the local rotation of the last
 * active eye at Start. Beyond that angle the eyes hold their last pose.
 */
using UnityEngine;

public class RotationConstraint : MonoBehaviour {
    
    public Transform target;
    public Transform constraint;
    public GameObject[] eyes;

    Quaternion origin;

    public float limitAngle = 90.0f;

    void Start(){
        foreach(GameObject go in eyes){
            if(go.activeSelf)
                origin = go.transform.localRotation;  
        }
    }


    void Update(){
        if(Quaternion.Angle(constraint.localRotation, origin) <= this.limitAngle){
            foreach(GameObject go in eyes){
                if(go.activeSelf)
                    go.transform.localRotation = Quaternion.Slerp(go.transform.localRotation, constraint.localRotation, 0.7f);  
            }

        }
    }


    
}
