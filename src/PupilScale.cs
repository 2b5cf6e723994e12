/*
 * Drives a shader _Scale value on every eye renderer toward one of three targets chosen by
 * irisState. The dilate_iris event, openIris or closeIris can change that state.
 */
using UnityEngine;

public class PupilScale : MonoBehaviour
{
	public GameObject[] eyes;
	public static int IRIS_OPEN = 1;
	public static int IRIS_CLOSE = 2;
	public static int IRIS_NORM = 0;
	public int irisState = IRIS_NORM;
	private float scale = 1.0f;
	public  float speed = 1.0f;
	public float scaleMax = 60;
	public float scaleMin = 1.5f;
	public float scaleNorm = 12;
	private float lastScale;
	public float customScale;
	private float easingTime;

	void Awake ()
	{
		// The event name is added first because the next line looks it up to subscribe
		// changeIrisState.
		SingleBehaviour<EventManager>.instance.EVENT_LIST.Add ("dilate_iris", "dilate_iris");
		SingleBehaviour<EventManager>.instance.RegisterHandler (SingleBehaviour<EventManager>.instance.EVENT_LIST ["dilate_iris"], changeIrisState);
	}

	void Update ()
	{
		if (irisState == IRIS_OPEN) {
			// Each frame moves scale the fraction speed of the way to the target. With speed 1 it
			// jumps straight there; with speed 0.1, going from 12 toward 60, it becomes 16.8.
			scale = Mathf.Lerp (scale, scaleMax, speed);
			ApplyToAll (scale);
		}

		if (irisState == IRIS_CLOSE) {
			scale = Mathf.Lerp (scale, scaleMin, speed);
			ApplyToAll (scale);
		}

		if (irisState == IRIS_NORM) {
			scale = Mathf.Lerp (scale, scaleNorm, speed);
			ApplyToAll (scale);
		}
	}

	public void changeIrisState (EventBase e)
	{
		// A missing State parameter opens the iris.
		irisState = e.GetParamValue<int> ("State", IRIS_OPEN);
	}

	private float easeOut (float t, float b, float c, float d)
	{
		return c * (-Mathf.Pow (2, -10 * t / d) + 1) + b;
	}
	
	private void ApplyToAll (float scale_)
	{
		foreach (GameObject go in eyes) {
			go.renderer.material.SetFloat ("_Scale", scale_);
		}
	}

	public void openIris ()
	{
		irisState = IRIS_OPEN;
	}

	public void closeIris ()
	{
		irisState = IRIS_CLOSE;
	}
	public void openIrisTo (float f)
	{
		customScale = f;
	}
}
