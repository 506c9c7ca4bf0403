// Stand-in for Unity's UI components (UnityEngine.UI.Text, Image, Button, Toggle, CanvasScaler and
// their bases Graphic and Selectable): they hold the state the game sets; nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	/// <summary>
	/// Only the normal colour is kept; Unity's ColorBlock also holds highlighted, pressed, selected
	/// and disabled colours, a multiplier and a fade duration.
	/// </summary>
	public struct ColorBlock
	{
		Color m_NormalColor;
		public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
	}

	public class Selectable : MonoBehaviour
	{
		[SerializeField] ColorBlock m_Colors = new ColorBlock { normalColor = Color.white };
		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable
	{
		[SerializeField] bool m_IsOn;
		public bool isOn { get { return m_IsOn; } set { m_IsOn = value; } }
	}

	public class CanvasScaler : MonoBehaviour
	{
		[SerializeField] float m_MatchWidthOrHeight;
		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
	}
}
