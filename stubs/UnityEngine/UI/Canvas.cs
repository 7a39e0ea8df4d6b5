// Stand-in for UnityEngine.Canvas and UnityEngine.UI.CanvasScaler: markers of a UI root; nothing is drawn,
// the canvas keeps its RectTransform's scale as set.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : MonoBehaviour
	{
	}
}
