/*
 * Button handler that shows the AdsManager's rewarded ad when it is available and passes the
 * result to UnityEvents assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
public class RewardedVideoAd : MonoBehaviour {

	public UnityEvent rewardEvent;
	public UnityEvent errorEvent;
	public UnityEvent notAvailableEvent;

	public void OnClick(){
		var adsManager = AdsManager.Instance;
		if (adsManager != null) {
			// Reads the field directly rather than through GetAd.
			var rewardedAd = adsManager.rewardedAd;
			if (rewardedAd.IsAvailable ()) {
				// BaseAd runs RewardCallback on completion and then drops both callbacks for this
				// Show call.
				rewardedAd.Show (RewardCallback, ErrorCallback);
			} else {
				Debug.LogError ("Rewarded Video Ad not available");
				// When no ad is ready, listeners can react, for example by hiding the button.
				if (notAvailableEvent != null) {
					notAvailableEvent.Invoke ();
				}
			}
		} else {
			Debug.LogError ("AdsManager not present");
		}
	}

	private void RewardCallback() {
		if (rewardEvent != null) {
			rewardEvent.Invoke ();
		} else {
			Debug.LogError ("Reward event listener not present");
		}
	}
	    
	private void ErrorCallback() {
		if (errorEvent != null) {
			errorEvent.Invoke ();
		}
	}
}
