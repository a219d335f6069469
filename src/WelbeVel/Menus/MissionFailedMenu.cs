/*
 * Rewind closes every menu and then switches the game state machine to GameRewind.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Menus
{
    public class MissionFailedMenu : MonoBehaviour
    {
        public Text missionFailText;

        public void Rewind()
        {
            MenuManager.instance.CloseAllMenus();
            GameManager.instance.state.SetState(GameManager.GameState.GameRewind);
        }
    }
}
