/*
 * Boot sequence in which a StateMachine moves from showing the logo, to loading scene 1 in the
 * background, to activating it. The optional slider fills from 0 to 0.6 over logoTime and from 0.6
 * to 1 during the load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using WelbeVel;
using UnityEngine.Events;

public class Initialization : MonoBehaviour
{
    public float logoTime;
    public enum State
    {
        ShowLogo,
        LoadScene,
        StartScene,
    }

    public Slider slider;

    float loadCounter;
    AsyncOperation async;
    public UnityEvent onAuthenticate;

    StateMachine<State> state;

	void Awake()
	{
		state = new StateMachine<State> (this);
	}

	void Update()
	{
		state.Update();
	}

	void Start()
	{
		state.SetState(State.ShowLogo);

		AnalyticsManager.instance.CreateScreen("Game Started Up");
	}

	void Update_ShowLogo()
	{
		// Unscaled time keeps the logo timer running whatever the time scale; with logoTime 2, one
		// second in shows 0.3.
		loadCounter += Time.unscaledDeltaTime;

		if(slider != null)
			slider.value = (loadCounter / logoTime) * 0.6f;
		
		if(loadCounter > logoTime)
		{
			state.SetState(State.LoadScene);
		}
	}

	void Begin_LoadScene()
	{
		//Handle any authentications here
		if(!AchievementsManager.instance.AchievementsDisabled)
		{
			// Sign-in is attempted only when achievements are enabled, and onAuthenticate fires
			// only on success; the load starts without waiting for it.
			GooglePlayGames.PlayGamesPlatform.Activate();

			Social.localUser.Authenticate((bool b)=>
			{
				if(b)
				{
					onAuthenticate.Invoke();
				}
			});

		}

			async = SceneManager.LoadSceneAsync(1);
			async.allowSceneActivation = false;
			StartCoroutine(LoadSceneByIndex());
	}
	
	IEnumerator LoadSceneByIndex()
	{
		// While activation is held back, Unity's load progress stops at 0.9, so the wait ends at
		// 0.85; a progress of 0.5 shows 0.8.
		while(async.progress < 0.85f)
		{
			float progress = 0.6f + (async.progress * 0.4f);
			if(slider != null)
				slider.value = progress;
			yield return null;
		}
		
		state.SetState(State.StartScene);
	}
	
	void Begin_StartScene()
	{
		if(slider != null)
			slider.value = 1;
		async.allowSceneActivation = true;
	}
}
