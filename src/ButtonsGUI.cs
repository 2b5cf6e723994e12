using UnityEngine;

// Screen buttons over the camera: a touch inside a rect (GUI origin top left) sends its event.
public class ButtonsGUI : MonoBehaviour
{
	public Rect[] buttonRects;
	public string[] buttonEvents;

	public void TriggerButton(EventBase touch)
	{
		Vector2 point = new Vector2(touch.GetParamValue<float>("x", 0f), touch.GetParamValue<float>("y", 0f));
		for (int i = 0; i < buttonRects.Length; i++)
			if (buttonRects[i].Contains(point))
				SingleBehaviour<EventManager>.instance.DispatchEvent(buttonEvents[i]);
	}
}
