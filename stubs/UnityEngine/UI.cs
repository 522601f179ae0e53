// Stand-in for Unity's uGUI (UnityEngine.UI) and UnityEvent: state only, nothing is laid out, drawn or hit.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public float alphaTarget { get; private set; } = 1f;
		/// <summary>
		/// Only records the target alpha: color is left unchanged and duration is ignored, whereas
		/// Unity fades the rendered alpha over duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => alphaTarget = alpha;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic { }

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public struct ColorBlock
	{
		public Color disabledColor { get; set; }
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; } = new ColorBlock { disabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f) };
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : Behaviour { }

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : Behaviour
	{
		public void SetLayoutHorizontal() { }
	}

	[RequireComponent(typeof(RectTransform))]
	public class HorizontalLayoutGroup : Behaviour
	{
		public void CalculateLayoutInputHorizontal() { }
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour { }

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : Behaviour
	{
		/// <summary>
		/// Appends nothing, so no UI element is ever reported under the pointer.
		/// </summary>
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
	}
}
