using UniRx;
using UnityEngine;

// While recording, loudness is the mean absolute value of the latest samples times the sensitivity.
public class MicrophoneInput : MonoBehaviour {
	public float sensitivity = 100;
	public int sampleWindow = 256;
	public ReactiveProperty<float> loudness = new ReactiveProperty<float>();

	private AudioClip clip;

	public void Record()
	{
		clip = Microphone.Start(null, true, 10, 44100);
	}

	public void StopRecord()
	{
		Microphone.End(null);
		loudness.Value = 0;
	}

	void Update()
	{
		if (!Microphone.IsRecording(null))
			return;
		float[] samples = new float[sampleWindow];
		clip.GetData(samples, Microphone.GetPosition(null) - sampleWindow);
		float sum = 0;
		foreach (float sample in samples)
			sum += Mathf.Abs(sample);
		loudness.Value = sum / sampleWindow * sensitivity;
	}
}
