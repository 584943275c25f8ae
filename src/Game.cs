/*
 * Drives three screens (menu, item choice and game) along with item unlocking, sound and vibration
 * toggles, and sharing. Awake loads unlock flags into openItemL, draws the lock icons, then wires
 * the choice buttons; each step reads what the one before it set. Tapping an open item switches to
 * the game screen, while tapping a locked one opens rxPopup and unlocks the item on the popup's
 * first result. changeScreen performs every screen transition and also sets the animator state for
 * the screen shown. Escape steps back one screen.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Game : MonoBehaviour {	
	/// <summary>
	/// Set in Awake; the last Game to wake overwrites it.
	/// </summary>
	public static Game instance;

	[Header("Контроллеры")]
	public RxPopup rxPopup;
    public VSharedPreferences preferences;
    public GameMode gameMode;

	[Header("Настройки")]
	public List<bool> openItemL;

	[Header("Экраны")]
	public CanvasGroup menuCanvasGroup;
    public CanvasGroup chooseCanvasGroup;
    public CanvasGroup gameCanvasGroup;

	[Header("Share")]
	public CanvasGroup shareCanvasGroup;
	public RectTransform shareRect;

	[Header("Выбор итема")]
	public List<Button> btnChooseL;
	/// <summary>
	/// Index into both btnChooseL and openItemL of the item last tapped; the unlock callback reads
	/// it at the moment the popup result arrives.
	/// </summary>
	public int choose = 0;
    /// <summary>
    /// Holds only the pending popup subscription, so a new locked tap can drop the previous one. It
    /// is created in rxSubscribe, so btnChoose must not run before Awake.
    /// </summary>
    private CompositeDisposable adsDisposible;

	[Header("Сcылки")]
	public string urlMoreGames;			
	public string iOSUrlMoreGames;		
	public string urlPolicy;

	private void Awake ()
	{
		instance = this;
        // Must run before loadOpenItem, which reads from preferences.
        preferences.init();
        this.loadOpenItem();
        this.showChoose();
        this.rxSubscribe();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

	private void loadOpenItem ()
	{
		List<int> elem = new List<int>();
		// Checks keys choose1 to choose18; a missing or unparsable value leaves val at 0 and
		// counts as not set.
		for (int i = 1; i <= 18; i++)
		{
		    int val = 0;
            int.TryParse(preferences.getPreferences("choose" + i), out val);
		    if (val == 1)
		    {
				// Only indices 13 to 18 have an effect here: each one sets its own sound
				// PlayerPrefs key to 1.
				if (i==13)
					PlayerPrefs.SetInt("sound_1_3", 1);
		        if (i==14)
		            PlayerPrefs.SetInt("sound_1_4", 1);
		        if (i==15)
		            PlayerPrefs.SetInt("sound_1_5", 1);
		        if (i==16)
		            PlayerPrefs.SetInt("sound_1_9", 1);
		        if (i==17)
		            PlayerPrefs.SetInt("sound_1_10", 1);
		        if (i==18)
		            PlayerPrefs.SetInt("sound_1_11", 1);
		    }
		}
		
		// An item ends up open if it was ticked in the inspector or if PlayerPrefs item plus its
		// index is 1; an entry that is already true stays true.
		for (int i = 0; i < this.openItemL.Count; i++) {
			if(openItemL[i] || PlayerPrefs.GetInt("item" + i, 0)==1 || elem.Any(x => x == i))
				openItemL[i] = true;
			else
				openItemL[i] = false;
		}
	}

	private void rxSubscribe () 
	{
		this.adsDisposible = new CompositeDisposable();
		CompositeDisposable cd = new CompositeDisposable();
		
		// Holding the cheatBtn image for five seconds sets every openItemL entry to true.
		// Releasing earlier clears cd, which cancels the pending timer.
		if (GameObject.Find("cheatBtn")) {
			Image img = GameObject.Find("cheatBtn").GetComponent<Image>();
			img.OnPointerDownAsObservable ().Subscribe (_ => {
				Observable.Timer (TimeSpan.FromSeconds (5)).Subscribe (__ => {
					for(int i = 0; i < this.openItemL.Count; i++){
						openItemL[i] = true;
					}
				}).AddTo (cd);
			}).AddTo (this);
		
			img.OnPointerUpAsObservable ().Subscribe (_ => {
				cd.Clear ();
			}).AddTo (this);
		}

		for (int i = 0; i < btnChooseL.Count; i++) {
			// Copies the loop index so each click handler captures its own value rather than the
			// shared loop variable.
			int ii = i;
			btnChooseL[i].OnClickAsObservable ().Subscribe (_ => {
			    this.btnChoose (ii);
			}).AddTo (this);
		}		
	}

	public void btnChoose(int num)
	{
        VSound.Tap();
		this.choose = num;
		if (this.openItemL[num])
		{				
		    this.applyChoose();
			this.changeScreen(this.gameCanvasGroup, this.chooseCanvasGroup, 1);
		}
		else
		{
            // Drops any earlier popup subscription, so the next result can unlock only the most
            // recently tapped locked item.
            this.adsDisposible.Clear();
            this.rxPopup.init(0, 0);

			// Take(1) ends the subscription after the first result. The callback then unlocks
			// whatever index choose holds at that moment, saves it under item plus that index and
			// refreshes the locks.
			this.rxPopup.getResult					
                .Take (1).Select(r => (r == ShowResult.Finished))
				.Subscribe (_ => {
					this.rxPopup.gameObject.SetActive (false);
					PlayerPrefs.SetInt ("item" + this.choose, 1);
					this.openItemL[this.choose]=true;
				    this.showChoose();
				}).AddTo (this.adsDisposible);
		}
	}

	public void btnBack()
	{
		VSound.Tap ();
        this.changeScreen (this.menuCanvasGroup, this.gameCanvasGroup, 1);
	}

    public void btnBack2()
	{
		VSound.Tap ();
		this.changeScreen (this.menuCanvasGroup, this.chooseCanvasGroup, 1);
	}
	
	public void changeScreen(CanvasGroup show, CanvasGroup hide, int mode = 0)
	{
		// Called on every transition, whatever the mode.
		AdmobController.Instance.SceneLoading ();

		switch (mode) {
		case 0:
			hide.alpha = 0;
			show.alpha = 1;
			hide.gameObject.SetActive (false);
			show.gameObject.SetActive (true);
			break;
		// Crossfades over 0.3 s; hide stays active until its fade completes, so both screens are
		// visible in the meantime. Mode values other than 0 and 1 change no visibility but still
		// set the animator states below.
		case 1:
			show.alpha = 0;
			show.gameObject.SetActive (true);				
			show.DOFade (1f, 0.3f);
			hide.DOFade (0f, 0.3f).OnComplete (()=>{
				hide.gameObject.SetActive (false);				
			});
			break;
		}	

		if(show == this.menuCanvasGroup){
			VUIAnimator.SetDefault("start");
		    VUIAnimator.SetState("start",1);
		}
		
		if(show == this.chooseCanvasGroup){
			VUIAnimator.SetDefault("choose");
			VUIAnimator.SetState("choose", 1);
		}

		if(show == this.gameCanvasGroup){
		    VUIAnimator.SetDefault("game");
		    VUIAnimator.SetState("game",1);
		}
	}

	void applyChoose()
	{
    }

	public void showChoose()
	{
		for (int i = 0; i < this.btnChooseL.Count; i++) {
			// Buttons without a lock child are skipped; the lock shows while the item at the same
			// index is closed.
			GameObject lockObj = IxbeVel.findChildObj (btnChooseL[i].transform, "lock");
			if (lockObj) {
				lockObj.SetActive (!openItemL [i]);
			}
		}
	}

	public void btnPlay()
	{
		VSound.Tap ();
        this.changeScreen (this.chooseCanvasGroup, this.menuCanvasGroup, 1);
	}

	public void btnMoreGames()
	{
		Application.OpenURL (urlMoreGames);
	}

    public void btnPolicy()
    {
        Application.OpenURL(urlPolicy);
    }

    public void btnSound()
    {
        VSound.Tap();
        Preferences.soundEnabled.Value = !Preferences.soundEnabled.Value;
    }

    public void btnVibro()
    {
        VSound.Tap();
        Preferences.vibrationEnabled.Value = !Preferences.vibrationEnabled.Value;
    }


    #region Share
    public void btnShare()
	{
		VSound.Tap ();//global sound

        string tagURL = "#lanberex http://share.example/app";
        // Gives the time in milliseconds with the decimal point removed; for example, a Time.time
        // of 2.5 gives 2500 and the name img_2500.
        string img_name = "img_" + (Time.time * 1000).ToString().Replace(".", string.Empty);        
        string text = LanguageController.GetString("iplay") + " " + LanguageController.GetString("inapp") + " " + LanguageController.GetString("app_name") + " " + tagURL;

	    // Hides the share panel around the share call and restores it two frames later.
	    this.shareCanvasGroup.alpha = 0;
		this.GetComponent<Share>().OnShareTextWithImage(text, img_name, this.shareRect);
		Observable.TimerFrame (2).Subscribe (_ => {
			this.shareCanvasGroup.alpha = 1;
		});
    }
    	
	public void btnSaveImage()
	{
		VSound.Tap ();

        // The u format ends in Z and contains colons; removing the Z and turning colons into
        // underscores keeps both out of the file name.
        string img_name = "img_" + DateTime.Now.ToString("u").Replace("Z", string.Empty).Replace(":", "_") + ".png";		
		string folderName = "/" + LanguageController.GetString("app_name") + "/";

		this.shareCanvasGroup.alpha = 0;
		this.GetComponent<Share>().OnSaveImage(folderName, img_name);
		Observable.TimerFrame (2).Subscribe (_ => {
			this.shareCanvasGroup.alpha = 1;
		});
    }

	#endregion
    
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			// On the menu, Escape quits. The alpha checks below ignore a screen that is still
			// fading in, so a press during a fade does not start another back transition.
			if (this.menuCanvasGroup.gameObject.activeSelf) 
			{
				Application.Quit ();
			}
            
            if (this.chooseCanvasGroup.gameObject.activeSelf && this.chooseCanvasGroup.alpha == 1)
            {
                this.btnBack2();
                // Also hides the popup in case it was left open over the choice screen.
                this.rxPopup.gameObject.SetActive(false);
            }
            if (this.gameCanvasGroup.gameObject.activeSelf && this.gameCanvasGroup.alpha == 1)
            {
                this.btnBack();
            }
        }
    }

    /// <summary>
    /// Run from the inspector context menu; it clears all PlayerPrefs, including item unlocks and
    /// the sound keys.
    /// </summary>
    [ContextMenu("Delete Prefs")]
    void deletePrefs()
    {
        PlayerPrefs.DeleteAll();
    }

}
