// Stand-in for UnityEngine.EventSystems: the pointer event data and the handler interfaces the game's
// UI code implements. There is no EventSystem: the host calls the handlers itself.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	/// <summary>
	/// Made by the host (new PointerEventData()); screen positions in pixels.
	/// </summary>
	public class PointerEventData
	{
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}
}
