using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Garage screen: the car it shows, owned and selected once bought in-app.
    /// </summary>
    public class GarageMenu : MonoBehaviour
    {
        public int carIndex;

        public void BuyItemIAP()
        {
            PlayerPrefs.SetInt("CarOwned" + carIndex, 1);
            GameData.instance.currentCarNumber = carIndex;
        }
    }
}
