/*
 * Holds the sound and vibration switches as observable properties, built from the PlayerPrefs keys
 * sound and vibration when the class first loads.
 */
using System;
using UniRx;
using UnityEngine;

public static class Preferences {
	public static ReactiveProperty<bool> soundEnabled = kept("sound");
	public static ReactiveProperty<bool> vibrationEnabled = kept("vibration");

	// On by default; each change is saved in PlayerPrefs.
	static ReactiveProperty<bool> kept(string key)
	{
		ReactiveProperty<bool> property = new ReactiveProperty<bool>(PlayerPrefs.GetInt(key, 1) == 1);
		property.Subscribe(on => PlayerPrefs.SetInt(key, on ? 1 : 0));
		return property;
	}
}
