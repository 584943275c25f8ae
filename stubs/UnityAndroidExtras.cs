// Stand-in for the UnityAndroidExtras plug-in: prints toasts and alerts; an alert reads the pressed button.
using System;

public class UnityAndroidExtras {
	public static UnityAndroidExtras instance = new UnityAndroidExtras();
	public static event Action onAlertViewButtonClicked;
	public static event Action onAlertViewNegativeButtonClicked;

	// The Android bridge needs no setup here.
	public void Init() { }

	public void makeToast(string text, int duration) => Console.WriteLine("toast " + text);

	public void alert(string text, string okText, string cancelText = null) {
		Console.WriteLine("alert " + text + " [" + okText + "]" + (cancelText == null ? "" : " [" + cancelText + "]"));
		string pressed = Console.ReadLine()?.Trim();
		if (pressed == okText) onAlertViewButtonClicked?.Invoke();
		else if (cancelText != null && pressed == cancelText) onAlertViewNegativeButtonClicked?.Invoke();
	}
}
