// Stand-in for the AdMob interstitial ad controller: shows no ad, it prints that one would be offered.
using System;

public class AdmobController {
	public static AdmobController Instance { get; } = new AdmobController();

	public void SceneLoading() => Console.WriteLine("interstitial");
}
