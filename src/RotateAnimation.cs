/*
 * Spins the object about its y axis at speedRotation degrees per second times SwipeVelocity. A
 * horizontal swipe changes that multiplier, and LateUpdate eases it back to 1.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour
{
	public int speedRotation;
	[HideInInspector]
	public bool swipeIsAllow;
	private Quaternion defaultAngle;
	private Vector3 currentAngle;
	private float SwipeVelocity;
	private string SwipeDirection;

	void Awake ()
	{	
		defaultAngle=transform.rotation;
		currentAngle = Vector3.zero;
	}
	
	void Start ()
	{
		SingleBehaviour<EventManager>.instance.RegisterHandler (SingleBehaviour<EventManager>.instance.EVENT_LIST ["swipe"], SwipeCmd);
	}
	
	void SwipeCmd (EventBase e)
	{
		// Swipes are ignored while the multiplier is outside -7 to 7. A Velocity of 3000 takes it
		// from 1 to -2, which reverses the spin.
		if (SwipeVelocity < 7 && SwipeVelocity > -7 && e.GetParamValue<string> ("Side", string.Empty) != "down" && e.GetParamValue<string> ("Side", string.Empty) != "up" && swipeIsAllow) {
			
			SwipeVelocity -= e.GetParamValue<float> ("Velocity", 1) / 1000;
			SwipeDirection = e.GetParamValue<string> ("Side", string.Empty);
		}
	}
	
	void OnDisable ()
	{
		
		InitObjectAngle ();
	}
	
	void OnEnable ()
	{
		InitObjectAngle ();
	}
	
	void InitObjectAngle ()
	{
		// Enabling and disabling both restore the rotation saved in Awake and the normal speed.
		SwipeVelocity = 1;
		SwipeDirection = null;
		transform.rotation = defaultAngle;
	}
	
	void LateUpdate ()
	{
		if (swipeIsAllow) {
			
			if (SwipeDirection == "right" && SwipeVelocity < 1) {
				// Clamping to exactly 1 lets the last branch match and clear the direction.
				SwipeVelocity = Mathf.Min (SwipeVelocity + Time.deltaTime * 5, 1);
			} else if (SwipeDirection == "left" && SwipeVelocity > 1) {
				SwipeVelocity = Mathf.Max (SwipeVelocity - Time.deltaTime * 5, 1);
			} else if (!string.IsNullOrEmpty (SwipeDirection) && SwipeVelocity == 1) {
				SwipeDirection=null;
			}
		}
		
		currentAngle.y=Time.deltaTime * speedRotation * SwipeVelocity;
		
		transform.Rotate (currentAngle);
	}
}
