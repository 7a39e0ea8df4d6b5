// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Text, Image and Mask: UI elements that keep what
// they would draw (colour, text, sprite, fill) for the game and the host to read.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		// Serialized as "color" (JSON [r,g,b(,a)]).
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		// Serialized as "text".
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		// Serialized as "sprite".
		public Sprite sprite;

		[SerializeField, SerializedName("fillAmount")] private float m_FillAmount = 1f;

		/// <summary>
		/// The drawn part, 0..1 (values outside are clamped). Serialized as "fillAmount".
		/// </summary>
		public float fillAmount
		{
			get { return Mathf.Clamp01(m_FillAmount); }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
	}
}
