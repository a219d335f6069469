using UnityEngine;

/// <summary>
/// One ad of the network, its format chosen by adType; the network's answers are raised as events.
/// </summary>
public class HeyzapAd : BaseHeyzapAd {

	public AdsManager.AdType adType;

	public override event System.Action OnComplete;
	public override event System.Action OnError;
	public override event System.Action OnLoaded;

	// AdType and AdFormat list the formats in the same order.
	AdFormat format {
		get { return (AdFormat)(int)adType; }
	}

	protected override void Awake () {
		base.Awake ();
		AdNetwork.Listener += OnNetworkEvent;
	}

	void OnDestroy () {
		AdNetwork.Listener -= OnNetworkEvent;
	}

	void Start () {
		Load ();
	}

	void OnNetworkEvent (AdFormat adFormat, AdEvent adEvent) {
		if (adFormat != format)
			return;
		System.Action action = adEvent == AdEvent.Loaded ? OnLoaded : adEvent == AdEvent.Completed ? OnComplete : OnError;
		if (action != null)
			action ();
	}

	public override void Load () {
		AdNetwork.Fetch (format);
	}

	public override void Show () {
		AdNetwork.Show (format);
		AdNetwork.Fetch (format);
	}

	public override void Hide () {
		AdNetwork.Hide (format);
	}

	public override bool IsAvailable () {
		return AdNetwork.IsAvailable (format);
	}
}
