/*
 * Holds one mission's ordered park spots and tracks progress through them. Awake hides the mission
 * and builds one ParkSpotInfo per spot, and StartMission shows the first spot. Each
 * ActivateNextParkSpot call records the current spot's time, hides that spot, shows the next and
 * updates the HUD. SpawnPlayer replaces any current car with the selected car at the spawn point.
 */
using System;
using UnityEngine;
using WelbeVel;

public class Mission : MonoBehaviour
{
    public class ParkSpotInfo
    {
        public bool activated;
        public float time;
    }
    public float missionTime;
    public float recordTime;
    public SpawnPoint spawnPoint;
    public ParkSpot[] parkSpot;
    [NonSerialized]
    public ParkSpotInfo[] parkSpotsInfo;
    [NonSerialized]
    public int currentParkSpotIndex;
    public int reward = 500;
    public int PassengersReward = 50;
    public int startGearSiftArrow = 3;

    public ParkSpot currentParkSpot
    {
        get { return parkSpot[currentParkSpotIndex]; }
    }

    public void Awake()
    {
        gameObject.SetActive(false);

        // Resizing from null gives an array the same length as parkSpot, which the loop below
        // fills.
        Array.Resize(ref parkSpotsInfo, parkSpot.Length);
        for (int i = 0; i < parkSpotsInfo.Length; i++)
        {
            parkSpotsInfo[i] = new ParkSpotInfo();
        }
    }

    void Start()
    {
        GameHud.instance.ObjectiveProgress(currentParkSpotIndex, parkSpot.Length);
        GameHud.instance.SetSpotTarget(parkSpot[currentParkSpotIndex].transform);
    }

    public void SpawnPlayer()
    {
        //destroys any car currently in play
        if (GameManager.instance.currentCar != null)
        {
            Destroy(GameManager.instance.currentCar.gameObject);
        }
        GameManager.instance.currentCar = Instantiate<CarPlayer>(GameData.instance.cars[GameData.instance.currentCarNumber], spawnPoint.transform.position, spawnPoint.transform.rotation);
    }

    public void StartMission()
    {
        parkSpot[0].gameObject.SetActive(true);
    }

    public bool ActivateNextParkSpot()
    {
        parkSpotsInfo[currentParkSpotIndex].activated = true;
        // With missionTime 90 and the HUD timer at 60, the spot's time is stored as 30.
        parkSpotsInfo[currentParkSpotIndex].time = missionTime - GameHud.instance.timerUI.time;

        parkSpot[currentParkSpotIndex].gameObject.SetActive(false);
        currentParkSpotIndex++;
        GameHud.instance.ObjectiveProgress(currentParkSpotIndex, parkSpot.Length);
        // True means every spot is done; with 3 spots, the third call returns true.
        if (currentParkSpotIndex >= parkSpot.Length)
        {
            return true;
        }

        parkSpot[currentParkSpotIndex].gameObject.SetActive(true);
        GameHud.instance.SetSpotfinder(true);
        GameHud.instance.SetSpotTarget(parkSpot[currentParkSpotIndex].transform);
        return false;
    }
}
