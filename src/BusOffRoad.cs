/*
 * Polls the object's tilt once per second and ends the game with an OffRoad result when roll or
 * pitch stays beyond offRoadAngle across a one-second recheck. Angles come from eulerAngles in the
 * 0 to 360 range, so a tilt to one side reads just above offRoadAngle and to the other just below
 * 360 minus it. Each pass either schedules a delayed restart of itself or, after a game over,
 * starts a wait loop that resumes checking once the game is back in progress.
 */
using UnityEngine;
using System.Collections;

public class BusOffRoad : MonoBehaviour
{
    /// <summary>
    /// Tilt limit in degrees; with 30, a roll above 30 or below 330 counts as off road.
    /// </summary>
    public float offRoadAngle;
    private Vector3 busAngle;
    private float secondsToFail = 1f;
    private float updateRate = 1f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(CheckOffRoad());
    }

    IEnumerator CheckOffRoad()
    {
        // The angle is read again after the wait, so only a tilt that lasts ends in OffRoad.
        busAngle = transform.eulerAngles;
        // Roll (z) is tested before pitch (x), and only the first tilted axis found gets the
        // recheck in this pass.
        if (busAngle.z > offRoadAngle && busAngle.z <= 180f)
        {
            yield return new WaitForSeconds(secondsToFail);
            busAngle = transform.eulerAngles;
            if (busAngle.z > offRoadAngle && busAngle.z <= 180f)
            {
                OffRoad();
            }
            else
            {
                StartCoroutine(RestartCoroutine());
            }
        }
        else if (busAngle.z < (360f - offRoadAngle) && busAngle.z > 180f)
        {
            yield return new WaitForSeconds(secondsToFail);
            busAngle = transform.eulerAngles;
            if (busAngle.z < (360f - offRoadAngle) && busAngle.z > 180f)
            {
                OffRoad();
            }
            else
            {
                StartCoroutine(RestartCoroutine());
            }
        }
        else if (busAngle.x > offRoadAngle && busAngle.x <= 180f)
        {
            yield return new WaitForSeconds(secondsToFail);
            busAngle = transform.eulerAngles;
            if (busAngle.x > offRoadAngle && busAngle.x <= 180f)
            {
                OffRoad();
            }
            else
            {
                StartCoroutine(RestartCoroutine());
            }
        }
        else if (busAngle.x < (360f - offRoadAngle) && busAngle.x > 180f)
        {
            yield return new WaitForSeconds(secondsToFail);
            busAngle = transform.eulerAngles;
            if (busAngle.x < (360f - offRoadAngle) && busAngle.x > 180f)
            {
                OffRoad();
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

    void OffRoad()
    {
        GameManager.instance.GameOver(GameManager.GameOverType.OffRoad);
        StartCoroutine(WaitForRewind());
    }

    IEnumerator RestartCoroutine()
    {
        yield return new WaitForSeconds(updateRate);
        StartCoroutine(CheckOffRoad());
    }

    IEnumerator WaitForRewind()
    {
        // Polls until GameManager reports GameInProgress again, so no tilt check runs while the
        // game-over state lasts.
        while (GameManager.instance.state.currentState != GameManager.GameState.GameInProgress)
        {
            yield return new WaitForSeconds(updateRate);
        }

        StartCoroutine(CheckOffRoad());
    }
}
