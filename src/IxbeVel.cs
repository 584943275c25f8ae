using System.Collections.Generic;
using UnityEngine;

public static class IxbeVel {
	// Finds a descendant at any depth, active or not; null when there is none.
	public static GameObject findChildObj(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (child.name == name)
				return child.gameObject;
			GameObject found = findChildObj(child, name);
			if (found)
				return found;
		}
		return null;
	}

	public static List<string> parseString(string text, string separator)
	{
		return new List<string>(text.Split(separator));
	}
}
