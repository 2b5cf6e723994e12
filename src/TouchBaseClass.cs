using UnityEngine;

// What a touch or a camera change reaches; each script overrides what it answers.
public class TouchBaseClass : MonoBehaviour
{
	public virtual void TriggerEvent() {}

	public virtual void MouseDoubleEvent() {}

	public virtual void ReloadEvent(int cam_) {}

	public virtual void RayCaster(Vector3 pos_) {}
}
