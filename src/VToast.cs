using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

// Shows each text sent to showEvent on its Text for 2 seconds.
public class VToast : MonoBehaviour {
	public static Subject<string> showEvent = new Subject<string>();

	public Text text;
	private IDisposable hiding;

	void Awake()
	{
		showEvent.Subscribe(message => {
			text.text = message;
			text.gameObject.SetActive(true);
			hiding?.Dispose();
			hiding = Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ => text.gameObject.SetActive(false));
		}).AddTo(this);
	}
}
