/*
 * Plays the tap and other clips through one scene instance that Awake stores in a static field, so
 * the static methods need that object to have awoken first. Each Play adds a new AudioSource,
 * which is kept until DestroyAllSounds; StopAllSounds only stops them.
 */
using System.Collections.Generic;
using UnityEngine;

public class VSound : MonoBehaviour {
	static VSound instance;

	public AudioSource tapSource;
	private List<AudioSource> sources = new List<AudioSource>();

	void Awake()
	{
		instance = this;
	}

	public static void Tap()
	{
		if (Preferences.vibrationEnabled.Value)
			Handheld.Vibrate();
		if (Preferences.soundEnabled.Value)
			instance.tapSource.Play();
	}

	public static void Play(AudioClip clip)
	{
		if (!Preferences.soundEnabled.Value)
			return;
		AudioSource source = instance.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
		instance.sources.Add(source);
	}

	public static void StopAllSounds()
	{
		foreach (AudioSource source in instance.sources)
			source.Stop();
	}

	public static void DestroyAllSounds()
	{
		foreach (AudioSource source in instance.sources)
			Destroy(source);
		instance.sources.Clear();
	}
}
