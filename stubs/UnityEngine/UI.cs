// Stand-in for Unity's UI, events, event system, scene management and ad service (no ad is shown).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void RemoveListener(UnityAction call) => calls -= call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour {
		public int pixelDragThreshold = 10;
	}

	public class PointerEventData { }

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI {
	public class Graphic : UIBehaviour {
		public bool raycastTarget = true;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Selectable : UIBehaviour {
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler {
		public UnityEvent onClick = new UnityEvent();

		public void OnPointerClick(PointerEventData eventData) {
			if (interactable) onClick.Invoke();
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager { }
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		// What the viewer does with each ad; a test may choose another answer.
		public static ShowResult answer = ShowResult.Finished;

		/// <summary>
		/// The result callback runs at once with the fixed answer and no ad appears, unlike Unity
		/// Ads, which shows the ad and reports when it ends.
		/// </summary>
		public static void Show(string placementId, ShowOptions showOptions) {
			Console.WriteLine("ad " + placementId);
			showOptions.resultCallback?.Invoke(answer);
		}
	}
}
