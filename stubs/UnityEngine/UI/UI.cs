// Stand-in for UnityEngine.UI: the uGUI components the scripts use. They keep their values and
// call their events; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;

	}

	public partial class MaskableGraphic : Graphic
	{
	}

	public partial class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public partial class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite;
		public Type type;
		public float fillAmount = 1f;
	}

	public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public bool interactable = true;
		public Graphic targetGraphic;

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}

		/// <summary>
		/// Only the field counts in this stub; Unity's Selectable also reports false when a parent
		/// CanvasGroup blocks interaction.
		/// </summary>
		public virtual bool IsInteractable() { return interactable; }
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void Select() { }
	}

	public partial class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable]
		public partial class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// The eventData is ignored here, so any pointer button clicks. Unity's Button reacts only
		/// to the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
				onClick.Invoke();
		}
	}

	public partial class Slider : Selectable
	{
		[System.Serializable]
		public partial class SliderEvent : UnityEvent<float> { }

		public float minValue;
		public float maxValue = 1f;
		public bool wholeNumbers;
		public RectTransform fillRect;
		public SliderEvent onValueChanged = new SliderEvent();
		private float m_Value;

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}

	}

	public partial class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public Vector2 velocity;

	}

	public partial class CanvasScaler : UIBehaviour
	{
	}
}
