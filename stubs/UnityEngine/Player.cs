// Stand-in for the host: the player loop, the touch screen and a text renderer, on typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine {
	public static class Player {
		internal static bool quit;
		// Run each frame after the scripts' Update, for the tween and timer engines.
		internal static event Action frameHooks;

		public static void Run(TextReader input) {
			string line;
			while (!quit && (line = input.ReadLine()) != null) {
				string[] words = line.Trim().Split(' ', 2);
				string arg = words.Length > 1 ? words[1].Trim() : "";
				switch (words[0]) {
				case "":
					continue;
				case "quit":
					return;
				case "wait":
					// Time moves only through Frame, one fixed frame per call, so "wait 0.5" runs
					// 30 frames at once rather than half a real second.
					for (int n = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); n > 0 && !quit; n--) Frame();
					continue;
				case "show":
					foreach (var (go, depth) in GameObject.All(GameObject.roots).Where(x => x.Item1.activeInHierarchy))
						Console.WriteLine(new string(' ', 2 * depth) + go.name
							+ (go.GetComponent<CanvasGroup>() is CanvasGroup g ? " alpha=" + g.alpha.ToString("0.##", CultureInfo.InvariantCulture) : "")
							+ (go.GetComponent<UI.Text>() is UI.Text t ? " \"" + t.text + "\"" : "")
							+ (go.GetComponent<UI.Image>()?.sprite is Sprite p ? " [" + p.name + "]" : ""));
					continue;
				case "key":
					if (!Enum.TryParse(arg, out Input.down)) { Console.WriteLine("unknown key " + arg); continue; }
					break;
				case "mic":
					Microphone.file = arg;
					break;
				case "tap":
				case "press":
				case "release":
					GameObject target = Find(arg);
					if (target == null) { Console.WriteLine("no active object " + arg); continue; }
					var data = new PointerEventData();
					// A tap delivers down, up and click to one named object within a single frame,
					// with an empty PointerEventData, whereas Unity's event system raycasts a
					// pointer position and fills the data.
					if (words[0] != "release") Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
					if (words[0] != "press") Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
					if (words[0] == "tap") Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
					break;
				default:
					Console.WriteLine("unknown command " + words[0]);
					continue;
				}
				Frame();
			}
		}

		// NAME[:N]: the N-th active object, from 0, named NAME (or a clone of it) in hierarchy order.
		static GameObject Find(string arg) {
			string[] parts = arg.Split(':');
			int index = parts.Length > 1 && int.TryParse(parts[1], out int n) ? n : 0;
			return GameObject.All(GameObject.roots).Select(x => x.Item1)
				.Where(g => g.activeInHierarchy && (g.name == parts[0] || g.name == parts[0] + "(Clone)")).Skip(index).FirstOrDefault();
		}

		static void Send<T>(GameObject target, Action<T> call) {
			foreach (T handler in target.components.OfType<T>().ToList()) Guard(() => call(handler));
		}

		public static void Frame() {
			Time.frameCount++;
			var scripts = GameObject.All(GameObject.roots).SelectMany(x => x.Item1.components.OfType<MonoBehaviour>()).Where(m => m.live).ToList();
			foreach (MonoBehaviour m in scripts.Where(m => m.live)) {
				if (!m.started) { m.started = true; m.Send("Start"); }
				if (m.live) m.Send("Update");
			}
			foreach (MonoBehaviour m in scripts) m.RunRoutines(false);
			Guard(() => frameHooks?.Invoke());
			foreach (MonoBehaviour m in scripts) m.RunRoutines(true);
			Input.down = KeyCode.None;
		}

		internal static void Guard(Action action) {
			try { action(); }
			catch (Exception e) { Console.WriteLine((e is System.Reflection.TargetInvocationException ? e.InnerException : e).ToString()); }
		}
	}
}
