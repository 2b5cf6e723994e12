/*
 * Turns three hand transforms each frame to the local system time held in a DateTime refreshed in
 * Update. Seconds and minutes move 6 degrees per unit, and the hour hand moves 0.5 degrees per
 * minute of the day.
 */
using UnityEngine;
using DALRIREL;

[AddComponentMenu("DALRIREL/Default/Clock")]
public class Clock : MonoBehaviour {
	
	public bool isInverted = true;
	
	private DALRIREL.DateTime time;
	
	public Transform minutes;
	public Transform hours;
	public Transform seconds;

	public string minutesAxe="y";
	public string hoursAxe="y";
	public string secondsAxe="z";

	private int Coef=1;
	public bool UseSeconds=true;
	
	void Awake() {
		time = DALRIREL.DateTime.Now ();
		if (isInverted){
			// Combined with the negative angles passed in Update, the inverted setting turns the
			// hands in the positive direction; it is read only once, in Awake.
			Coef=-1;
		}
	}
	
	
	void OnEnable() {
		time = DALRIREL.DateTime.Now();
	}
	
	void Update () {
		time.Update();
		if(UseSeconds){
			Quaternion newSeconds = Quaternion.Euler (RotateByAxe (secondsAxe, -time.second * 6));
			seconds.localRotation = newSeconds;
		}
		Quaternion newMinutes = Quaternion.Euler(RotateByAxe(minutesAxe,-time.minute * 6));
			minutes.localRotation = newMinutes;
			
			// At 15:30, minutes24 is 930, so 930*30/60 gives 465 degrees, which is 105 past a full
			// turn, the 3.5-hour mark.
			Quaternion newHours = Quaternion.Euler (RotateByAxe (hoursAxe, -time.minutes24 * (6 * 5.0f) / 60));
			hours.localRotation = newHours;
		
	}
	
	private Vector3 RotateByAxe(string axe_,float value_){
		// Only "x" and "z" are matched; any other axis name rotates about y.
		switch(axe_){
		case "x":
			return new Vector3(Coef *value_,0,0);
		default:
			return new Vector3(0,Coef *value_,0);
		case "z":
			return new Vector3(0,0,Coef *value_);
		}
	}
}
