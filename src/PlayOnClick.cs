/*
 * Plays this object's animation, its particles and other objects' animations when clicked or
 * triggered, but only while the camera number set through ReloadEvent matches myCam. A click
 * starts two countdowns that Update reads. timeLeftTotal blocks further clicks through isPlaying
 * for durationNormalAnim seconds. timeLeft fires the 'last' emitters and systems once,
 * timeRemaining seconds later. With animationWorkOnce, the object's own animation plays once until
 * reloadAnim or rewindAnim clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class SoundAnimation
{
	public string name;
	public AnimationClip animationClip;
	public AudioClip audioClip;

	public SoundAnimation ()
	{
	}
}
// class to play a particle system and an animation when clicked.

[RequireComponent (typeof(Collider))]
[RequireComponent (typeof(Animation))]
[AddComponentMenu ("DALRIREL/Interaction/Play")]
public  class PlayOnClick : TouchBaseClass
{


	public List<GameObject> particleEmitters;
	public List<GameObject> particleSystems;
	public List<GameObject> stuffToAnimate;
	
	/// <summary>
	/// Components cached in Awake from the GameObject lists; objects without the component are
	/// skipped.
	/// </summary>
	private List<ParticleEmitter> _particles;
	private List<ParticleSystem>  _systems;
	
	
	public bool triggerOwnAnim = true;
	public bool ClearParticulesOnClick = true;
	//4 camera
	public int myCam=1;
	
	//animation to work only once.
	public List<GameObject> particleSystemsLast;
	List<ParticleSystem> _systemsLast;

	public bool animationWorkOnce;
	bool already;

	public GameObject lastStuffToAnimate;
	public List<GameObject> lastStuffToEmit;
	List<ParticleEmitter> _particlesLast;
	
	
	float timeLeft;
	/// <summary>
	/// True from a click until the delayed 'last' effects have fired, so they fire once per click.
	/// </summary>
	bool  timeElapsed;
	public float timeRemaining = 60;
	
	// validez anim;
	public float durationNormalAnim=1.5f;
	float timeLeftTotal;
	bool isPlaying;
	
	// validez emmiter;
	public float durationNormalEmitter=1.5f;
	float timeLeftEmitter;
	bool isPlayingEmitter;
	private int CurrentCam=1;

	public bool isAnimaton=true; 


	public GameObject stuffToDisappear;

	void Awake ()
	{
		_particles = new List<ParticleEmitter>();
		foreach (GameObject obj in particleEmitters){if(obj.GetComponent<ParticleEmitter>()!=null){_particles.Add(obj.GetComponent<ParticleEmitter>());}}
		foreach (ParticleEmitter pe in _particles){pe.ClearParticles();}

		_particlesLast = new List<ParticleEmitter> ();
		foreach (GameObject obj in lastStuffToEmit){if(obj.GetComponent<ParticleEmitter>()!=null){_particlesLast.Add(obj.GetComponent<ParticleEmitter>());}}
		foreach (ParticleEmitter pe in _particlesLast){pe.ClearParticles();}

		_systemsLast = new List<ParticleSystem> ();
		foreach (GameObject obj in particleSystemsLast){if(obj.GetComponent<ParticleSystem>()!=null){_systemsLast.Add(obj.GetComponent<ParticleSystem>());}}
		
		_systems = new List<ParticleSystem>();
		foreach (GameObject obj in particleSystems){if(obj.GetComponent<ParticleSystem>()!=null){_systems.Add(obj.GetComponent<ParticleSystem>());}}
		
	}

	void Update ()
	{
		// With timeRemaining 60, the last effects play on the first frame after 60 seconds have
		// passed since a click. At startup timeLeft is 0 and timeElapsed is false, so nothing
		// fires.
		if(timeLeft >= 0)
		{
			timeLeft -= Time.deltaTime;
		}
		else
		{
			if(timeElapsed)
			{
				foreach (ParticleEmitter pe in _particlesLast)
				{
					pe.Emit ();
				}
				
				foreach (ParticleSystem ps in _systemsLast)
				{
					if (!ps.isPlaying) {ps.Play ();}
				}
			}
			
			timeElapsed = false;
		}

		// Final Animation.
		if(timeLeftTotal >= 0)
		{
			timeLeftTotal -= Time.deltaTime;
		}
		else if(isPlaying)
		{
			// Ends the cooldown, for example 1.5 seconds after a click with the default
			// durationNormalAnim.
			isPlaying = false;
		}
	}

	public override void MouseDoubleEvent()
	{
	}
	
	public override void TriggerEvent()
	{
		OnMouseDown();
	}

	// Start the animation and particles.
	void OnMouseDown ()
	{
		Debug.Log (this.gameObject.name+" : OnMouseDown()");
		// With isAnimaton off the cooldown is ignored, so every click replays.
		if (!isAnimaton) {isPlaying=false;}

		if (!isPlaying&&CurrentCam==myCam)
		{

			if(triggerOwnAnim&&!already)
			{
				foreach (AnimationState state in animation)
				{
					state.time = 0f;
					state.speed = 1;
					animation.Play();
				}
				if(animationWorkOnce){already=true;}

				isPlaying=true;
				timeLeft = timeRemaining;
				timeElapsed = true;
			}

			foreach (ParticleEmitter pe in _particles)
			{
				// Clearing runs over all emitters before any of them emit, so with
				// ClearParticulesOnClick the old particles are removed and a fresh burst follows.
				if(ClearParticulesOnClick) {pe.ClearParticles ();}
			}
			
			foreach (ParticleEmitter pe in _particles)
			{
				pe.Emit ();
			}
			
			foreach (ParticleSystem ps in _systems)
			{
				if(ps!=null){ps.Play ();}
			}
			
			// Plays the clip named Asteroid_Animation on each listed object from its start.
			foreach (GameObject obj in stuffToAnimate){obj.animation.Rewind ();obj.animation.Play ("Asteroid_Animation");}
			if(stuffToDisappear!=null){stuffToDisappear.transform.renderer.enabled=false;}
			if(animationWorkOnce){already=true;}

			timeLeft = timeRemaining;
			timeElapsed = true;
			
			isPlaying=true;
			timeLeftTotal=durationNormalAnim;
		}
	}

	// reload each animation.
	public override void ReloadEvent (int currentCam_)
	{
		CurrentCam = currentCam_;

		// Rewinds the other objects' animations and shows stuffToDisappear again, undoing a
		// click's visible effects for the new camera.
		foreach (GameObject obj in stuffToAnimate)	{obj.animation.Rewind ();}

		if(animationWorkOnce)
		{
			reloadAnim(currentCam_);
		}

		if(stuffToDisappear!=null){stuffToDisappear.transform.renderer.enabled=true;}
	}

	public override void RayCaster (Vector3 pos_)
	{
	
	}
	// reload once animation.
	public void reloadAnim(int currentCam_)
	{
		foreach (AnimationState state in animation)
		{
			state.time = 0f;
			// Speed 0 with time 0 holds the animation on its first frame.
			state.speed = 0;
			animation.Play();
			already=false;
		}
	}
	public void rewindAnim(Animation animation_,bool pValue){
		foreach (AnimationState state in animation_) {
			
			// false freezes the animation at its first frame and allows a replay; true rewinds it
			// at normal speed and marks it as already played.
			if(!pValue)
			{
				state.time = 0f;
				state.speed = 0;
				animation_.Play();
				already=false;
			}
			else{
				state.time = 0f;
				state.speed = 1;
				already=true;
			}
			
			
		}

	}

}
