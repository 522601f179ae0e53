// Stand-in for Unity's EventSystems types and the UIElements namespace: no input is routed, no raycast hits anything.
namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
	}

	public struct RaycastResult { }
}

namespace UnityEngine.UIElements
{
	internal static class Placeholder { }
}
