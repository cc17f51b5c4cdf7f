// Stand-in for Unity's UI (UnityEngine.UI.Graphic, Text, Image): no drawing, only what the scripts call.

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		private string m_Text = string.Empty;

		/// <summary>
		/// A new text is what the player reads, so it goes to the host's trace (not the texts a scene
		/// is built with, nor a prefab's).
		/// </summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				if (value == m_Text)
				{
					return;
				}
				m_Text = value;
				if (gameObject != null && gameObject.inScene && !Host.Building)
				{
					Host.Trace("text " + gameObject.name + ": \"" + value + "\"");
				}
			}
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
