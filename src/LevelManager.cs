/*
 * Tracks campaign progress for two difficulties. Designer-set mission lists per level are paired
 * index for index with saved records per level; on Awake the records are loaded from PlayerPrefs
 * as XML, or built fresh when none exist. The difficulty field, together with currentLevel and
 * currentMissions, selects the list and entry that the getters, the completion logic and
 * GameManager's mission lookup use. Completing a mission updates its record, opens the next
 * mission, may unlock the next level and report to a leaderboard, then saves; the StartNext
 * methods advance the indexes and load the game or menu scene.
 */
using UnityEngine;
using WelbeVel.Serialize;
using WelbeVel;
using System.Collections.Generic;
using GooglePlayGames;
using System;

public class LevelManager : Singleton<LevelManager>
{
	/// <summary>
	/// Designer data for one level: its missions and the star total required to unlock the next
	/// level.
	/// </summary>
	[System.Serializable]
	public class LevelMissions
	{
		public Mission[] missions;

		public int starsToComplete;
	}

	[System.Serializable]
	public class LevelRecord
	{
		[System.Serializable]
		public class MissionRecord
		{
			public int missionIndex;
			public float record = -1;
			public int starsScore;
			public bool interactable;
			public bool unlocked;
		}

		public List<MissionRecord> missionRecord;
		
		public bool unlocked;
		public bool levelCompleted;
		/// <summary>
		/// Average of the mission records, kept at its lowest value and reported to the
		/// leaderboard.
		/// </summary>
		public float levelRecord;
	}
	

	public enum Difficulty
	{
		easy,
		hard
	}

	public List<LevelMissions> levelMissionsEasy;
	public List<LevelMissions> levelMissionsHard;

	public Difficulty difficulty;

	/// <summary>
	/// Index of the mission within currentLevel, read by GetMission, GetMissionRecord and
	/// CompleteMission.
	/// </summary>
	public int currentMissions;
	public int currentLevel;

	public List<LevelRecord> levelRecordsEasy;
	public List<LevelRecord> levelRecordsHard;

	protected override void Awake ()
	{
		base.Awake ();

		// Records are loaded in Awake, so they exist before Start runs on other scripts.
		Load ();
	}

	/// <summary>
	/// Applies to the mission at currentLevel and currentMissions; GameManager passes the elapsed
	/// time and the time left on the timer.
	/// </summary>
	public void CompleteMission(float recordTime, float currentTime, LevelManager.Difficulty difficulty)
	{
		switch(difficulty)
		{
			case Difficulty.easy:
				CompleteMissionEasy(currentLevel, currentMissions, recordTime, currentTime);
			break;
			case Difficulty.hard:
				CompleteMissionHard(currentLevel, currentMissions, recordTime, currentTime);
				break;
			default:
				break;
		}
	}

	public void CompleteMissionEasy(int level, int mission, float recordTime, float currentTime)
	{
		LevelMissions levelMissions = levelMissionsEasy[level];
		Mission completedMission = levelMissions.missions[mission];
		List<LevelRecord.MissionRecord> missionsRecord = levelRecordsEasy[level].missionRecord;
		LevelRecord.MissionRecord missionRecord = levelRecordsEasy[level].missionRecord[mission];
		
		// Opens the following mission; finishing the last one marks the level completed instead.
		if(mission + 1 < missionsRecord.Count)
		{
			missionsRecord[mission + 1].interactable = true;
		}
		else
		{
			levelRecordsEasy[level].levelCompleted = true;
		}
		
		missionRecord.unlocked = true;
		missionRecord.interactable = true;
		
		// Default records hold float.MaxValue, so the first finish always sets a time. Stars
		// change only with a better time and are clamped to 0 through 3: 20 left of a record of 30
		// gives 2, and 50 left gives round(5), clamped to 3.
		if(recordTime < missionRecord.record)
		{
			missionRecord.record = recordTime;
			missionRecord.starsScore = Mathf.Clamp(Mathf.RoundToInt((currentTime / completedMission.recordTime) * 3f), 0, 3);
		}
		// The next level opens only when the level's stars reach starsToComplete and every mission
		// has been finished once; GetTotalStars and GetLevelRecord choose their list by the
		// difficulty field.
		if(levelMissions.starsToComplete - GetTotalStars(level) <= 0 && IsMissionCompleted(missionsRecord))
		{
			
			if(level + 1 < levelRecordsEasy.Count)
			{
				levelRecordsEasy[level + 1].unlocked = true;
				
				levelRecordsEasy[level + 1].missionRecord[0].interactable = true;
			}
			
			// Every mission here already has a finish time, so the average holds no MaxValue; the
			// cast to long drops its fraction for ReportScore.
			float levelRecord = GetLevelRecord(level);
			
			if(levelRecord < levelRecordsEasy[level].levelRecord)
			{
				levelRecordsEasy[level].levelRecord = levelRecord;
				
				Social.ReportScore((long)levelRecordsEasy[level].levelRecord, SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefixEasy + level.ToString()), SaveHighScore);
			}
			
		}
		
		AnalyticsManager.instance.CreateEvent("Level completed", "Level: " + level + "Mission: " + mission);
		AchievementsManager.instance.ProgressAchievement (AchievementsManager.AchievementsType.CompleteLevel, level * mission, true);
		Save();
	}

	/// <summary>
	/// Same steps as CompleteMissionEasy, over the hard lists and the hard leaderboard prefix.
	/// </summary>
	public void CompleteMissionHard(int level, int mission, float recordTime, float currentTime)
	{
		LevelMissions levelMissions = levelMissionsHard[level];
		Mission completedMission = levelMissions.missions[mission];
		List<LevelRecord.MissionRecord> missionsRecord = levelRecordsHard[level].missionRecord;
		LevelRecord.MissionRecord missionRecord = levelRecordsHard[level].missionRecord[mission];
		
		if(mission + 1 < missionsRecord.Count)
		{
			missionsRecord[mission + 1].interactable = true;
		}
		else
		{
			levelRecordsHard[level].levelCompleted = true;
		}
		
		missionRecord.unlocked = true;
		missionRecord.interactable = true;
		
		if(recordTime < missionRecord.record)
		{
			missionRecord.record = recordTime;
			missionRecord.starsScore = Mathf.Clamp(Mathf.RoundToInt((currentTime / completedMission.recordTime) * 3f), 0, 3);
		}
		if(levelMissions.starsToComplete - GetTotalStars(level) <= 0 && IsMissionCompleted(missionsRecord))
		{
			
			if(level + 1 < levelRecordsHard.Count)
			{
				levelRecordsHard[level + 1].unlocked = true;
				
				levelRecordsHard[level + 1].missionRecord[0].interactable = true;
			}
			
			float levelRecord = GetLevelRecord(level);
			
			if(levelRecord < levelRecordsHard[level].levelRecord)
			{
				levelRecordsHard[level].levelRecord = levelRecord;
				
				Social.ReportScore((long)levelRecordsHard[level].levelRecord, SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefixHard + level.ToString()), SaveHighScore);
			}
			
		}
		
		AnalyticsManager.instance.CreateEvent("Level completed", "Level: " + level + "Mission: " + mission);
		AchievementsManager.instance.ProgressAchievement (AchievementsManager.AchievementsType.CompleteLevel, level * mission, true);
		Save();
	}

	public void SaveHighScore(bool _success)
	{
		if(_success)
			Debug.Log("---------saved highScore---------");
	}

	public void StartEasyMission()
	{
		MenuManager.instance.CloseAllMenus();
		
		// Moves to the next mission in the same level if one remains, else to the first mission of
		// the next level if it is unlocked, else back to the main menu; with 3 missions, index 2
		// moves on to the next level.
		if(currentMissions + 1 < levelRecordsEasy[currentLevel].missionRecord.Count)
		{
			currentMissions++;
			
			LoadingScreen.instance.Load(GameData.instance.gameSceneName);
		}
		else if(currentLevel + 1 < levelRecordsEasy.Count && levelRecordsEasy[currentLevel + 1].unlocked)
		{
			currentLevel++;
			currentMissions = 0;
			
			LoadingScreen.instance.Load(GameData.instance.gameSceneName);
		}
		else
		{
			LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);
		}
	}

	/// <summary>
	/// Mirror of StartEasyMission over the hard records.
	/// </summary>
	public void StartHardMission()
	{
		MenuManager.instance.CloseAllMenus();
		
		if(currentMissions + 1 < levelRecordsHard[currentLevel].missionRecord.Count)
		{
			currentMissions++;
			
			LoadingScreen.instance.Load(GameData.instance.gameSceneName);
		}
		else if(currentLevel + 1 < levelRecordsHard.Count && levelRecordsHard[currentLevel + 1].unlocked)
		{
			currentLevel++;
			currentMissions = 0;
			
			LoadingScreen.instance.Load(GameData.instance.gameSceneName);
		}
		else
		{
			LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);
		}
	}

	public void StartNextMission()
	{
		switch(difficulty)
		{
			case Difficulty.easy:
			StartEasyMission();
			break;
			case Difficulty.hard:
			StartHardMission();
			break;
			default:
			StartEasyMission();
			break;
		}
	}

	/// <summary>
	/// True when every record in the list is unlocked, meaning each mission has been finished at
	/// least once; an empty list gives true.
	/// </summary>
	public bool IsMissionCompleted(List<LevelRecord.MissionRecord> missionRecords)
	{
		foreach(LevelRecord.MissionRecord missionRecord in missionRecords)
		{
			if(!missionRecord.unlocked)
				return false;
		}
		
		return true;
	}

	public void StartMission(int level, int missionIndex)
	{
		MenuManager.instance.CloseAllMenus();
		
		currentMissions = missionIndex;
		currentLevel = level;
		
		LoadingScreen.instance.Load(GameData.instance.gameSceneName);
	}

	/// <summary>
	/// A difficulty outside easy and hard falls back to the easy lists here and in the other
	/// switches.
	/// </summary>
	public Mission GetMission()
	{
		switch(difficulty)
		{
			case Difficulty.easy:
			return levelMissionsEasy[currentLevel].missions[currentMissions];
			case Difficulty.hard:
			return levelMissionsHard[currentLevel].missions[currentMissions];
			default:
			return levelMissionsEasy[currentLevel].missions[currentMissions];
		}
	}

	public Mission GetMission(int level, int missionIndex)
	{
		switch(difficulty)
		{
			case Difficulty.easy:
			return levelMissionsEasy[level].missions[missionIndex];
			case Difficulty.hard:
			return levelMissionsHard[level].missions[missionIndex];
			default:
			return levelMissionsEasy[level].missions[missionIndex];
		}
	}

	public float GetMissionRecord()
	{
		switch(difficulty)
		{
			case Difficulty.easy:
			return levelRecordsEasy[currentLevel].missionRecord[currentMissions].record;
			case Difficulty.hard:
			return levelRecordsHard[currentLevel].missionRecord[currentMissions].record;
			default:
			return levelRecordsEasy[currentLevel].missionRecord[currentMissions].record;
		}
	}

	public float GetMissionRecord(int level, int mission)
	{
		switch(difficulty)
		{
			case Difficulty.easy:
			return levelRecordsEasy[level].missionRecord[mission].record;
			case Difficulty.hard:
			return levelRecordsHard[level].missionRecord[mission].record;
			default:
			return levelRecordsEasy[level].missionRecord[mission].record;
		}
	}

	/// <summary>
	/// Stars still missing, never below zero: 9 needed with 7 earned gives 2, and with 10 earned
	/// gives 0.
	/// </summary>
	public int GetNeededStars(int level)
	{
		switch(difficulty)
		{
			case Difficulty.easy:
			return Mathf.Max(levelMissionsEasy[level].starsToComplete - this.GetTotalStars(level), 0);
			case Difficulty.hard:
			return Mathf.Max(levelMissionsHard[level].starsToComplete - this.GetTotalStars(level), 0);
			default:
			return Mathf.Max(levelMissionsEasy[level].starsToComplete - this.GetTotalStars(level), 0);
		}
	}

	public int GetTotalStars(int level)
	{
		List<LevelRecord.MissionRecord> missionRecords;

		switch(difficulty)
		{
			case Difficulty.easy:
			missionRecords = levelRecordsEasy[level].missionRecord;
			break;
			case Difficulty.hard:
			missionRecords = levelRecordsHard[level].missionRecord;
			break;
			default:
			missionRecords = levelRecordsEasy[level].missionRecord;
			break;
		}

		int stars = 0;
		
		for(int i = 0; i < missionRecords.Count; i++)
		{
			stars += missionRecords[i].starsScore;
		}
		
		return stars;
	}

	/// <summary>
	/// Mean of the mission records: 10, 20 and 30 give 20.
	/// </summary>
	public float GetLevelRecord(int level)
	{
		List<LevelRecord.MissionRecord> missionRecords;

		switch(difficulty)
		{
			case Difficulty.easy:
			missionRecords = levelRecordsEasy[level].missionRecord;
			break;
			case Difficulty.hard:
			missionRecords = levelRecordsHard[level].missionRecord;
			break;
			default:
			missionRecords = levelRecordsEasy[level].missionRecord;
			break;
		}

		float time = 0;
		
		for(int i = 0; i < missionRecords.Count; i++)
		{
			time += missionRecords[i].record;
		}
		
		return time / missionRecords.Count;
	}

	public void Save()
	{
		PlayerPrefs.SetString("LevelEasyRecord", SerializeToString.XmlSerializeToString(levelRecordsEasy));
		PlayerPrefs.SetString("LevelHardRecord", SerializeToString.XmlSerializeToString(levelRecordsHard));
	}

	public void Load()
	{
		// A record list that comes back null is rebuilt from the mission lists, each difficulty on
		// its own.
		levelRecordsEasy = SerializeToString.XmlDeserializeFromString<List<LevelManager.LevelRecord>>(PlayerPrefs.GetString("LevelEasyRecord"));
		levelRecordsHard = SerializeToString.XmlDeserializeFromString<List<LevelManager.LevelRecord>>(PlayerPrefs.GetString("LevelHardRecord"));
		
		if(levelRecordsEasy == null)
		{
			CreateEasyDefaultMissions();
		}
		
		if(levelRecordsHard == null)
		{
			CreateHardDefaultMissions();
		}
	}

	/// <summary>
	/// Fresh records mirror levelMissionsEasy: only level 0 is unlocked and only its first mission
	/// is playable. Every record starts at float.MaxValue so any finish beats it, and the result is
	/// saved at once.
	/// </summary>
	void CreateEasyDefaultMissions()
	{
		levelRecordsEasy = new List<LevelRecord>();
		
		for(int i = 0; i < levelMissionsEasy.Count; i++)
		{
			LevelMissions levelMissions = levelMissionsEasy[i];
			
			LevelRecord levelRecord = new LevelRecord();
			
			levelRecord.levelRecord = float.MaxValue;
			
			if(i == 0)
				levelRecord.unlocked = true;
			
			levelRecord.missionRecord = new List<LevelRecord.MissionRecord>();
			
			for(int j = 0; j < levelMissions.missions.Length; j++)
			{
				LevelRecord.MissionRecord missionRecord = new LevelRecord.MissionRecord();

				if(i == 0 && j == 0)
					missionRecord.interactable = true;

				missionRecord.record = float.MaxValue;
				missionRecord.missionIndex = j;
				
				levelRecord.missionRecord.Add(missionRecord);
			}
			
			levelRecordsEasy.Add(levelRecord);
		}
		
		Save();
	}

	/// <summary>
	/// Same defaults, built over the hard lists.
	/// </summary>
	void CreateHardDefaultMissions()
	{
		levelRecordsHard = new List<LevelRecord>();
		
		for(int i = 0; i < levelMissionsHard.Count; i++)
		{
			LevelMissions levelMissions = levelMissionsHard[i];
			
			LevelRecord levelRecord = new LevelRecord();
			
			levelRecord.levelRecord = float.MaxValue;
			
			if(i == 0)
				levelRecord.unlocked = true;
			
			levelRecord.missionRecord = new List<LevelRecord.MissionRecord>();
			
			for(int j = 0; j < levelMissions.missions.Length; j++)
			{
				LevelRecord.MissionRecord missionRecord = new LevelRecord.MissionRecord();

				if(i == 0 && j == 0)
					missionRecord.interactable = true;

				missionRecord.record = float.MaxValue;
				missionRecord.missionIndex = j;
				
				levelRecord.missionRecord.Add(missionRecord);
			}
			
			levelRecordsHard.Add(levelRecord);
		}
		
		Save();
	}
}
