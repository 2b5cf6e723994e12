/*
 * Places this object each frame at the target's position plus per-axis offsets.
 */
using UnityEngine;

public class PositionConstrain : MonoBehaviour {
    
    public bool LockX = false;
    public bool LockY = false;
    public bool LockZ = false;
    
    public Transform target;
    
    public float offsetX = 0.0f;
    public float offsetY = 0.0f;
    public float offsetZ = 0.0f;
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
        
        // Locked axes are not kept where they were; they stay at 0 from aimPos. Example: with
        // LockY on and the target at y 5, this object sits at world y 0.
        Vector3 aimPos = Vector3.zero;
        if(!LockX){
            aimPos.x = target.position.x + offsetX;
        }
        
        if(!LockY){
            aimPos.y = target.position.y + offsetY;
        }
        
        if(!LockZ){
            aimPos.z = target.position.z + offsetZ;
        }
        
        transform.position = aimPos;
    }
}
