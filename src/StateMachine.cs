/*
 * Drives states by reflection: the string form of each state value picks methods on the owner
 * named with a Begin_, Update_ or End_ prefix. These run on entering the state, on each Update
 * call and on leaving it, and a state without such a method is skipped.
 */
using System.Reflection;
using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Calls the owner's private Begin_State, Update_State and End_State methods by name.
    /// </summary>
    public class StateMachine<T>
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        MonoBehaviour owner;
        bool hasState;

        public T currentState { get; private set; }

        public StateMachine(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        public void SetState(T state)
        {
            // End_ runs while currentState still holds the old state, so it finds the old method
            // name; setting the same state again ends it and begins it anew.
            if (hasState)
                Call("End_");
            currentState = state;
            hasState = true;
            Call("Begin_");
        }

        public void Update()
        {
            if (hasState)
                Call("Update_");
        }

        void Call(string prefix)
        {
            MethodInfo method = owner.GetType().GetMethod(prefix + currentState, flags);
            // DoNotWrapExceptions lets an exception thrown by a state method surface as itself
            // rather than inside a TargetInvocationException.
            if (method != null)
                method.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
