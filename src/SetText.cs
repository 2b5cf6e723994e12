using UnityEngine;

public class SetText : MonoBehaviour
{
	// Shows the text on this object's TextMesh.
	public void prefInterface(string text)
	{
		GetComponent<TextMesh>().text = text;
	}
}
