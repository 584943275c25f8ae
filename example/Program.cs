// The example scene, as Unity's scene loading would make it: objects under an inactive root, their
// serialized fields set (blank named art and sounds), then activated; the player reads standard input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

GameObject root = new GameObject("Canvas");
// The root is kept inactive while the scene is built, so no script below gets Awake or OnEnable
// until every field is set. Activating it at the end wakes the scripts on active objects in
// hierarchy order.
root.SetActive(false);
Game game = root.AddComponent<Game>();
root.AddComponent<Share>();

// The parent is a Component, so either a Transform or any script on the parent will do. SetParent
// moves the new object off the scene roots, and an object added with active false stays asleep
// even after the root is turned on.
GameObject Add(string name, Component parent, bool active = true) {
	var go = new GameObject(name);
	go.transform.SetParent(parent.transform);
	go.SetActive(active);
	return go;
}
// The component is added only after the object is under its parent, so it takes on the parent's
// inactivity and does not wake here.
T With<T>(string name, Component parent, bool active = true) where T : Component, new() => Add(name, parent, active).AddComponent<T>();
Image Picture(string name, Component parent) {
	Image image = With<Image>(name, parent);
	image.sprite = new Sprite { name = name };
	return image;
}
Button Btn(string name, Component parent, UnityAction click = null, bool locked = false) {
	Button button = With<Button>(name, parent);
	if (click != null) button.onClick.AddListener(click);
	// A locked button carries a child image named lock.
	if (locked) Picture("lock", button);
	return button;
}
// The animator registers for its state in Awake. An animator on an inactive screen therefore joins
// VUIAnimator's list only when that screen first becomes active in the hierarchy.
void Animate(Component c, string state) => c.gameObject.AddComponent<VUIAnimator>().state = state;
// Named clips and sprites; every second one is locked.
GameMode.GroupContent Group(string en, string ru, params string[] names) => new GameMode.GroupContent {
	clipL = names.Select(n => new AudioClip(n)).ToList(), spriteL = names.Select(n => new Sprite { name = n }).ToList(),
	lockL = names.Select((n, i) => i % 2 == 1).ToList(), enPhrase = en, ruPhrase = ru };

// Menu
game.menuCanvasGroup = With<CanvasGroup>("menu", root.transform);
Transform menu = game.menuCanvasGroup.transform;
Text title = With<Text>("title", menu);
title.text = "Voice scanner";
title.gameObject.AddComponent<LocalizeText>().text_ru = "Сканер[enter]голоса";
Picture("jumper", menu).gameObject.AddComponent<ItemJump>();
Animate(Btn("play", menu, game.btnPlay), "start");
Btn("moreGames", menu, game.btnMoreGames);
Btn("policy", menu, game.btnPolicy);
Btn("sound", menu, game.btnSound);
Btn("vibro", menu, game.btnVibro);
With<Image>("cheatBtn", menu);

// Choosing an item: human voice, animal voice, sound board, toys
game.chooseCanvasGroup = With<CanvasGroup>("choose", root.transform, false);
// Four item buttons, each with a lock image and no listener. openItemL below pairs with them by
// index: it holds true for items 0 and 1 and false for items 2 and 3.
game.btnChooseL = Enumerable.Range(0, 4).Select(i => Btn("item" + i, game.chooseCanvasGroup, null, true)).ToList();
Animate(game.chooseCanvasGroup, "choose");
game.openItemL = new List<bool> { true, true, false, false };
Btn("back2", game.chooseCanvasGroup, game.btnBack2);

// The game screen
game.gameCanvasGroup = With<CanvasGroup>("game", root.transform, false);
// GameMode sits on the inactive game screen, so none of its messages run before that screen is
// shown.
GameMode mode = game.gameMode = game.gameCanvasGroup.gameObject.AddComponent<GameMode>();
mode.game = game;
mode.recordObj = Add("record", mode);
Transform record = mode.recordObj.transform;
Animate(record, "game");
mode.humanAnimalObjM = new[] { Picture("human", record).gameObject, Picture("animal", record).gameObject };
mode.recordSprites = new[] { new Sprite { name = "record" }, new Sprite { name = "recording" } };
mode.recordBtnImage = Picture("recordBtn", record);
mode.lineRend = With<LineRenderer>("line", record);
mode.pathLine = new GameMode.PathLine { v3List = new List<Vector3>() };
mode.pointTrans = Add("point", record).transform;
mode.indicatorScreen = With<LoadIndicator>("indicator", mode);
mode.resultObj = Add("result", mode);
mode.playBtn = Btn("playSound", mode.resultObj.transform);
mode.animalAudioClipL = new[] { "voice_child", "voice_adult", "voice_elder" }.Select(n => new AudioClip(n)).ToList();
mode.animalText = With<Text>("animalText", Add("phrase", mode.resultObj.transform).transform);
// Three '|'-separated phrases; IxbeVel.parseString(text, "|") splits this into A cat, A dog and A
// parrot.
mode.enPhrase = "A cat|A dog|A parrot";
mode.ruPhrase = "Кошка|Собака|Попугай";
mode.restartBtn = Btn("restart", mode);
game.shareCanvasGroup = With<CanvasGroup>("sharePanel", mode);
// The cast holds because every object's transform is a RectTransform in these stubs. With
// sizeDelta 1080 by 1080, its rect is (-540, -540, 1080, 1080), so Share captures a 1080 by 1080
// texture.
game.shareRect = (RectTransform)game.shareCanvasGroup.transform;
game.shareRect.sizeDelta = new Vector2(1080, 1080);
Btn("share", game.shareCanvasGroup, game.btnShare);
Btn("save", game.shareCanvasGroup, game.btnSaveImage);

// The sound board: four tabs over four groups, the last of phrases
mode.soundModeObj = Add("soundBoard", mode);
// Tabs and groups pair by index. lockCategoryList locks tabs 2 and 3, and groupContentL fills the
// groups in the same order, the last one with phrases under its list object.
mode.groupBtnL = Enumerable.Range(0, 4).Select(i => Btn("tab" + i, mode.soundModeObj.transform, null, true)).ToList();
mode.groupTransL = Enumerable.Range(0, 4).Select(i => Add("group" + i, mode.soundModeObj.transform).transform).ToList();
Add("list", mode.groupTransL[3]);
mode.lockCategoryList = new List<bool> { false, false, true, true };
mode.groupContentL = new List<GameMode.GroupContent> {
	Group(null, null, "cat", "dog"), Group(null, null, "horn", "bell", "drum", "whistle"), Group(null, null, "rain", "wind"),
	Group("Hello|Goodbye", "Привет|Пока", "hello", "goodbye") };
// An inactive root of its own keeps the prefab buttons asleep and out of GameObject.Find, which
// returns only objects active in the hierarchy.
GameObject prefabs = new GameObject("prefabs");
prefabs.SetActive(false);
// Locked, so the prefab and each copy made from it carry a lock image.
mode.btnIconPrefab = Btn("soundBtn", prefabs.transform, null, true);
Picture("icon", mode.btnIconPrefab);
mode.btnPhrasePrefab = Btn("phraseBtn", prefabs.transform, null, true);
With<Text>("label", mode.btnPhrasePrefab);

// Toys
mode.toysModeObj = Add("toys", mode);
mode.toysTrans = mode.toysModeObj.transform;
mode.toysGroupContent = Group("Rattle|Squeaker", "Погремушка|Пищалка", "rattle", "squeaker");
mode.btnToysPrefPrefab = Btn("toyBtn", prefabs.transform, null, true);
Picture("icon", mode.btnToysPrefPrefab);
With<Text>("label", mode.btnToysPrefPrefab);

// The popup over all screens, the toast, and the scene's services
game.rxPopup = With<RxPopup>("popup", root.transform, false);
game.rxPopup.questionText = With<Text>("question", game.rxPopup);
game.rxPopup.yesBtn = Btn("yes", game.rxPopup);
game.rxPopup.yesText = game.rxPopup.yesBtn.gameObject.AddComponent<Text>();
VToast toast = With<VToast>("toast", root.transform);
toast.text = With<Text>("toastText", toast);
toast.text.gameObject.SetActive(false);
With<EventSystem>("EventSystem", root.transform).gameObject.AddComponent<DragCorrector>();
VSound sound = With<VSound>("audio", root.transform);
// The tap clip has its own source; VSound.Play adds a further AudioSource to this object for each
// clip it plays.
sound.tapSource = sound.gameObject.AddComponent<AudioSource>();
sound.tapSource.clip = new AudioClip("tap");
mode.microphone = With<MicrophoneInput>("microphone", root.transform);
With<AndroidExtras>("androidExtras", root.transform);

game.preferences = new VSharedPreferences { fileName = "shared_prefs.xml" };
game.urlMoreGames = "https://apps.example/more-games";
game.urlPolicy = "https://apps.example/privacy-policy";

// Each script on an active object now gets Awake and OnEnable. The popup, choose and game screens
// stay inactive and so remain asleep.
root.SetActive(true);
Player.Run(System.Console.In);
