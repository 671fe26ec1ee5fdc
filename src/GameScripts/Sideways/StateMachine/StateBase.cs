/*
 * Abstract state with enter, update and exit hooks; the implicit bool conversion lets callers test
 * a state reference for null with if (state).
 */
using UnityEngine;

public abstract class StateBase
{
    public abstract void OnEnter();
    public abstract void OnUpdate(StateMachine stateMachine);
    public abstract void OnExit();

    //https://stackoverflow.com/questions/59583918/can-anyone-explain-this-c-sharp-implicit-operator-bool-with-the-exists-ide
    public static implicit operator bool(StateBase exists)
    {
        return exists != null;
    }
}
