using UnityEngine;

public class ColorChangeCtrl : TouchBaseClass
{
	public GameObject[] objectPool;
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
			red = 0;
		} else if (!ColorLerp && colorLerpReturnNormal) {
			if(LerpColor(objectPoolColor[5].r))
				return;

			colorLerpReturnNormal = false;
			ColorLerp = false;
		}
	}

	private bool LerpColor (float value)
	{
		for (int i=0; i<objectPool.Length; i++) {
			if (!Mathf.Approximately (objectPool [5].renderer.sharedMaterial.color.r, value)) {
				objectPool [i].renderer.material.color = Color.Lerp (objectPool [i].renderer.material.color, new Color (value, objectPoolColor[i].g, objectPoolColor[i].b), Time.deltaTime * 5);
			} else if (Mathf.Approximately (objectPool [5].renderer.material.color.r, value))
				return false;
		}

		return true;
	}
	
}
