// Stand-in for the UniAndroidPermission plug-in, the phone's runtime permissions: a permission starts
// ungranted; a request is printed and granted, as by a user who allows it.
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
