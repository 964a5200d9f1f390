// Plain stand-ins for the engine's UI library (UnityEngine.UI, UnityEngine.EventSystems, 4.6 API): not the real
// library. Nothing is drawn and no event system dispatches pointer events.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		/// <summary>Active and enabled, as in the library.</summary>
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public class PointerEventData
	{
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }

		/// <summary>Would size the rect to the sprite; there is no layout here.</summary>
		public void SetNativeSize()
		{
		}
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
	}

	public class Button : UIBehaviour
	{
	}
}
