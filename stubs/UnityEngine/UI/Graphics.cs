// Stand-in for the Unity UI graphics (UnityEngine.UI): Graphic, Image, RawImage and Text as state scripts write and a test reads; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;

		// Not clamped: the engine keeps whatever a script writes.
		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";

		// Null is kept as the empty string, as the engine does.
		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}
}
