/*
 * Holds the car prefabs, the selected car's index and the scene names; money lives in PlayerPrefs
 * under "Money", and AddMoney adds to the stored value, so a negative amount subtracts.
 */
using UnityEngine;

namespace WelbeVel
{
    public class GameData : Singleton<GameData>
    {
        public CarPlayer[] cars;
        public int currentCarNumber;
        public bool vibration = true;
        public string highScorePrefixEasy = "Easy";
        public string highScorePrefixHard = "Hard";
        public string gameSceneName = "Game";
        public string mainMenuSceneName = "Menu";

        public int money
        {
            get { return PlayerPrefs.GetInt("Money", 0); }
        }

        public void AddMoney(int amount)
        {
            PlayerPrefs.SetInt("Money", money + amount);
        }
    }
}
