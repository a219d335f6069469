/*
 * Drives an Animator by picking an idle variant on Awake and mapping MoveState to an integer
 * parameter. It clears Sit on every move change.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    private const int totalIdles = 1;


    public enum MoveState { Walking, Running };

    MoveState currentMoveState;

    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
        SetRandomIdle();
    }

    private void SetRandomIdle()
    {
        // Random.value lies in [0,1], so with totalIdles = 1 this gives 0 up to 0.5 and 1 above
        // it.
        int idle = Mathf.RoundToInt(Random.value * totalIdles);
        anim.SetInteger("IdleState", idle);
    }

    public void SetMoveState(MoveState state)
    {
        // Sit is reset first so a sitting character leaves that pose when it moves.
        anim.SetBool("Sit", false);

        currentMoveState = state;

        switch (currentMoveState)
        {
            case MoveState.Walking:
                // Walking maps to 0 and Running maps to 1 in the animator's MoveState integer.
                anim.SetInteger("MoveState", 0);
                break;

            case MoveState.Running:
                anim.SetInteger("MoveState", 1);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
