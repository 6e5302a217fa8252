// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces and their event data. The
// host's click (example/Commands.cs) calls them as the event system would for a tap on the object.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

	public partial class BaseEventData
	{
	}

	public partial class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }

		public Vector2 position;
		public Vector2 delta;
		public InputButton button;
		public GameObject pointerPress;
	}

	public abstract partial class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }

		// The engine's UI components do their own set-up here (a selectable registers itself and
		// takes its state); nothing of that is drawn here, so these are the hooks alone.
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
	}
}
