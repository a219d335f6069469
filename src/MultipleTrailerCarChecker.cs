/*
 * Ends the game with NoCarsAttached when none of the listed trailer checkers has attached cars on
 * two checks one second apart. Otherwise it rechecks after a wait. After a game over, it waits
 * until the game is back in progress before checking again.
 */
using UnityEngine;
using System.Collections;

public class MultipleTrailerCarChecker : MonoBehaviour
{
    public TrailerCarChecker[] carCheckers;
    private float secondsToFail = 1f;
    private float updateRate = 1f;

    void Start()
    {
        StartCoroutine(CheckCars());
    }

    IEnumerator CheckCars()
    {
        // Each pass first waits secondsToFail, so with both values at 1 a pass repeats about every
        // two seconds.
        yield return new WaitForSeconds(secondsToFail);
        if (AreAllCarsDetached())
        {
            yield return new WaitForSeconds(secondsToFail);
            if (AreAllCarsDetached())
            {
                NoCarsLeft();
            }
            else
            {
                StartCoroutine(RestartCoroutine());
            }
        }
        else
        {
            StartCoroutine(RestartCoroutine());
        }
    }

    bool AreAllCarsDetached()
    {
        // An empty carCheckers array counts as all detached.
        bool allDetached = true;
        foreach (var checker in carCheckers)
        {
            if (checker.HasAttachedCars())
            {
                allDetached = false;
            }
        }

        return allDetached;
    }

    void NoCarsLeft()
    {
        GameManager.instance.GameOver(GameManager.GameOverType.NoCarsAttached);
        StartCoroutine(WaitForRewind());
    }

    IEnumerator RestartCoroutine()
    {
        yield return new WaitForSeconds(updateRate);
        StartCoroutine(CheckCars());
    }

    IEnumerator WaitForRewind()
    {
        while (GameManager.instance.state.currentState != GameManager.GameState.GameInProgress)
        {
            yield return new WaitForSeconds(updateRate);
        }

        StartCoroutine(CheckCars());
    }

}
