// Stand-in for UnityEngine.UI.Graphic, Text, Image and Mask: UI elements that keep what
// they would draw (colour, text, sprite, fill) for the game and the host to read.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		// Serialized as "color" (JSON [r,g,b]).
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}
	}

	public class Text : Graphic
	{
		// Serialized as "text".
		public string text = "";
	}

	public class Image : Graphic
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
	public class Mask : MonoBehaviour
	{
	}
}
