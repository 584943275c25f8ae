// Stand-in for the UnityAndroidExtras plug-in, the phone's native toasts and alert dialogs: a toast
// is printed; a dialog is printed and the pressed button's text is read as one line of standard input.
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
