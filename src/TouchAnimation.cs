/*
 * Sets the Animator's Action flag when the touch_start event fires, and can also play a particle
 * system and send ChangeTarget with the camera position. Update clears the flag after timer
 * seconds or when the InitState transition is running.
 */
using UnityEngine;

public class TouchAnimation : MonoBehaviour
{

	private Animator animator;
	public GameObject particleEmitter;
	public float timer = 5;
	public float delay = 2;
	public bool GoToCamera;
	private ParticleSystem particle;
	private bool count;
	private float setTimer;
	
	void Start ()
	{
		SingleBehaviour<EventManager>.instance.RegisterHandler ("touch_start", OnMouseDown);

		setTimer = timer;
		
		animator = this.gameObject.GetComponent<Animator> ();
		if (particleEmitter) {
			particle = particleEmitter.particleSystem;
		}
	}

	void Update ()
	{
		if (animator.GetAnimatorTransitionInfo (0).IsUserName ("InitState")) {
			animator.SetBool ("Action", false);
		}
		
		if (count) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				count = false;
				// Restores the countdown from the value saved in Start, ready for the next touch.
				timer = setTimer;
				animator.SetBool ("Action", false);
			}
		}
	}
	
	void OnMouseDown (EventBase e)
	{
		
		animator.SetBool ("Action", true);
		
		if (GoToCamera) {
			this.SendMessage ("ChangeTarget", Camera.main.transform.position);
		}
		
		if (particle) {
			particle.Play ();
		}
		
		count = true;
	}
}
