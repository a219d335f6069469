/*
 * Runs one mission session. Awake builds the mission from LevelManager; Start spawns the player,
 * wires the HUD timer and enters the start-up countdown; Update drives a StateMachine whose
 * Begin_, Update_ and End_ methods are named after the GameState values. Play runs from the
 * countdown into GameInProgress, while a rewind runs the Chronos GlobalClock backwards and then
 * returns to the countdown. GameOver and GameFinish open the failed or completed menu and both end
 * in the GameOver state. Every state method works on the shared current car, toggling its input,
 * physics and damage to freeze or release it.
 */
using UnityEngine;
using Chronos;
using System;
using WelbeVel.Menus;
using WelbeVel;

public class GameManager : MonoBehaviour {
	public enum GameState {
		GameStartUp,
		GameInProgress,
		GameRewind,
		GameOver,
	}

	public enum GameOverType {
		OutOfTime,
		TooMuchDamage,
		OffRoad,
		NoCarsAttached,
	}

	[Header("Rewind")]
	public GlobalClock clock;
	public float rewindSpeed = -1;
	public float rewindtime = 2;
	private float rewindCounter;

	[MenuName]
	[Header("Menus")]
	public int GameOverMenuName;
	[MenuName]
	public int GameFinishMenuName;

	[Header("In Game Music")]
	public AudioClip gameMusic;

	public AudioClip missionfinishSounds;
	public AudioClip missionFailedSounds;
	public GameObject goatWarning;

	public GameObject rockSlide;

	public GameObject nextMission;

	/// <summary>
	/// Raised by the currentCar setter with the newly assigned car, before the camera is
	/// retargeted.
	/// </summary>
	public Action<CarPlayer> carChanged; 

	private CarPlayer _currentCar;
	public CarPlayer currentCar
	{
		set
		{
			_currentCar = value;

			if(carChanged != null)
				carChanged(_currentCar);

			// Each assignment also points the main camera's BikeCamera at the new car, so the view
			// follows a swapped car.
			Camera.main.GetComponent<BikeCamera>().target = _currentCar.transform;
				}

		get{ return _currentCar; }
	}

	public Mission currentMission{ get; set; }

	public StateMachine<GameState> state {get; private set;}
	GameHud gameHud;

	public static GameManager instance;

	//Filter FX
	CameraFilterPack_TV_VHS camFx;

	void Awake()
	{
		// The first GameManager to wake keeps the static reference; later ones leave it alone.
		if(instance == null)
		{
			instance = this;
		}

		//Assign the clock if not done already through the editor.
		if(clock == null)
			clock = FindObjectOfType(typeof(GlobalClock)) as GlobalClock;
		state = new StateMachine<GameState> (this);

		// Built here in Awake so that Start can already spawn the player from it.
		CreateMission ();
	}

	void Start()
	{
		gameHud = GameHud.instance;

		currentMission.SpawnPlayer ();

		camFx = Camera.main.GetComponent<CameraFilterPack_TV_VHS>();
		camFx.enabled = false;

		gameHud.timerUI.time = currentMission.missionTime;
		gameHud.timerUI.recordTime = currentMission.recordTime;
		// When the HUD timer runs out, the mission ends as OutOfTime.
		gameHud.timerUI.onComplete = () => {
			GameOver(GameOverType.OutOfTime);
		};

		state.SetState(GameState.GameStartUp);
	}

	public void CreateMission()
	{
		if(currentMission != null)
			Destroy(currentMission.gameObject);

		currentMission = Instantiate(LevelManager.instance.GetMission());

		currentMission.gameObject.SetActive(true);

		currentMission.StartMission ();
	}

	public void NextObjective()
	{
		if(currentMission.ActivateNextParkSpot())
			GameFinish();
	}

	public void SwitchCamera()
	{
		if(currentCar != null)
			currentCar.SwitchCamera();
	}

	void Update()
	{
		state.Update();
	}

	void Begin_GameStartUp()
	{
		gameHud.countDown.StartCountDown ();

		gameHud.countDown.OnComplete = () => state.SetState(GameState.GameInProgress);

		gameHud.ResetUI();

		// During the countdown the car is frozen with no input, a kinematic body and no damage;
		// Begin_GameInProgress undoes all three.
		currentCar.bikeControl.enabled = false;
		currentCar.carRigidbody.isKinematic = true;
		currentCar.disableDamage = true;

        // The banner shown here is hidden again in End_GameInProgress.
        AdsManager.Instance.bannerAd.Show();
    }


	void Begin_GameInProgress()
	{
		AudioManager.instance.PlayMusic (gameMusic);

		currentCar.carRigidbody.isKinematic = false;
		currentCar.disableDamage = false;
		currentCar.bikeControl.enabled = true;
		currentCar.UnPauseSounds();

		gameHud.timerUI.StartTimer ();

		GameHud.instance.SetParkingArrow(false);
	}

	void End_GameInProgress()
	{
        AdsManager.Instance.bannerAd.Hide();
    }

	void Begin_GameRewind()
	{
		AudioManager.instance.musicAudioSource.pitch = 1.5f;
		AudioManager.instance.PlayMusic(gameMusic);

		AchievementsManager.instance.ProgressAchievement (AchievementsManager.AchievementsType.RewindTime, 1, false);
		
		gameHud.timerUI.StopTimer();

		// A negative time scale on the Chronos global clock plays recorded timelines backwards; -1
		// rewinds at normal speed.
		clock.localTimeScale = rewindSpeed;

		currentCar.bikeControl.crash = false;
		currentCar.carRigidbody.isKinematic = true;
		currentCar.disableDamage = true;

        currentCar.GetComponent<HoverOver>().enabled = false;
        if (currentCar.trailer != null)
		{
			currentCar.trailer.GetComponent<Rigidbody>().isKinematic = true;
		}
        
        // Caps the rewind, so with rewindtime 2 it lasts at most two seconds.
        rewindCounter = rewindtime;

		camFx.enabled = true;
	}

	void Update_GameRewind()
	{
		rewindCounter -= Time.deltaTime;

		// The rewind stops once the HUD timer has climbed back to within a second of the mission's
		// full time, or when the budget runs out; with missionTime 60 it stops when the timer
		// reaches 59.
		if(gameHud.timerUI.time >= currentMission.missionTime - 1 || rewindCounter < 0)
		{
            // Rewinding leads back into the countdown, which freezes the car again before play
            // resumes.
            state.SetState(GameState.GameStartUp);
        }
    }

	/// <summary>
	/// Undoes Begin_GameRewind: normal pitch, no VHS filter and a clock scale of 1, then zeroed
	/// velocities and a car reset so no motion carries over from the rewound frame.
	/// </summary>
	void End_GameRewind()
	{
		AudioManager.instance.musicAudioSource.pitch = 1f;
		camFx.enabled = false;
		clock.localTimeScale = 1;

		currentCar.carRigidbody.velocity = Vector3.zero;
		currentCar.disableDamage = false;

		currentCar.ResetCar ();

		currentCar.GetComponent<HoverOver>().enabled = true;

		if(currentCar.trailer != null)
		{
			currentCar.trailer.GetComponent<Rigidbody>().velocity = Vector3.zero;
			currentCar.trailer.GetComponent<Rigidbody>().isKinematic = false;
		}
	}

	void Begin_GameOver()
	{
		currentCar.disableDamage = true;
		gameHud.timerUI.StopTimer();
		currentCar.carRigidbody.isKinematic = true;
		currentCar.ResetCar ();
		currentCar.PauseSounds();
		AudioManager.instance.StopMusic();
	}
	
	public void GameOver(GameOverType type)
	{
		// The failure menu is opened first so that its text can be set to the reason.
		MissionFailedMenu missionFailedMenu = MenuManager.instance.OpenMenu(GameOverMenuName).menu.GetComponent<MissionFailedMenu>();

		switch(type)
		{
		case GameOverType.OutOfTime:
			missionFailedMenu.missionFailText.text = "Out Of Time!";
			break;
		case GameOverType.TooMuchDamage:
			missionFailedMenu.missionFailText.text = "Too Much Damage!";
			break;
		case GameOverType.OffRoad:
			missionFailedMenu.missionFailText.text = "Off Road!";
			break;
		case GameOverType.NoCarsAttached:
			missionFailedMenu.missionFailText.text = "Lost All Cargo!";
			break;
		}

		currentCar.ResetCar();
		// A time scale of 0 halts every timeline on the global clock while the menu is shown.
		clock.localTimeScale = 0;
		AudioManager.instance.PlayOneShot(missionFailedSounds);
		state.SetState(GameState.GameOver);
	}

	public void GameFinish()
	{
		currentCar.ResetCar();

		// Time spent, taken as the mission time minus what the timer shows: missionTime 60 with 45
		// left gives 15.
		float recordTime = currentMission.missionTime - GameHud.instance.timerUI.time;

		LevelManager.instance.CompleteMission (recordTime, GameHud.instance.timerUI.time, LevelManager.instance.difficulty);

        // The rate prompt shows on every third finish. A stored 0 becomes 1 and a 1 becomes 2; at
        // 2 the prompt shows, the counter drops to -1 and is stored as 0. While the prompt is
        // disabled, the counter keeps rising.
        int rateCounter = PlayerPrefs.GetInt("RateMeCounter", 0);

        Debug.Log("rate counter: " + rateCounter);

        if (rateCounter >= 2 && WelbeVel.Rateme.RatemeHandler.instance.IsDisabled() == false)
        {
            Debug.Log("Showing rate panel");
            WelbeVel.Rateme.RatemeHandler.instance.ShowNow();
            rateCounter = -1;
        }
        PlayerPrefs.SetInt("RateMeCounter", ++rateCounter);

        MissionCompletedMenu missionCompletedMenu = MenuManager.instance.OpenMenu(GameFinishMenuName).menu.GetComponent<MissionCompletedMenu>();

		missionCompletedMenu.currentTime.text = TimerUI.FormatedTimeString(recordTime);

		missionCompletedMenu.yourBestTime.text = TimerUI.FormatedTimeString(LevelManager.instance.GetMissionRecord());
		// Stars scale with the time left against the mission's record time: 20 left of a record of
		// 30 gives round(2.0) = 2.
		int starsCount = Mathf.RoundToInt((GameHud.instance.timerUI.time / currentMission.recordTime) * 3f);

		missionCompletedMenu.SetStars (starsCount);

		GameData.instance.AddMoney (currentMission.reward);
		
		AudioManager.instance.PlayOneShot(missionfinishSounds);

		state.SetState(GameState.GameOver);
	}

    public void RewardVideo()
    {
        GameData.instance.AddMoney(currentMission.reward);
        // Looks up the completed menu under the same name GameFinish opens. It adds the plain
        // reward to the money once more and plays a count of 1.5 times the reward, so a reward of
        // 100 shows 150.
        MissionCompletedMenu missionCompletedMenu = MenuManager.instance.menus[GameFinishMenuName].menu.GetComponent<MissionCompletedMenu>();
        missionCompletedMenu.CountAdAnim((int)(currentMission.reward * 1.5f));
    }

}
