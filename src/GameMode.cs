/*
 * Runs a voice-recording mini-game screen and its sound-board panels, switched by game.choose: 0
 * and 1 show the record view, 2 the grouped sound buttons, and 3 the toys panel. Holding the
 * record button starts the microphone and a 0.05 s interval that draws a loudness wave on the
 * LineRenderer. Releasing it stops both, then shows either a result after two seconds or a failure
 * toast. Start builds the sound, phrase, category and toy buttons once. A locked entry opens
 * game.rxPopup, and on the popup's first result an unlock flag is stored in PlayerPrefs. OnEnable
 * creates the three CompositeDisposable sets that OnDisable clears, so the subscriptions in them
 * end with each activation.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
public class GameMode : MonoBehaviour {
    public Game game;
    public MicrophoneInput microphone;

    [Header("UI")]
    public Image recordBtnImage;
    public Button restartBtn;
    public Button playBtn;

    [Header("Ресурсы Объекты")]
    public GameObject recordObj;
    public LineRenderer lineRend;
    [Serializable]
    public class PathLine {
        public List<Vector3> v3List;
    }
    public PathLine pathLine;
    public Transform pointTrans;
    /// <summary>
    /// Index 0 is shown for choose 0 and index 1 for choose 1; both are hidden in the other modes.
    /// </summary>
    public GameObject[] humanAnimalObjM;
    public LoadIndicator indicatorScreen;
    public GameObject resultObj;

    public List<AudioClip> animalAudioClipL;
    public Text animalText;
    public GameObject soundModeObj;

    [Header("Параметры Настройки")]
    public string ruPhrase;
    public string enPhrase;
    /// <summary>
    /// Filled in OnEnable from ruPhrase or enPhrase, depending on the system language; one entry is
    /// picked at random for animalText.
    /// </summary>
    public List<string> phraseL;
    public int numGroup;
    [Serializable]
    public class GroupContent {
        public List<AudioClip> clipL;
        public List<bool> lockL;
        public List<Sprite> spriteL;
        public string enPhrase;
        public string ruPhrase;
    }
    /// <summary>
    /// Indexed in step with groupTransL. Start reads entry 3 unconditionally, so the list needs at
    /// least four entries, and that entry builds text phrase buttons instead of icon buttons.
    /// </summary>
    public List<GroupContent> groupContentL;
    public List<Transform> groupTransL;
    public Button btnIconPrefab;
    public Button btnPhrasePrefab;
    /// <summary>
    /// Category tab buttons, indexed in step with groupTransL and lockCategoryList.
    /// </summary>
    public List<Button> groupBtnL;

    [Header("Игрушки")]
    public GameObject toysModeObj;
    public Transform toysTrans;
    public Button btnToysPrefPrefab;
    public GroupContent toysGroupContent;

    [Header("...")]
    public Sprite[] recordSprites;

    /// <summary>
    /// Set by CheckOldPlayer at Start and read by every lock check built after it.
    /// </summary>
    public bool isOldPlayer;
    public List<bool> lockCategoryList;

    /// <summary>
    /// Subscriptions for one activation: the record button, restart, play, and the two-second
    /// result timer.
    /// </summary>
    CompositeDisposable dis;
    /// <summary>
    /// Holds only the wave interval while the record button is down; btnUp clears it to stop
    /// sampling.
    /// </summary>
    CompositeDisposable disBtn;

    /// <summary>
    /// Holds at most one pending popup-result listener, because each locked click clears it before
    /// subscribing again.
    /// </summary>
    CompositeDisposable adsDisposible;

    Tweener tween;
    /// <summary>
    /// timer counts recorded seconds in 0.05 steps and max holds the peak loudness; btnUp checks
    /// both.
    /// </summary>
    float timer, max;
    void OnEnable() {
        dis = new CompositeDisposable();
        disBtn = new CompositeDisposable();
        adsDisposible = new CompositeDisposable();

        if (game.choose == 0) { // Человек
            humanAnimalObjM[0].SetActive(true);
            humanAnimalObjM[1].SetActive(false);
        }
        else if (game.choose == 1) { // Животные
            humanAnimalObjM[1].SetActive(true);
            humanAnimalObjM[0].SetActive(false);
        }
        else {
            humanAnimalObjM[0].SetActive(false);
            humanAnimalObjM[1].SetActive(false);
        }

        lineRend.sortingLayerName = "UI";
        lineRend.sortingOrder = 10;
        recordBtnImage.OnPointerDownAsObservable().Subscribe(_ => btnDown()).AddTo(dis);
        recordBtnImage.OnPointerUpAsObservable().Subscribe(_ => btnUp()).AddTo(dis);
        restartBtn.OnClickAsObservable().Subscribe(_ => game.btnBack()).AddTo(dis);
        // Picked once per activation and captured by the handler, so every play press repeats the
        // same clip until the object is enabled again.
        int randSoundIndex = UnityEngine.Random.Range(0, animalAudioClipL.Count);
        playBtn.OnClickAsObservable().Subscribe(_ =>VSound.Play(animalAudioClipL[randSoundIndex])).AddTo(dis);
        phraseL = IxbeVel.parseString(Application.systemLanguage == SystemLanguage.Russian ? ruPhrase : enPhrase, "|");
        animalText.text = phraseL[UnityEngine.Random.Range(0, phraseL.Count)];
        // The record view is active for choose 0 and 1, the sound panels for 2, and the toys panel
        // for 3.
        recordObj.SetActive(game.choose < 2);
        soundModeObj.SetActive(game.choose == 2);
        toysModeObj.SetActive(game.choose== 3);

        // Undoes what a successful btnUp leaves behind, which hid the record button and turned off
        // its raycasts.
        resultObj.SetActive(false);
        indicatorScreen.gameObject.SetActive(false);
        recordBtnImage.raycastTarget = true;
        recordBtnImage.gameObject.SetActive(true);
    }

    private void Start() {
        // Must run first, because every lock icon and click check built below reads isOldPlayer.
        CheckOldPlayer();

        // Labels for group 3's phrase buttons; s[ii] must exist for each clip index of that group.
        List<string> s = IxbeVel.parseString(Application.systemLanguage == SystemLanguage.Russian ? groupContentL[3].ruPhrase : groupContentL[3].enPhrase, "|");

        for (int i = 0; i < groupContentL.Count; i++) {
            for (int ii = 0; ii < groupContentL[i].clipL.Count; ii++) {
                // Groups other than 3 get icon buttons under their own panel; group 3 gets text
                // buttons under that panel's first child.
                if (i != 3) {
                    Button btn = Instantiate(btnIconPrefab);
                    btn.transform.SetParent(groupTransL[i]);
                    btn.transform.localScale = Vector3.one;
                    IxbeVel.findChildObj(btn.transform, "icon").GetComponent<Image>().sprite = groupContentL[i].spriteL[ii];
                    BtnClickAndLock(btn, i, ii);
                }
                else {
                    Button btn = Instantiate(btnPhrasePrefab);
                    btn.transform.SetParent(groupTransL[i].GetChild(0));
                    btn.transform.localScale = Vector3.one;
                    btn.GetComponentInChildren<Text>(true).text = s[ii];
                    BtnClickAndLock(btn, i, ii);
                }
            }
        }

        for (int i = 0; i < groupBtnL.Count; i++) {
            // Copies the loop index so each click handler keeps its own category.
            int ii = i;
            // The lock icon shows only when lockCategoryList flags the category, its key
            // category_<index> is still 0, and isOldPlayer is false.
            IxbeVel.findChildObj(groupBtnL[ii].transform, "lock").SetActive(lockCategoryList[ii] && PlayerPrefs.GetInt("category_" + ii, 0) == 0 && !isOldPlayer);
            groupBtnL[ii].OnClickAsObservable().Subscribe(_ => {
                VSound.Tap();
                if(!lockCategoryList[ii] || PlayerPrefs.GetInt("category_" + ii, 0) == 1 || isOldPlayer) {
                    btnGroup(ii);
                }
                else {
                    adsDisposible.Clear();
                    game.rxPopup.init(0 , 0);
                    // On the first result the popup emits, the handler hides the popup, saves the
                    // unlock and recomputes the lock icon.
                    game.rxPopup.getResult.Take(1).Select(r => r == UnityEngine.Advertisements.ShowResult.Finished).Subscribe(__ => {
                        game.rxPopup.gameObject.SetActive(false);
                        PlayerPrefs.SetInt("category_" + ii, 1);
                        IxbeVel.findChildObj(groupBtnL[ii].transform, "lock").SetActive(lockCategoryList[ii] && PlayerPrefs.GetInt("category_" + ii, 0) == 0 && !isOldPlayer);
                    }).AddTo(adsDisposible);
                }
            }).AddTo(this);
        }

        // Opens the first category, so exactly one panel is visible at start.
        btnGroup(0);

        // ss[i] labels toy i, so this list needs an entry for each sprite.
        List<string> ss = IxbeVel.parseString(Application.systemLanguage == SystemLanguage.Russian ? toysGroupContent.ruPhrase : toysGroupContent.enPhrase, "|");
        for (int i = 0; i < toysGroupContent.spriteL.Count; i++) {
            int ii = i;
            Button btn = Instantiate(btnToysPrefPrefab);
            btn.transform.SetParent(toysTrans);
            btn.transform.localScale = Vector3.one;
            IxbeVel.findChildObj(btn.transform, "icon").GetComponent<Image>().sprite = toysGroupContent.spriteL[i];
            btn.GetComponentInChildren<Text>(true).text = ss[i];
            // Toy locks ignore isOldPlayer; toy unlocks are stored under sound_toys_<index>.
            IxbeVel.findChildObj(btn.transform, "lock").SetActive(toysGroupContent.lockL[ii] && PlayerPrefs.GetInt("sound_toys_" + ii, 0) == 0);
            btn.OnClickAsObservable().Subscribe(_ => {
                VSound.StopAllSounds();
                if (!toysGroupContent.lockL[ii] || PlayerPrefs.GetInt("sound_toys_" + ii, 0) == 1) {
                    VSound.Play(toysGroupContent.clipL[ii]);
                }
                else {
                    adsDisposible.Clear();
                    game.rxPopup.init(0, 0);
                    game.rxPopup.getResult.Take(1).Select(r => r == UnityEngine.Advertisements.ShowResult.Finished).Subscribe(__ => {
                        game.rxPopup.gameObject.SetActive(false);
                        PlayerPrefs.SetInt("sound_toys_" + ii, 1);
                        IxbeVel.findChildObj(btn.transform, "lock").SetActive(toysGroupContent.lockL[ii] && PlayerPrefs.GetInt("sound_toys_" + ii, 0) == 0);
                    }).AddTo(adsDisposible);
                }
            }).AddTo(this);
        }
    }

    /// <summary>
    /// Sets the lock icon and the click handler for clip ii of group i. Unlocks are stored under
    /// sound_&lt;i&gt;_&lt;ii&gt;, and both the icon and the click check also read isOldPlayer.
    /// </summary>
    void BtnClickAndLock(Button btn , int i , int ii) {
        //change icons lock
        IxbeVel.findChildObj(btn.transform, "lock").SetActive(groupContentL[i].lockL[ii] && PlayerPrefs.GetInt("sound_" + i + "_" + ii , 0) == 0 && isOldPlayer);
        btn.OnClickAsObservable().Subscribe(_ => {
            VSound.StopAllSounds();
            if (!groupContentL[i].lockL[ii] || PlayerPrefs.GetInt("sound_" + i + "_" + ii , 0) == 1 || !isOldPlayer) {
                VSound.Play(groupContentL[i].clipL[ii]);
            }
            else {
                adsDisposible.Clear();
                game.rxPopup.init(0 , 0);
                game.rxPopup.getResult.Take(1).Select(r => r == UnityEngine.Advertisements.ShowResult.Finished).Subscribe(__ => {
                    game.rxPopup.gameObject.SetActive(false);
                    PlayerPrefs.SetInt("sound_" + i + "_" + ii , 1);
                    IxbeVel.findChildObj(btn.transform, "lock").SetActive(groupContentL[i].lockL[ii] && PlayerPrefs.GetInt("sound_" + i + "_" + ii , 0) == 0);
                }).AddTo(adsDisposible);
            }
        }).AddTo(this);
    }

    /// <summary>
    /// Shows panel ii and marks its tab by making it the only non-interactable one; every other
    /// panel is hidden.
    /// </summary>
    void btnGroup(int ii) {
        foreach (var item in groupBtnL) {
            item.interactable = true;
        }
        foreach (var item in groupTransL) {
            item.gameObject.SetActive(false);
        }
        groupBtnL[ii].interactable = false;
        groupTransL[ii].gameObject.SetActive(true);
    }

    /// <summary>
    /// timer and max are reset before the permission check, so if permission is not granted they
    /// stay at zero and the next btnUp reports a failure.
    /// </summary>
    public void btnDown() {
        int counter = 0;
        int pointCount = 50;
        timer = 0;
        max = 0;
        if (!RequestPermissionMicro()) {
            return;
        }
        recordBtnImage.sprite = recordSprites[1];
        microphone.Record();
        // Every 0.05 s the handler advances timer, tracks the peak loudness, and writes 50 new
        // wave points.
        Observable.Interval(TimeSpan.FromSeconds(0.05f)).Subscribe(_ => {
            timer += 0.05f;
            max = Mathf.Max(max, microphone.loudness.Value);
            for (int i = 0; i < pointCount; i++) {
                // Height is the clamped loudness times a random 2 to 5, times a tent factor that
                // peaks at i = 25. With loudness 4 and a random factor of 3, i = 25 gives 12, i =
                // 10 gives 12 × (1 − 15/25) = 4.8, and i = 0 gives 0.
                float center = Mathf.Clamp(microphone.loudness.Value , 0.3f , 15) * UnityEngine.Random.Range(2f , 5f) * (1 - Mathf.Abs(i - pointCount / 2) / (pointCount / 2f));
                // counter runs 1, 0, 1, 0, so successive points flip sign and form a zigzag.
                counter++;
                if (counter % 2 == 0) {
                    counter = 0;
                }
                center *= counter == 0 ? 1 : -1;
                pointTrans.localPosition = new Vector3(pointTrans.localPosition.x , center , pointTrans.localPosition.z);
                pathLine.v3List.Add(pointTrans.transform.localPosition);
                // The very first point is added twice, so the line starts with two positions.
                if (pathLine.v3List.Count < 2) pathLine.v3List.Add(pointTrans.transform.localPosition);
                // Keeps only the latest 50 points by dropping the oldest.
                if (pathLine.v3List.Count > pointCount) {
                    pathLine.v3List.RemoveAt(0);
                }
                if (lineRend.positionCount < pointCount) lineRend.positionCount++;
                for (int ii = 0; ii < lineRend.positionCount; ii++) {
                    // Each point is shifted right by 10 units per step from the newest. The newest
                    // point stays at its own x, and the oldest of 50 sits 490 units to the right.
                    lineRend.SetPosition(ii , pathLine.v3List[ii] + Vector3.right * 10 * (lineRend.positionCount - 1 - ii));
                }
            }
        }).AddTo(disBtn);
    }

    /// <summary>
    /// A recording counts only if timer passed 0.5 s and the peak loudness went above 1.
    /// </summary>
    public void btnUp() {
        disBtn.Clear();
        tween.Kill();
        recordBtnImage.sprite = recordSprites[0];
        microphone.StopRecord();
        if (timer > 0.5f && max > 1) {
            recordBtnImage.raycastTarget = false;
            recordBtnImage.gameObject.SetActive(false);
            // Shrinks the wave to a single position while the indicator is showing.
            lineRend.positionCount = 1;
            indicatorScreen.gameObject.SetActive(true);
            // Added to dis, so disabling the object during the two seconds cancels the result
            // reveal.
            Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ => {
                indicatorScreen.gameObject.SetActive(false);
                recordObj.SetActive(false);
                resultObj.SetActive(true);
                // Choose 0 shows the play button; choose 1 shows the random animal phrase instead.
                if (game.choose == 0) {
                    playBtn.gameObject.SetActive(true);
                    animalText.transform.parent.gameObject.SetActive(false);
                }
                else if (game.choose == 1) {
                    playBtn.gameObject.SetActive(false);
                    animalText.transform.parent.gameObject.SetActive(true);
                }
            }).AddTo(dis);
        }
        else {
            // On failure the record button stays active, so the player can hold it again.
            VToast.showEvent.OnNext(LanguageController.GetString("record_failed"));
            timer = 0;
        }
    }

    /// <summary>
    /// Sets isOldPlayer to true when any group sound already has its unlock flag, stopping at the
    /// first match.
    /// </summary>
    void CheckOldPlayer() {
        isOldPlayer = false;
        for (int i = 0; i < groupContentL.Count; i++) {
            for (int ii = 0; ii < groupContentL[i].clipL.Count; ii++) {
                if (PlayerPrefs.GetInt("sound_" + i + "_" + ii, 0) == 1) {
                    isOldPlayer = true;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Stops the microphone, clears all three subscription sets (including a pending result timer),
    /// hides the popup, removes sounds, and empties the wave so the next OnEnable starts from one
    /// point.
    /// </summary>
    void OnDisable() {
        microphone.StopRecord();
        dis.Clear();
        disBtn.Clear();
        adsDisposible.Clear();
        game.rxPopup.gameObject.SetActive(false);
        VSound.StopAllSounds();
        VSound.DestroyAllSounds();

        pathLine.v3List.Clear();
        lineRend.positionCount = 1;
        pointTrans.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns true at once when RECORD_AUDIO is already granted. Otherwise it starts the request
    /// and returns rtn, which begins false and is changed only by the request's callbacks.
    /// </summary>
    public bool RequestPermissionMicro() {
        if (UniAndroidPermission.IsPermitted(AndroidPermission.RECORD_AUDIO)) {
            return true;
        }
        bool rtn = false;
        UniAndroidPermission.RequestPremission(AndroidPermission.RECORD_AUDIO, () => {
            rtn = true;
        }, () => {
            // Что делать, когда пользователь отклонил запрос
            rtn = false;
        });
        return rtn;
    }
}
