/*
 * Drives a navmesh character through a queue of BrainEvent actions, taken one at a time in Update.
 * EventManager handlers registered in Awake call StopAll to clear the queue, then append a new
 * sequence, usually an action followed by a move and a rotation back to the current entry of
 * activeTargets. Update decides when the running event is finished, by distance, angle, queue head
 * or countdown. It then pops the next event or falls back to a 7-second idle, starts or stops
 * navigation, runs the event's callback and pushes its state into the Animator. LateUpdate turns
 * the character during rotation events and starts particle systems after a delay that the
 * callbacks set.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("DALRIREL/Default/CharaBrain")]
public class CharaBrain : TouchBaseClass {

	public enum STATE{
		Idle,
		Walk,
		Tickle,
		Attack,
		Sleep,
		Stand,
		Farting,
		Drinking,
		Shake,
		Wakeup
	}

	STATE _state;
	/// <summary>
	/// Writes every Animator bool so that only the one matching the new state is true; switching
	/// into Walk from another state also re-enables the NavMeshAgent.
	/// </summary>
	public STATE state {
		get {
			return _state;
		}
		set{
			if(_state != value && value == STATE.Walk){
				_navAgent.enabled = true;
			}else{
			}
			_anim.SetBool ("idle", value == STATE.Idle);
			_anim.SetBool ("walk", value == STATE.Walk);
			_anim.SetBool ("sleep", value == STATE.Sleep);
			_anim.SetBool("tickle",value == STATE.Tickle);
			_anim.SetBool("stand",value == STATE.Stand);
			_anim.SetBool("fart",value == STATE.Farting);
			_anim.SetBool("drink",value == STATE.Drinking);
			_anim.SetBool("shake",value == STATE.Shake);
			_anim.SetBool("sleep",value == STATE.Sleep);
			_anim.SetBool("wakeup",value == STATE.Wakeup);
			_anim.SetBool("attack",value == STATE.Attack);
			_state = value;
		}
	}
	
	public STATE GetState(){
		return _state;
	}
	/// <summary>
	/// Assigns the backing field only, so unlike the state property it leaves the Animator
	/// parameters and the NavMeshAgent untouched.
	/// </summary>
	public void SetState(STATE	state_){
		_state = state_;
	}

	public float charSpeed = 10.0f;
	public float angularSpeed=2.0f;
	public float angularSensitivity=7.0f;
	public float pathFinderReachDistance=0.1f;

	private NavMeshAgent _navAgent;
	private Animator _anim;
	private AnimatorStateInfo currentBaseState;

	public int camSetDefault=0;
	public Transform[] targets;
	public Transform[] targets2;
	/// <summary>
	/// Either targets or targets2, chosen from camSetDefault; currentTarget indexes this array, so
	/// it must be in range for whichever set is active.
	/// </summary>
	private Transform [] activeTargets;
	public Transform targeDrink;
	private int currentTarget = 0; 
	public int firstTarget = 0;
	private int lastTarget;

	private int idleState = Animator.StringToHash("Base Layer.Idle");
	private float quickDuration=0.5f;
	private float quickTimeLeft;
	private bool quickTimeElapsed=true;


	private bool isOnStarter=true;
	private bool isDestinationWaiting  = false;
	private bool directionReajustement=false;
	private Transform OrientationRef;

	/// <summary>
	/// One queued action: name selects how Update tests completion and whether navigation starts,
	/// location is the destination or orientation, callback runs once when the event starts, and a
	/// positive duration caps its run time in seconds (-1 means no cap).
	/// </summary>
	public class BrainEvent{
		public string name;
		public Transform location;
		public System.Action  callback;
		public float duration;
		public CharaBrain.STATE  state;
		public BrainEvent( string name_,CharaBrain.STATE  state_,Transform location_, System.Action callback_ =null, float duration_=-1 ){
			name=name_;
			location=location_;
			callback=callback_;
			duration=duration_;
			state=state_;
		}
	}

	/// <summary>
	/// Pending events in order; index 0 is the next to run.
	/// </summary>
	List<CharaBrain.BrainEvent> arrayBrainEvents;
	CharaBrain.BrainEvent brainEventRunning;

	public float timeBeforeToSleep=25.0f;
	private float timeBeforeToSleepTimer = 0;

	List<CharaBrain.BrainEvent> idleActions;

	/// <summary>
	/// Remaining seconds of the running event's duration, counted down in Update.
	/// </summary>
	private float timerCurrent=0;

	public bool sleepingActive = true;
	private bool isCurrentActionFinished = true;
	private bool FinalPosChecked = true;

	public GameObject[] particuleSystems;
	private float particuleTimer = 0;
	/// <summary>
	/// particuleTimers[i] is the delay before particuleSystems[i] plays; ActionFart uses index 0
	/// and ActionSleep index 1, so both arrays need at least two entries.
	/// </summary>
	public float[]particuleTimers;
	private GameObject particuleWaiting;
	private GameObject particuleRunning;

	public float awayDuration;

	// Use this for initialization
	void Awake () {

		_navAgent = GetComponent<NavMeshAgent>();
		_anim = GetComponent<Animator>();

		if (camSetDefault==0){
			activeTargets=targets;}
		else{
			activeTargets=targets2;}

		// Pool that ActionIdleRandom picks from; with this single entry, each default idle is
		// followed by a 2.4-second Stand.
		idleActions = new List<CharaBrain.BrainEvent>{
			new CharaBrain.BrainEvent("idle",STATE.Stand, null,null,2.4f),
		};

		arrayBrainEvents= new List<CharaBrain.BrainEvent>{
		};

		SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("cat_farting", "cat_farting");
		SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("cat_drinking", "cat_drinking"); 
		SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("cat_tickling", "cat_tickling"); 
		SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("shake", "shake");
		SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("repeated_touch", "repeated_touch");
		SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("sleep","sleep");
		SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("cat_stand","cat_stand");
		SingleBehaviour<EventManager>.instance.EVENT_LIST.Add("cat_attention","cat_attention");
		
		
		SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["cat_farting"], TriggerFart);
		SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["cat_drinking"], TriggerDrink); 
		SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["cat_tickling"], TriggerTickle); 
		SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["repeated_touch"], TriggerAttack);
		SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["cat_stand"], TriggerStand);
		SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["shake"], TriggerShake);
		SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["cat_attention"], GotAttention);
		SingleBehaviour<EventManager>.instance.RegisterHandler(SingleBehaviour<EventManager>.instance.EVENT_LIST["sleep"], TriggerSleep);

		// Runs last because chaseCam needs arrayBrainEvents and activeTargets ready to queue the
		// move and rotation to the starting target.
		currentTarget = firstTarget;
		chaseCam ();
	}

	// Update is called once per frame
	void Update () 
	{
			timeBeforeToSleepTimer += Time.deltaTime; 
			// With timeBeforeToSleep at 25, after 25 seconds without a reset a 21-second sleep is
			// appended behind whatever is queued. The timer is not reset while sleepingActive is
			// false, so enabling sleeping later queues a sleep on the next frame.
			if (timeBeforeToSleepTimer >= timeBeforeToSleep && sleepingActive){
				timeBeforeToSleepTimer = 0f;
				arrayBrainEvents.Add(new CharaBrain.BrainEvent("sleep",STATE.Sleep, null,ActionSleep,21));
		}

		if (brainEventRunning!=null){
			switch (brainEventRunning.name){
				case "move":
					if (_navAgent.remainingDistance <= 0.05){
							isCurrentActionFinished = true;
					}
				break;
				// An idle ends early only when a non-idle event heads the queue. A sleep appended
				// by the timer waits behind the Stand idle that ActionIdleRandom queued, then cuts
				// that Stand short.
				case "idle":
					if (arrayBrainEvents.Count >0){
						if (arrayBrainEvents[0].name !="idle"){
							isCurrentActionFinished = true;
						}
					}
				break;
				case "rotation":
					if (Quaternion.Angle(transform.rotation,brainEventRunning.location.rotation)<=angularSensitivity){
							isCurrentActionFinished =true;
					}
				break;
			}
				// Timed events finish when the countdown runs out even if their name-specific test
				// has not passed; move and rotation carry -1, so they wait only for distance or
				// angle.
				if (brainEventRunning.duration>0){
					if (timerCurrent>0){
						timerCurrent -= Time.deltaTime;
					}else{
						isCurrentActionFinished =true;
					}
				}
		}else{
			isCurrentActionFinished = true;
		}

		if(isCurrentActionFinished){
			timerCurrent = 0;
			// Cleared before the callback runs so that ActionFart or ActionSleep can set up a
			// fresh pending particle for this event.
			particuleTimer =0;
			particuleWaiting = null;
			brainEventRunning = null;

			if(particuleRunning != null){
				particuleRunning.particleSystem.Stop();
			}
 
			if(arrayBrainEvents==null || arrayBrainEvents.Count == 0)
			{
				// faire les ptit action bonus de base 
				brainEventRunning = new CharaBrain.BrainEvent("idle",STATE.Idle,null, ActionIdleRandom,7);
			}
			else
			{
				brainEventRunning = arrayBrainEvents[0];
				arrayBrainEvents.RemoveAt(0);
			}

			isCurrentActionFinished = false;
			// Only "move" drives the agent; every other event stops it, so a rotation turns on the
			// spot through LateUpdate.
			if(brainEventRunning.name=="move"){
				if (brainEventRunning.location!=null){
					Debug.Log(Time.time + " brainEventRunning.name = "+ brainEventRunning.name +" ,brainEventRunning.location.position= " + brainEventRunning.location.position);
					ActionMove(brainEventRunning.location.position);
				}
			}else{
				_navAgent.Stop();
			}
			
			if(brainEventRunning.callback != null)
			brainEventRunning.callback.Invoke();
			// Assigned after ActionMove, which already sets Walk, so the Animator ends up with the
			// event's own state.
			state = brainEventRunning.state;
			timerCurrent = brainEventRunning.duration;

			// An attack closes the iris and an idle opens it; other events leave the eyes as they
			// are.
			if (brainEventRunning.name == "attack"){
				LaunchEyesDilatation(PupilScale.IRIS_CLOSE);

			}else if(brainEventRunning.name =="idle"){
				LaunchEyesDilatation(PupilScale.IRIS_OPEN);
			}
		}
	
	}
	
	void LateUpdate() 
	{
		// Eases the rotation by a factor of Time.deltaTime*angularSpeed. At 60 fps with
		// angularSpeed 2.0, each frame covers about 3.3% of the remaining angle, until Update sees
		// it within angularSensitivity.
		if(brainEventRunning != null && brainEventRunning.name=="rotation")
		transform.rotation= Quaternion.Slerp(transform.rotation, brainEventRunning.location.rotation, Time.deltaTime*angularSpeed);
		
		// A particle set by a callback starts once its delay has run out. particuleRunning is kept
		// so that the next event or StopAll can stop it.
		if(particuleTimer > 0 && particuleWaiting != null){
			particuleTimer -= Time.deltaTime;
			if(particuleTimer <= 0)
			{
				particuleWaiting.particleSystem.Play();
				particuleRunning = particuleWaiting;
				particuleWaiting = null;
			}
		}
		

	}

	/// <summary>
	/// After StopAll, brainEventRunning is still set only when a wakeup is running, and then
	/// nothing is queued. A running sleep instead leaves a wakeup queued, with the walk back added
	/// behind it.
	/// </summary>
	private void chaseCam(){
		StopAll();
		string name="";
		if (brainEventRunning !=null){
			name = brainEventRunning.name;
		}
		if (name !="sleep" && name != "wakeup"){
			arrayBrainEvents.Add(new CharaBrain.BrainEvent("move", STATE.Walk,activeTargets[currentTarget],null,-1));
			arrayBrainEvents.Add(new CharaBrain.BrainEvent("rotation", STATE.Walk,activeTargets[currentTarget],null,-1));
		}
	}

	/// <summary>
	/// Walks to targeDrink, faces it, drinks for 3.2 seconds, then walks back; unlike the other
	/// triggers, it leaves timeBeforeToSleepTimer running.
	/// </summary>
	private void TriggerDrink(EventBase e)
	{
		StopAll();
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("move", STATE.Walk,targeDrink,null,-1));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("rotation", STATE.Walk,targeDrink,null,-1));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("drink", STATE.Drinking, null,ActionDrink,3.2f));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("move", STATE.Walk,activeTargets[currentTarget],null,-1));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("rotation", STATE.Walk,activeTargets[currentTarget],null,-1));
	}
	private void TriggerFart(EventBase e)
	{
		StopAll();
		timeBeforeToSleepTimer = 0f;
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("fart", STATE.Farting, null,ActionFart,0.9f));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("move", STATE.Walk,activeTargets[currentTarget],null,-1));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("rotation", STATE.Walk,activeTargets[currentTarget],null,-1));
	}
	private void TriggerTickle(EventBase e)
	{
		StopAll();
		timeBeforeToSleepTimer = 0f;
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("tickle", STATE.Tickle, null,null,9));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("move", STATE.Walk,activeTargets[currentTarget],null,-1));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("rotation", STATE.Walk, activeTargets[currentTarget],null,-1));
	}
	private void TriggerAttack(EventBase e)
	{
		// Repeated touches during a running attack are ignored, so the 2.5-second attack is not
		// restarted.
		if(brainEventRunning == null || brainEventRunning.name != "attack")
		{
			StopAll();
			timeBeforeToSleepTimer = 0f;
			arrayBrainEvents.Add(new CharaBrain.BrainEvent("attack",STATE.Attack ,null,ActionAttack,2.5f));
			arrayBrainEvents.Add(new CharaBrain.BrainEvent("move", STATE.Walk,activeTargets[currentTarget],null,-1));
			arrayBrainEvents.Add(new CharaBrain.BrainEvent("rotation",STATE.Walk ,activeTargets[currentTarget],null,-1));
		}
		
	}

	private void TriggerShake(EventBase e)
	{
		// A shake that is already running is not restarted.
		if(brainEventRunning == null || brainEventRunning.name!="shake")
		{
			StopAll();
			timeBeforeToSleepTimer = 0f;
			arrayBrainEvents.Add(new CharaBrain.BrainEvent("shake",STATE.Shake, null,null,3.32f));
			arrayBrainEvents.Add(new CharaBrain.BrainEvent("move", STATE.Walk,activeTargets[currentTarget],null,-1));
			arrayBrainEvents.Add(new CharaBrain.BrainEvent("rotation", STATE.Walk,activeTargets[currentTarget],null,-1));
		}
	}

	private void TriggerSleep(EventBase e)
	{
		if(sleepingActive){
			StopAll();
			string name="";
			if (brainEventRunning !=null){
				name = brainEventRunning.name;
			}
			// StopAll has already cleared a running sleep and queued a wakeup, so this check only
			// skips queueing while a wakeup is running.
			if (name !="sleep" && name != "wakeup"){
				arrayBrainEvents.Add(new CharaBrain.BrainEvent("sleep", STATE.Sleep, null,ActionSleep,6.5f));
			}
		}
	}
	
	private void TriggerStand(EventBase e)
	{
		StopAll();
		timeBeforeToSleepTimer = 0f;
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("stand", STATE.Stand, null,null,2.2f));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("move", STATE.Walk,activeTargets[currentTarget],null,-1));
		arrayBrainEvents.Add(new CharaBrain.BrainEvent("rotation", STATE.Walk,activeTargets[currentTarget],null,-1));
	}
	private void ActionDrink()
	{
	}
	private void ActionFart()
	{
		particuleTimer= particuleTimers[0];
		particuleWaiting =particuleSystems[0];
	}
	private void ActionAttack()
	{
	}
	private void ActionIdleRandom()
	{
		int rand = Random.Range(0, idleActions.Count);
		arrayBrainEvents.Add(idleActions[rand]);
	}
	
	private void ActionSleep()
	{
		particuleTimer= particuleTimers[1];
		particuleWaiting =particuleSystems[1];
	}
	
	/// <summary>
	/// Empties the queue and stops the agent, so the caller can append a fresh sequence.
	/// </summary>
	private void StopAll(){
		arrayBrainEvents.Clear();
		_navAgent.Stop();
		string name="";
		if (brainEventRunning !=null){
			name = brainEventRunning.name;
		}
		// A sleep is never cut off directly: a 5.3-second wakeup goes first, and whatever the
		// caller appends runs after it.
		if(name =="sleep")
		{
			arrayBrainEvents.Add(new CharaBrain.BrainEvent("wakeup",STATE.Wakeup , null,null,5.3f));
		}
		// A running wakeup is kept so it plays out; any other running event is dropped, and
		// isCurrentActionFinished makes the next Update start the queue head.
		if(name != "wakeup")
		{
			brainEventRunning  = null;
			timerCurrent        = -1;
			isCurrentActionFinished =true;
		}
		
		if(particuleRunning != null)
		particuleRunning.particleSystem.Stop();
	}
	
	/// <summary>
	/// Sets the destination and speed; Update calls this only for "move" events that have a
	/// location.
	/// </summary>
	private void ActionMove(Vector3 target_){
		_navAgent.destination =target_;
		_navAgent.updatePosition= true;
		_navAgent.updateRotation = true;
		state=STATE.Walk;
		_navAgent.speed = charSpeed;
	}


	/// <summary>
	/// currentTarget is kept, so the same index is then read from the other array.
	/// </summary>
	public void ChangeCamSet(int camset_){
		camSetDefault = camset_;
		if (camSetDefault==0){
			activeTargets=targets;}
		else{
			activeTargets=targets2;}

		chaseCam ();
		timeBeforeToSleepTimer = 0f;
	}
	/// <summary>
	/// Sets normal pupils unless an attack is running, so the closed iris of an attack is kept.
	/// </summary>
	private void GotAttention(EventBase e){
		if (brainEventRunning == null || brainEventRunning.name!="attack"){
			LaunchEyesDilatation(PupilScale.IRIS_NORM);
		}
		
	}
	
	private void LaunchEyesDilatation(int state_){
		// The JSON is built by concatenation, with the PupilScale value written as a bare integer.
		SingleBehaviour<EventManager>.instance.DispatchEvent( "{\"eventName\":\"dilate_iris\",\"eventParam\":{\"State\":"+state_ + "}}");
	}



	public override void TriggerEvent(){
		OnMouseDown ();
	}
	
	public void ExternalTrigger(int code_){
	}
	
	void OnMouseDown() {
	}

	public override void ReloadEvent(int cam_){
		// cam_ is used directly as the index into activeTargets; passing the current index does
		// nothing, not even a sleep-timer reset.
		if (cam_!=currentTarget){
			currentTarget = cam_;
			chaseCam ();
			timeBeforeToSleepTimer = 0f;
		}
	}

	public void EnableSleeping(bool bool_){
		sleepingActive = bool_;
	}
}
