using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

// Shows the UI elements of one state, such as a screen's buttons, by scaling them up.
public class VUIAnimator : MonoBehaviour {
	static List<VUIAnimator> all = new List<VUIAnimator>();

	public string state;

	void Awake()
	{
		all.Add(this);
	}

	public static void SetDefault(string state)
	{
		foreach (VUIAnimator animator in all.FindAll(a => a.state == state))
			animator.transform.localScale = Vector3.zero;
	}

	// Mode 1 tweens to full scale over 0.3 s; mode 0 sets it at once.
	public static void SetState(string state, int mode)
	{
		foreach (VUIAnimator animator in all.FindAll(a => a.state == state)) {
			if (mode == 1)
				animator.transform.DOScale(1f, 0.3f).SetEase(Ease.OutQuad);
			else
				animator.transform.localScale = Vector3.one;
		}
	}
}
