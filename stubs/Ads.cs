// Stand-in for the ad service (AdsUtility and AdmobMediationManager; not the service): it logs each
// ad it would show or hide.
using UnityEngine;

public enum BigBannerPosition { Left }

public static class AdsUtility
{
	public static void showBigBanner(BigBannerPosition position) { Debug.Log("Ad: big banner shown, " + position); }
	public static void hideBigBanner() { Debug.Log("Ad: big banner hidden"); }
}

public class AdmobMediationManager
{
	static readonly AdmobMediationManager instance = new AdmobMediationManager();
	public static AdmobMediationManager Instance { get { return instance; } }

	public void showBanner() { Debug.Log("Ad: banner shown"); }
	public void hideBanner() { Debug.Log("Ad: banner hidden"); }
	public void showInterstitialAd() { Debug.Log("Ad: interstitial shown"); }
}
