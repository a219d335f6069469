/*
 * Heyzap ad base that finds a handler up the hierarchy and initializes it only once.
 */
using UnityEngine;

public abstract class BaseHeyzapAd : BaseAd {

	/// <summary>
	/// Static and shared by all subclasses, so only the first ad whose Awake finds a handler calls
	/// Init.
	/// </summary>
	static bool initComplete = false;
	public HeyzapHandler heyzapHandler;

	protected override void Awake ()
	{
		base.Awake ();

		if (heyzapHandler == null) {
			// The search also checks this object itself before walking up its parents.
			heyzapHandler = GetComponentInParent<HeyzapHandler> ();
		}

		if (heyzapHandler != null && !initComplete) {
			heyzapHandler.Init ();
			initComplete = true;
			Debug.Log ("Heyzap initialized");
		}
	}
}
