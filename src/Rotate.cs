/*
 * Spins the object about its local downward axis at speed degrees per second while isEnabled is
 * true; SetRotation switches the spin on or off.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public bool isEnabled = false;
    public float speed = 10.0f;

    // Update is called once per frame
    void Update () {
        if(isEnabled){
            transform.Rotate(Vector3.down * Time.deltaTime * speed);
        }
    }


    public void SetRotation(bool opt){
        this.isEnabled = opt;
    }
}
