/*
 * Unit tests that build single components on fresh GameObjects and advance them by calling
 * Player.Frame in-process rather than starting the built example. Some tests switch the LANG
 * variable, which the stub reads on every language lookup, or redirect Console input and output
 * and check the printed text.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

// Small components, driven in-process one frame at a time.
public class ComponentTests {
	static T Make<T>() where T : Component, new() => new GameObject().AddComponent<T>();

	[Fact]
	public void Localization() {
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		GameObject title = new GameObject();
		// The object stays inactive until both components are added, so whatever runs on
		// activation already finds the Text; the assertion expects the [enter] marker in text_ru
		// to become a newline.
		title.SetActive(false);
		title.AddComponent<LocalizeText>().text_ru = "A[enter]B";
		title.AddComponent<Text>();
		title.SetActive(true);
		// A key with no translation is expected to come back unchanged as "nope".
		Assert.Equal(("Да", "A\nB", "nope"), (LanguageController.GetString("yes"), title.GetComponent<Text>().text, LanguageController.GetString("nope")));
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Assert.Equal("Yes", LanguageController.GetString("yes"));
	}

	[Fact]
	public void ItemJumpMovesWhileEnabledAndResetsOnEnable() {
		ItemJump jump = Make<Image>().gameObject.AddComponent<ItemJump>();
		// Two frames let the jump move the object off y = 0; turning the object off and on must
		// put it back at 0.
		Player.Frame();
		Player.Frame();
		Assert.NotEqual(0, jump.transform.localPosition.y);
		jump.gameObject.SetActive(false);
		jump.gameObject.SetActive(true);
		Assert.Equal(0, jump.transform.localPosition.y);
	}

	[Fact]
	public void DragCorrectorScalesTheThresholdToDpi() {
		EventSystem events = Make<EventSystem>();
		events.gameObject.AddComponent<DragCorrector>();
		Player.Frame();
		// The stub's Screen.dpi is fixed at 420, so 12 is the threshold the component is expected
		// to derive for that density.
		Assert.Equal(12, events.pixelDragThreshold);
	}

	[Fact]
	public void AndroidExtrasAlertAndToast() {
		AndroidExtras extras = Make<AndroidExtras>();
		var output = new StringWriter();
		Console.SetOut(output);
		// The two queued lines answer the two alerts in order: "OK" gives the positive click, "No"
		// the negative one.
		Console.SetIn(new StringReader("OK\nNo\n"));
		extras.showAlertDialog("?", "OK", "No");
		extras.showAlertDialog("?", "OK", "No");
		extras.showToast("hi");
		Assert.Equal("alert ? [OK] [No]\npositive clicked\nalert ? [OK] [No]\nnegative clicked\ntoast hi\n", output.ToString());
	}

	[Fact]
	public void FailedAdGivesNoResultButTheToast() {
		GameObject go = new GameObject();
		go.SetActive(false);
		RxPopup popup = go.AddComponent<RxPopup>();
		popup.questionText = popup.yesText = go.AddComponent<Text>();
		popup.yesBtn = go.AddComponent<Button>();
		var seen = new List<object>();
		VToast.showEvent.Subscribe(seen.Add);
		popup.getResult.Subscribe(r => seen.Add(r));
		popup.init(0, 0);
		// The Failed answer must raise only the toast event, the Finished answer only the result,
		// so seen ends up holding exactly one of each, in that order.
		foreach (var answer in new[] { ShowResult.Failed, ShowResult.Finished }) {
			Advertisement.answer = answer;
			popup.yesBtn.onClick.Invoke();
		}
		Assert.Equal(new object[] { LanguageController.GetString("unity_failed"), ShowResult.Finished }, seen);
	}
}
