// Stand-in for Unity's renderer and sound and the phone's microphone (the `mic` WAV, else silence).
using System;
using System.IO;
using System.Text;
using StbImageWriteSharp;

namespace UnityEngine {
	public class CanvasGroup : Component {
		public float alpha = 1;
	}

	// Nothing is drawn, so the line keeps only its count of points.
	public class LineRenderer : Component {
		public string sortingLayerName;
		public int sortingOrder, positionCount;
		public void SetPosition(int index, Vector3 position) { }
	}

	public class Sprite : Object { }

	public class AudioClip : Object {
		internal readonly float[] data;
		public int frequency { get; }

		public AudioClip(string name, int samples = 0, int frequency = 44100) {
			this.name = name;
			data = new float[samples];
			this.frequency = frequency;
		}

		// Reads from offsetSamples on, wrapping round the end as a looping clip does.
		public bool GetData(float[] samples, int offsetSamples) {
			for (int i = 0; i < samples.Length; i++)
				samples[i] = data[((offsetSamples + i) % data.Length + data.Length) % data.Length];
			return true;
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		bool playing;

		public void Play() {
			Console.WriteLine("play " + clip.name);
			playing = true;
		}

		public void Stop() {
			if (playing) Console.WriteLine("stop " + clip.name);
			playing = false;
		}
	}

	public static class Microphone {
		internal static string file;
		static AudioClip clip;
		static float[] sound;
		static int startFrame, filled;

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) {
			sound = new float[0];
			if (file != null && File.Exists(file)) ReadWav(File.ReadAllBytes(file), ref frequency);
			if (clip == null) Console.WriteLine("mic on");
			clip = new AudioClip("Microphone", lengthSec * frequency, frequency);
			startFrame = Time.frameCount;
			filled = 0;
			return clip;
		}

		// 16-bit PCM mono: the rate from the "fmt " chunk, the samples from the "data" chunk.
		static void ReadWav(byte[] b, ref int frequency) {
			for (int i = 12; i + 8 <= b.Length; ) {
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = Math.Min(BitConverter.ToInt32(b, i + 4), b.Length - i - 8);
				if (id == "fmt ") frequency = BitConverter.ToInt32(b, i + 12);
				if (id == "data") {
					sound = new float[size / 2];
					for (int k = 0; k < sound.Length; k++) sound[k] = BitConverter.ToInt16(b, i + 8 + 2 * k) / 32768f;
				}
				i += 8 + size + (size & 1);
			}
		}

		public static void End(string deviceName) {
			if (clip != null) Console.WriteLine("mic off");
			clip = null;
		}

		public static bool IsRecording(string deviceName) => clip != null;

		// The samples heard since Start arrive in the clip as simulated time passes.
		public static int GetPosition(string deviceName) {
			if (clip == null) return 0;
			int heard = (Time.frameCount - startFrame) * clip.frequency / 60;
			for (; filled < heard; filled++) clip.data[filled % clip.data.Length] = filled < sound.Length ? sound[filled] : 0;
			return heard % clip.data.Length;
		}
	}

	public class Texture2D : Object {
		public int width { get; }
		public int height { get; }
		readonly byte[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		// Nothing is drawn, so the pixels read and applied stay blank.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] EncodeToPNG() {
			var png = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}
}
