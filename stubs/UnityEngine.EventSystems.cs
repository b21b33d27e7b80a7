// Stand-in for the engine's (Unity's) UI event system: the host places UI objects on the screen, and
// RaycastAll finds the active ones under a pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData (EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventSystem
	{
		public static EventSystem current = new EventSystem ();
		public readonly Dictionary<GameObject, Rect> placed = new Dictionary<GameObject, Rect> ();

		public void RaycastAll (PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			foreach (KeyValuePair<GameObject, Rect> p in placed) {
				if (p.Key.activeInHierarchy && p.Value.Contains (eventData.position)) {
					raycastResults.Add (new RaycastResult { gameObject = p.Key });
				}
			}
		}
	}
}
