// Stand-in for the UniAndroidPermission plug-in: a permission starts ungranted; a request grants it.
using System;
using System.Collections.Generic;

public enum AndroidPermission { RECORD_AUDIO }

public static class UniAndroidPermission {
	static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

	public static bool IsPermitted(AndroidPermission permission) => granted.Contains(permission);

	public static void RequestPremission(AndroidPermission permission, Action onAllow, Action onDeny) {
		Console.WriteLine("permission " + permission);
		granted.Add(permission);
		onAllow();
	}
}
