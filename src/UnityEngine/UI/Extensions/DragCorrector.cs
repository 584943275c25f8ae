/*
 * Scales the EventSystem's pixel drag threshold with screen density on Start, so starting a drag
 * takes about the same physical distance on any screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	[RequireComponent(typeof(EventSystem))]
	[AddComponentMenu("UI/Extensions/DragCorrector")]
	public class DragCorrector : MonoBehaviour {
		public int dragTH;
		public int baseTH = 6;
		public int basePPI = 210;

		void Start()
		{
			// Uses integer math: at 420 dpi, 6 * 420 / 210 = 12 pixels. Multiplying before
			// dividing leaves truncation to the last step, and a dpi of 0 gives a threshold of 0.
			dragTH = baseTH * (int)Screen.dpi / basePPI;

			EventSystem uievent = GetComponent<EventSystem>();
			if (uievent) {
				uievent.pixelDragThreshold = dragTH;
			}
		}
	}
}
