using UnityEngine;

/// <summary>
/// Starts the ad network with the publisher id.
/// </summary>
public class HeyzapHandler : MonoBehaviour {

	public string publisherId;

	public void Init () {
		AdNetwork.Start (publisherId);
	}
}
