/*
 * Adds a warning icon to a destructible cone. The icon rises and blinks when a Car-tagged trigger
 * enters and sinks when it leaves. SetIcon records world start and end positions from two local
 * offsets and hides the icon. MoveIcon tweens it up with DOTween, turning the holder to face the
 * main camera, and Blink then alternates its scale while isUp holds. GoDown tweens it back and
 * shrinks it, and ResetIcon restores the hidden, zero-scale state. A Car_Coll hit on an intact
 * cone hides the icon, and afterwards it no longer rises.
 */
using DG.Tweening;
using UnityEngine;

public class DestructCone : Destructible
{
    Tween tween;
    public Transform warningIcon;
    public Transform iconHolder;
    Vector3 endScale;
    Vector3 startPos;
    Vector3 endPos;
    Vector3 startScale = Vector3.zero;
    [HideInInspector]
    public bool isUp;
    [HideInInspector]
    public bool isBig;
    /// <summary>
    /// Seconds for the rise and fall tweens; animGrowTime is the length of each blink step.
    /// </summary>
    private const float animMoveTime = 1.0f;
    private const float animGrowTime = 0.35f;

    public override void Awake()
    {
        base.Awake();
        SetIcon();
    }

    public override void OnCollisionEnter(Collision coll)
    {
        // Checked before the base call marks the cone destroyed.
        bool hideIcon = coll.gameObject.tag == "Car_Coll" && !destroyed;
        base.OnCollisionEnter(coll);

        if (hideIcon)
        {
            warningIcon.DOKill();
            ResetIcon();
            iconHolder.gameObject.SetActive(false);
            warningIcon.gameObject.SetActive(false);
            warningIcon.DOKill();
        }
    }

    public override void OnTriggerEnter(Collider coll)
    {
        base.OnTriggerEnter(coll);

        if (coll.tag == "Car" && !destroyed)
        {
            MoveIcon();
        }
    }

    public override void OnTriggerExit(Collider coll)
    {
        base.OnTriggerExit(coll);

        if (coll.tag == "Car" && !destroyed)
        {
            GoDown();
        }
    }
    //Reset Scaling value to zero
    void ResetIcon()
    {
        if (warningIcon != null)
        {
            warningIcon.position = startPos;
            iconHolder.gameObject.SetActive(false);
            warningIcon.localScale = Vector3.zero;
            warningIcon.DOKill();
            isBig = false;
            isUp = false;
        }
    }

    void SetIcon()
    {
        if (warningIcon != null)
        {
            // Each local offset is applied and then read back as a world position, so the tween
            // targets follow where the cone stands at Awake.
            endPos = new Vector3(0, 0.495f, 0);
            warningIcon.transform.localPosition = endPos;
            endPos = warningIcon.transform.position;

            startPos = new Vector3(0, -0.40499997f, 0f);
            warningIcon.transform.localPosition = startPos;
            startPos = warningIcon.transform.position;

            warningIcon.localScale = startScale;
            endScale = new Vector3(0.5f, 0.5f, 0.5f);
            iconHolder.gameObject.SetActive(false);
        }
    }

    void GoDown()
    {
        // When the icon is up, this clears isUp, which ends the Blink loop at its next step.
        isUp = !isUp;
        tween = warningIcon.transform.DOMove(startPos, animMoveTime)
         .SetEase(Ease.OutBounce)
         .OnComplete(ResetIcon)
           .OnStart(() => {
               warningIcon.DOScale(0, animMoveTime);
           });
    }

    void MoveIcon()
    {
        if (warningIcon != null)
        {
            iconHolder.gameObject.SetActive(true);
            // isUp keeps the rise from restarting while the icon is already up.
            if (!isUp)
            {
                tween = warningIcon.transform.DOMove(endPos, animMoveTime)
              .SetEase(Ease.OutBounce)
              .OnStart(() =>
              {

                  isUp = true;

                  warningIcon.DOScale(0.2f, animMoveTime);
              })
              .OnUpdate(() =>
              {
                  iconHolder.LookAt(new Vector3(Camera.main.transform.position.x, warningIcon.transform.position.y, Camera.main.transform.position.z));
              })
              .OnComplete(Blink);
            }
        }
    }
    void Blink()
    {
        if (isUp)
        {
            // Starting from isBig false, the steps go to scale 0.2, then 0.5, then 0.2 again, each
            // tween chaining the next call.
            if (!isBig)
            {
                warningIcon.DOScale(0.2f, animGrowTime)
              .OnComplete(Blink);
            }
            else
            {
                warningIcon.DOScale(0.5f, animGrowTime)
              .OnComplete(Blink);
            }
            isBig = !isBig;
        }
    }
}
