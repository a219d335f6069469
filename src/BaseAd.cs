/*
 * Base for ad components that wraps the abstract Show and Load in overloads that store callbacks,
 * then routes the subclass's complete, error and loaded events to them. Awake subscribes the
 * private handlers, so subclasses that override Awake must call the base one. Each handler clears
 * the callback it ran, so a stored callback fires once per Show or Load call.
 */
using UnityEngine;

public abstract class BaseAd : MonoBehaviour, IAd {
	
	private System.Action completeAction;
	private System.Action errorAction;
	private System.Action loadedAction;


	protected virtual void Awake() {
		OnComplete += CompleteCallback;
		OnError += ErrorCallback;
		OnLoaded += LoadedCallback;
	}

	public void Show(System.Action completeAction, System.Action errorAction = null) {
		this.completeAction = completeAction;
		// Show and Load share errorAction, so a later call replaces the error callback of an
		// earlier pending one.
		this.errorAction = errorAction;
		Show ();
	}

	public void Load(System.Action loadedAction, System.Action errorAction = null) {
		this.loadedAction = loadedAction;
		this.errorAction = errorAction;
		Load ();
	}

	private void CompleteCallback() {
		if (completeAction != null) {
			completeAction.Invoke ();
			// Clearing errorAction as well means a later error event reaches no caller.
			this.completeAction = null;
			this.errorAction = null;
		}
	}

	private void ErrorCallback() {
		if (errorAction != null) {
			errorAction.Invoke ();
			this.errorAction = null;
		}
	}

	private void LoadedCallback() {
		// A loaded event with no pending Load callback is ignored and clears nothing.
		if (loadedAction != null) {
			loadedAction.Invoke ();
			this.loadedAction = null;
			this.errorAction = null;
		}
	}

	#region IAd implementation

	public abstract event System.Action OnComplete;
	public abstract event System.Action OnError;
	public abstract event System.Action OnLoaded;
	public abstract void Hide ();
	public abstract void Load ();
	public abstract void Show ();
	public abstract bool IsAvailable ();

	#endregion
}
