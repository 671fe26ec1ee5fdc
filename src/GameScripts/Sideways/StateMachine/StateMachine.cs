/*
 * Integer-keyed state machine. States are registered with AddState. ChangeState exits the current
 * state, switches to the registered one and enters it. Update forwards to the current state's
 * OnUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using ParhelionTools.Assertions;

public class StateMachine
{
    private StateBase m_CurrentState;
    private Dictionary<int, StateBase> m_StateDictionary = new Dictionary<int, StateBase>();
    private int m_nCurrentStateIndex = -1;

    public void Update()
    {
        if (m_CurrentState)
            m_CurrentState.OnUpdate(this);
    }

    public void AddState(int nState, StateBase state)
    {
        // Dictionary.Add throws if the key is already registered.
        m_StateDictionary.Add(nState, state);
    }

    public void ChangeState(int nState)
    {
        // An unregistered key is ignored, and the current state and index stay unchanged.
        if (m_StateDictionary.ContainsKey(nState))
        {
            if (m_CurrentState)
            {
                m_CurrentState.OnExit();
            }

            m_CurrentState = m_StateDictionary[nState];
            m_nCurrentStateIndex = nState;

            if (m_CurrentState)
                m_CurrentState.OnEnter();
        }
    }

    public int GetCurrentState()
    {
        return m_nCurrentStateIndex;
    }
}
