/*
 * End-to-end tests that start the built example as a separate dotnet process, feed it
 * semicolon-separated commands as lines on standard input and check what it prints. Each test
 * instance gets its own temporary data folder through PERSISTENT_DATA_PATH, so PlayerPrefs.json
 * and shared_prefs.xml written by one Run are read by the next Run of the same test. Screens and
 * Record build or parse command and show text that several tests share.
 */
using System.Diagnostics;

// The scene's jobs, through the built example with typed commands and a fresh data folder.
public class JobTests {
	/// <summary>
	/// Half a second is 30 frames in the stub loop, time for the screen change after the tap to
	/// finish.
	/// </summary>
	const string Play = "tap play;wait 0.5;";
	/// <summary>
	/// Holds cheatBtn for 5.1 s, just over the five seconds the cheat test requires; a 4.9 s hold
	/// must not be enough.
	/// </summary>
	const string Cheat = "press cheatBtn;wait 5.1;release cheatBtn;";
	const string OldApp = "<map><string name=\"choose13\">1</string></map>";
	readonly string data = Directory.CreateTempSubdirectory().FullName;

	/// <summary>
	/// Closing standard input makes the stub's loop read null and stop, so ReadToEnd returns once
	/// the process has finished all commands.
	/// </summary>
	string Run(string commands, string lang = "en_US.UTF-8") {
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["PERSISTENT_DATA_PATH"] = data;
		start.Environment["LANG"] = lang;
		using Process p = Process.Start(start);
		p.StandardInput.Write(commands.Replace(';', '\n'));
		p.StandardInput.Close();
		return p.StandardOutput.ReadToEnd();
	}

	// The screen (menu, choose or game) at each show.
	static string Screens(string output) => string.Join(",", output.Split('\n').Where(l => l.StartsWith("  ") && l[2] != ' ' && l.Contains("alpha")).Select(l => l.Split(' ')[2]));

	/// <summary>
	/// Opens item0, holds recordBtn for one second with the given WAV as microphone input, and
	/// shows the screen before and after a 2.5 s wait; callers swap item0 or the hold time by
	/// string replacement.
	/// </summary>
	static string Record(string mic) => $"mic {mic};" + Play + "tap item0;wait 0.5;press recordBtn;wait 1;release recordBtn;show;wait 2.5;show;tap playSound";

	// A loud 1 s, 8 kHz, 16-bit mono WAV.
	static string Voice() {
		string path = Path.GetTempFileName();
		// The 16000 data bytes are 8000 two-byte samples, one second at 8 kHz; i % 4 == 1 sets the
		// high byte of every other little-endian sample to 0x60, so samples alternate between
		// 0x6000 and 0.
		File.WriteAllBytes(path, "RIFF\0\0\0\0WAVEfmt \x10\0\0\0\x01\0\x01\0\x40\x1f\0\0\x80\x3e\0\0\x02\0\x10\0data\x80\x3e\0\0".Select(c => (byte)c)
			.Concat(Enumerable.Range(0, 16000).Select(i => (byte)(i % 4 == 1 ? 0x60 : 0))).ToArray());
		return path;
	}

	[Fact]
	public void StartReadsOldPreferencesAndSavedUnlocks() {
		File.WriteAllText(Path.Combine(data, "shared_prefs.xml"), OldApp);
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"item3\":\"1\"}");
		// item2 must still carry a lock child while item3 has none, showing that item3's unlock
		// saved in PlayerPrefs.json was read at start.
		Assert.Contains("    item1\n    item2\n      lock [lock]\n    item3\n    back2", Run(Play + "show"));
	}

	[Fact]
	public void NavigationAndEscape() {
		string o = Run(Play + "show;tap back2;wait 0.5;show;" + Play + "tap item0;wait 0.5;show;tap restart;wait 0.5;show;"
			+ Play + "key Escape;wait 0.5;show;" + Play + "tap item0;wait 0.5;key Escape;wait 0.5;show;key Escape;show");
		// Escape on the menu quits, so the seventh show never runs and only six screens are
		// listed, with "quit" as the last output.
		Assert.Equal("choose,menu,game,menu,menu,menu", Screens(o));
		Assert.EndsWith("quit\n", o);
	}

	[Fact]
	public void LockedItemOpensThroughTheAdAndStaysOpen() {
		// item0 is played first so the first screen seen is the game; the later tap on locked
		// item2 opens the question popup, and tapping yes plays the ad.
		string o = Run(Play + "tap item0;wait 0.5;show;key Escape;wait 0.5;" + Play + "tap item2;show;tap yes;show");
		Assert.StartsWith("game", Screens(o));
		Assert.Contains("question \"Open new element for viewing ads?\"\n    yes \"Yes\"\n", o);
		// Everything printed after the ad must show item2 without its lock; the second Run in the
		// same folder checks that the unlock persisted.
		Assert.DoesNotContain("item2\n      lock", o.Split("ad rewardedVideo")[1]);
		Assert.Contains("soundBoard", Run(Play + "tap item2;wait 0.5;show"));
	}

	[Fact]
	public void CheatOpensEveryItemOnlyAfterFiveSeconds() {
		// A tap alone, or a 4.9 s hold, must leave item3 locked so its popup still appears.
		Assert.Contains("popup", Run("tap cheatBtn;press cheatBtn;wait 4.9;release cheatBtn;wait 1;" + Play + "tap item3;show"));
		Assert.DoesNotContain("popup", Run("tap cheatBtn;" + Cheat + Play + "tap item3;wait 0.5;show"));
	}

	[Fact]
	public void LinksOpen() => Assert.Equal("open https://apps.example/more-games\nopen https://apps.example/privacy-policy\n", Run("tap moreGames;tap policy"));

	[Fact]
	public void SoundAndVibrationTogglesAreKept() {
		Assert.Equal("vibrate\nplay tap\nvibrate\ninterstitial\n", Run("tap sound;tap vibro;tap play"));
		// This Run shares the data folder, so the toggles made in the first must persist: tapping
		// play now prints no tap sound and no vibration.
		Assert.Equal("interstitial\n", Run("tap play"));
	}

	[Fact]
	public void ShareHandsTextAndImageToTheSheet() {
		string line = Run(Play + "tap item0;wait 0.5;tap share;wait 0.1").Split('\n').Single(l => l.StartsWith("share "));
		Assert.StartsWith("share I found my psychological age! in the app Age Scanner Photo Simulator #lanberex http://share.example/app ", line);
		// 0x89 is the first byte of the PNG signature, so the path at the end of the share line
		// must point at a PNG file.
		Assert.Equal(0x89, File.ReadAllBytes(line.Split(' ').Last())[0]);
	}

	[Fact]
	public void SaveImageWritesThePngAndToasts() {
		Assert.Contains("toastText \"Saved\"", Run(Play + "tap item0;wait 0.5;tap save;wait 0.1;show"));
		Assert.Single(Directory.GetFiles(Path.Combine(data, "Age Scanner Photo Simulator"), "img_*.png"));
	}

	[Fact]
	public void HumanRecordingGivesTheResultOrTheToast() {
		// [^$]* matches any character except '$', so it spans lines between the permission
		// request, the playSound button and the voice sound.
		Assert.Matches("permission RECORD_AUDIO[^$]*      playSound\n[^$]*\nplay voice_", Run(Record(Voice())));
		string o = Run(Record("none.wav"));
		Assert.Contains("toastText \"Unable to determine the voice\"", o);
		Assert.DoesNotContain("result", o);
		// Holding recordBtn for 0.4 s instead of 1 s must give no result, even with the loud
		// voice.
		Assert.DoesNotContain("result", Run(Record(Voice()).Replace("wait 1", "wait 0.4")));
	}

	[Fact]
	public void AnimalRecordingShowsAPhraseInTheSystemLanguage() =>
		Assert.Matches("animalText \"(Кошка|Собака|Попугай)\"", Run(Record(Voice()).Replace("item0", "item1"), "ru_RU.UTF-8"));

	[Fact]
	public void SoundBoardTabsAndOldPlayersLocks() {
		string o = Run(Cheat + Play + "tap item2;wait 0.5;tap tab2;show;tap yes;tap tab2;tap soundBtn:1;show");
		// Before the ad tab2 shows its lock; after the ad and the sound played by the second
		// soundBtn it must not.
		Assert.Contains("tab2\n        lock", o.Split("ad rewardedVideo")[0]);
		Assert.DoesNotContain("tab2\n        lock", o.Split("play wind")[1]);
		File.WriteAllText(Path.Combine(data, "shared_prefs.xml"), OldApp);
		o = Run(Cheat + Play + "tap item2;wait 0.5;tap tab1;tap soundBtn:3;show");
		Assert.Contains("play whistle", o);
		// With the older install's preferences, the horn sound in tab3 is open while the bell
		// keeps its lock.
		Assert.Contains("tab3\n      group1\n        soundBtn(Clone)\n          icon [horn]\n        soundBtn(Clone)\n          lock [lock]\n          icon [bell]\n", o);
	}

	[Fact]
	public void ToysPlayOrAskForTheAd() {
		string o = Run(Cheat + Play + "tap item3;wait 0.5;show;tap toyBtn:0;tap toyBtn:1;tap yes;tap toyBtn:1");
		Assert.Contains("icon [rattle]\n        label \"Rattle\"", o);
		// The rattle must stop before the ad is shown, and the squeaker plays once the ad has
		// finished.
		Assert.EndsWith("play rattle\nstop rattle\nad rewardedVideo\nplay squeaker\n", o);
	}

	[Fact]
	public void LeavingTheGameStopsSoundsAndRecording() {
		// Escape from the game prints the interstitial and then stops whatever is running: the toy
		// sound here, the microphone in the next Run.
		Assert.EndsWith("interstitial\nstop rattle\n", Run(Cheat + Play + "tap item3;wait 0.5;tap toyBtn;key Escape;wait 0.5"));
		Assert.EndsWith("interstitial\nmic off\n", Run(Play + "tap item0;wait 0.5;press recordBtn;wait 0.3;key Escape;wait 0.5"));
	}
}
