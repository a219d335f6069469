/*
 * Holds one ad component per ad type, set up in the scene, and gives the first instance created as
 * a static access point. It keeps the whole chain of parent objects alive across scene loads.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {
	public enum AdType { BANNER = 0, INTERSTITIAL = 1, REWARDED_VIDEO = 2 }

	public BaseAd bannerAd;
	public BaseAd interstitialAd;
	public BaseAd rewardedAd;

	public static AdsManager Instance;

	void Awake(){
		// Only the first instance claims Instance. A later one still survives scene loads but
		// cannot be reached through it.
		if (Instance == null) {
			Instance = this;
		}
		AdsUtils.DontDestroyOnLoadInHierarchy(gameObject);
	}


	/// <summary>
	/// Returns null for any value outside the three enum members.
	/// </summary>
	public BaseAd GetAd(AdType type) {
		switch (type) {
		case (AdType.BANNER):
			return bannerAd;
		case (AdType.INTERSTITIAL):
			return interstitialAd;
		case (AdType.REWARDED_VIDEO):
			return rewardedAd;
		}
		return null;
	}
}
