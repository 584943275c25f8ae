// Stand-in for the AdMob interstitial controller: prints where an ad would be offered.
using System;

public class AdmobController {
	public static AdmobController Instance { get; } = new AdmobController();

	public void SceneLoading() => Console.WriteLine("interstitial");
}
