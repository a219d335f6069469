/// <summary>
/// An ad placement: load, show, hide, and the network's answers.
/// </summary>
public interface IAd {
	event System.Action OnComplete;
	event System.Action OnError;
	event System.Action OnLoaded;
	void Hide ();
	void Load ();
	void Show ();
	bool IsAvailable ();
}
