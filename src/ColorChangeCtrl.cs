/*
 * Tints a set of objects toward a shared red level on a click or trigger, then eases them back to
 * their own colors. A press starts the forward phase only when both phases are idle. Update runs
 * the forward lerp and then the return lerp, and each phase ends when LerpColor reports that every
 * object has arrived.
 */
using UnityEngine;

public class ColorChangeCtrl : TouchBaseClass
{
	public GameObject[] objectPool;
	/// <summary>
	/// Colors read from each shared material in Awake; they are the return target and keep green
	/// and blue fixed during both phases.
	/// </summary>
	private Color[] objectPoolColor;
	private bool ColorLerp;
	private bool colorLerpReturnNormal;
	public float redDelta;
	private float red;

	void Reset()
	{
		if (gameObject.GetComponent<BoxCollider> () == null) 
			gameObject.AddComponent<BoxCollider> ();
	}

	void Awake ()
	{
		objectPoolColor = new Color[objectPool.Length];

		colorLerpReturnNormal = false;
		ColorLerp = false;
		red = 0;

		for (int i=0; i<objectPool.Length; i++) {
			objectPoolColor [i] = objectPool [i].renderer.sharedMaterial.color;
		}
	}

	void Start ()
	{
	
	}
	
	public override void TriggerEvent()
	{
		OnMouseDown();
	}

	void OnMouseDown ()
	{
		if (ColorLerp || colorLerpReturnNormal)
			return;
		

		ColorLerp = true;
		red += redDelta;
	}

	void Update ()
	{
		if (ColorLerp && !colorLerpReturnNormal) {
			if (LerpColor (red))
				return;

			ColorLerp = false;
			colorLerpReturnNormal = true;
			// Resets red so the next press starts from zero; for example, redDelta 0.5 gives red
			// 0.5 on every press.
			red = 0;
		} else if (!ColorLerp && colorLerpReturnNormal) {
			if(LerpColor(null))
				return;

			colorLerpReturnNormal = false;
			ColorLerp = false;
		}
	}

	// Lerps the pool's red to value, or each object back to its own red when value is null; false once all are there.
	private bool LerpColor (float? value)
	{
		bool lerping = false;
		for (int i=0; i<objectPool.Length; i++) {
			float target = value ?? objectPoolColor [i].r;
			if (!Mathf.Approximately (objectPool [i].renderer.sharedMaterial.color.r, target)) {
				objectPool [i].renderer.material.color = Color.Lerp (objectPool [i].renderer.material.color, new Color (target, objectPoolColor[i].g, objectPoolColor[i].b), Time.deltaTime * 5);
				lerping = true;
			}
		}

		return lerping;
	}
	
}
