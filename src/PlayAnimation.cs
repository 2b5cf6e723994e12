using UnityEngine;

public class PlayAnimation : MonoBehaviour
{

	void Start ()
	{
	
	}
	
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			//Do the ray/object intersection
			RaycastHit hit;
			//If something was hit, react
			if (Physics.Raycast (ray, out hit, 10)) {
				Debug.DrawRay (ray.origin, hit.point);
			}
			if (hit.collider != null)
				Destroy (hit.collider.gameObject);
		}
                
	}
}
