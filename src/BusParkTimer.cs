/*
 * Drives the park timer image from passengers boarding and leaving rather than from time when
 * countPassengers is set. StartTimer hooks Counter into the bus's enter and exit callbacks. On
 * each passenger event, Counter picks a sprite from timeSprites by fill fraction and plays a tick
 * when the sprite changes. Once the fill reaches 1, it schedules the fade effect one second later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class BusParkTimer : ParkTimer
{
    protected BusPlayer busPlayer;
    protected int oldSpritesIndex;
    public bool countPassengers;

    public override void StartTimer()
    {
        if (countPassengers)
        {
            busPlayer = (BusPlayer)GameManager.instance.currentCar;
            if (!isCounting)
            {
                image.color = Color.white;
                isCounting = true;
                // Plain assignment replaces any earlier handler on these callbacks; isCounting
                // keeps this hookup from running twice.
                busPlayer.OnEnterBus = Counter;
                busPlayer.OnExitBus = Counter;
            }
        }
        else
        {
            base.StartTimer();
        }
    }

    protected virtual void Counter()
    {
        var busStop = (BusStop) GameManager.instance.currentMission.currentParkSpot;
       
        float fillAmount = 0f;
        int spritesIndex = 0;

        switch (busPlayer.busState)
        {
            case BusPlayer.BusState.LoadPassengers:
                // With total 5, counts 0 to 4 give fill 0, 0.25, 0.5, 0.75, 1; total 1 gives fill 1.
                fillAmount = busStop.AiSpawn.total > 1 ? (float)count / (busStop.AiSpawn.total - 1) : 1f;
                // The last sprite is left out: with 6 sprites, fill 0.5 gives index round(0.5 * 4)
                // = 2 and fill 1 gives 4.
                spritesIndex = Mathf.RoundToInt(fillAmount * (timeSprites.Length - 2));
                count++;
                image.sprite = timeSprites[spritesIndex];

                if (fillAmount >= 1)
                {
                    DOVirtual.DelayedCall(1f, PlayFadeEffect);
                }
                break;

            case BusPlayer.BusState.UnloadPassengers:
                // Unloading fills from 0 toward 1 as the bus empties; with count 5 and 3
                // passengers reported, fill is 1 - (3 - 1) / 5 = 0.6.
                fillAmount = (busPlayer.TotalPassengersInBus() - 1f) / count;
                fillAmount = 1f - fillAmount;
                spritesIndex = Mathf.RoundToInt(fillAmount * (timeSprites.Length - 2));
                image.sprite = timeSprites[spritesIndex];

                if (fillAmount >= 1)
                {
                    DOVirtual.DelayedCall(1f, PlayFadeEffect);
                }
                break;

            default:
                break;
        }

        if (oldSpritesIndex != spritesIndex)
        {
            AudioManager.instance.PlayOneShot(tickSound, 1f, AudioManager.AudioType.FX);
        }
        oldSpritesIndex = spritesIndex;
    }
}
