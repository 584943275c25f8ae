// Stand-in for the phone's share sheet: prints what would be shared.
using System;

public static class ShareSheet {
	public static void Show(string text, string imagePath) => Console.WriteLine("share " + text + " " + imagePath);
}
