// Stand-in for Unity's UI (UnityEngine.UI.Selectable, Button, Toggle): no input of their own, only what the scripts call.

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}
}
