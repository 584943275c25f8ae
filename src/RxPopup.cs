using System;
using UniRx;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Asks whether to watch a rewarded ad to open an element; getResult emits the ad's result.
public class RxPopup : MonoBehaviour {
	public Text questionText;
	public Text yesText;
	public Button yesBtn;

	private Subject<ShowResult> result = new Subject<ShowResult>();

	public IObservable<ShowResult> getResult => result;

	void Awake()
	{
		yesBtn.OnClickAsObservable().Subscribe(_ => showAd()).AddTo(this);
	}

	public void init(int type, int id)
	{
		questionText.text = LanguageController.GetString("video");
		yesText.text = LanguageController.GetString("yes");
		gameObject.SetActive(true);
	}

	// A failed ad gives no result, only the toast.
	void showAd()
	{
		Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = r => {
			if (r == ShowResult.Failed)
				VToast.showEvent.OnNext(LanguageController.GetString("unity_failed"));
			else
				result.OnNext(r);
		}});
	}
}
