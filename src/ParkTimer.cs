/*
 * Shows a sprite-based countdown: StartTimer resets to the first sprite, Update moves to the next
 * sprite each stepTime seconds, and reaching the final sprite hands off to PlayFadeEffect. The
 * finish fires onComplete at once, while the completion of the scale tween later hides the object
 * and restores color, scale and the first sprite for reuse. Two flags split the work: timed alone
 * gates Update, and isCounting only stops StartTimer from restarting a run in progress.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel
{
    /// <summary>
    /// Steps through timeSprites every stepTime with a tick; at the last one fades out and calls
    /// onComplete.
    /// </summary>
    public class ParkTimer : MonoBehaviour
    {
        public Image image;
        public Sprite[] timeSprites;
        public AudioClip completeSound;
        public AudioClip tickSound;
        public float stepTime = 0.5f;
        public System.Action onComplete;
        public bool isCounting;
        public int count;

        protected Tween[] tweens = new Tween[2];
        protected Vector3 oldScale;

        bool timed;
        float stepElapsed;

        void Awake()
        {
            oldScale = transform.localScale;
        }

        public virtual void StartTimer()
        {
            if (isCounting)
                return;
            isCounting = true;
            timed = true;
            stepElapsed = 0f;
            count = 0;
            image.color = Color.white;
            image.sprite = timeSprites[0];
        }

        public void StopTimer()
        {
            isCounting = false;
            timed = false;
            count = 0;
            image.sprite = timeSprites[0];
        }

        void Update()
        {
            if (!timed)
                return;

            stepElapsed += Time.deltaTime;
            if (stepElapsed < stepTime)
                return;

            // Subtracting keeps the overshoot of a long frame: with stepTime 0.5 and stepElapsed
            // 0.62, 0.12 is left toward the next step.
            stepElapsed -= stepTime;
            count++;
            // The last sprite is left for PlayFadeEffect: with 4 sprites, counts 1 and 2 show a
            // sprite and tick, and count 3 finishes.
            if (count < timeSprites.Length - 1)
            {
                image.sprite = timeSprites[count];
                AudioManager.instance.PlayOneShot(tickSound);
                return;
            }

            isCounting = false;
            timed = false;
            PlayFadeEffect();
        }

        protected virtual void PlayFadeEffect()
        {
            image.sprite = timeSprites[timeSprites.Length-1];
            tweens[0] = image.DOFade(0f, 0.5f);
            tweens[1] = image.transform.DOScale(1.5f, 0.5f)
                .OnComplete(() =>
                {
                    gameObject.SetActive(false);
                    image.color = Color.white;
                    transform.localScale = oldScale;
                    isCounting = false;
                    count = 0;
                    image.sprite = timeSprites[0];
                });

            AudioManager.instance.PlayOneShot(completeSound, 1f, AudioManager.AudioType.FX);
            // This runs before the half-second tweens end, so the object is still visible when
            // onComplete fires.
            if (onComplete != null)
                onComplete();
        }
    }
}
