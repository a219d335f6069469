/*
 * Triggers an OffRoad game over when called, if a GameManager instance exists.
 */
using UnityEngine;

public class OffRoad : MonoBehaviour
{

    public void OnOffRoad()
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.GameOver(GameManager.GameOverType.OffRoad);
        }
    }
}
