/*
 * Schedules named user events for cards and for traits on cards, and fires them one at a time in
 * turn order. New events wait in a pending list with a due turn. BeginProcessing advances the turn
 * counter and moves due events into a processing queue. ProcessNext fires the first usable queued
 * event through its card, and EndProcessing returns whatever was not fired to the pending list.
 * The expected order is BeginProcessing, then ProcessNext until it returns false, then
 * EndProcessing. A handler can call RepeatEvent while it runs, and ProcessNext then reschedules
 * that event after its delay.
 */
using System.Collections.Generic;

// User events the scripts schedule, fired in the Lua event phase
public class LuaEventManager
{
    class LuaEvent
    {
        public CardData m_CardData;
        public TraitData m_TraitData;   // null for a card's own event
        public string m_szName = "";
        public int m_nDelay = 0;
        public bool m_bActiveOnly = false;
        /// <summary>
        /// Due once m_nTurn reaches it. Because BeginProcessing increments the turn before
        /// comparing, an event added at turn 3 with delay 0 or 1 comes due at the next phase (turn
        /// 4), and one with delay 2 comes due at turn 5.
        /// </summary>
        public int m_nDueTurn = 0;
    }

    private List<LuaEvent> m_PendingEvents = new List<LuaEvent>();
    private List<LuaEvent> m_ProcessingEvents = new List<LuaEvent>();
    /// <summary>
    /// Set only while the event's handler runs, so RepeatEvent can tell which event is asking to
    /// repeat.
    /// </summary>
    private LuaEvent m_CurrentEvent = null;
    private bool m_bRepeatCurrent = false;
    /// <summary>
    /// Counts BeginProcessing calls and is the clock for every due turn.
    /// </summary>
    private int m_nTurn = 0;

    public void AddCardEvent(CardData cardData, string szName, int nDelay, bool bActiveOnly)
    {
        AddEvent(cardData, null, szName, nDelay, bActiveOnly);
    }

    public void AddTraitEvent(TraitData traitData, string szName, int nDelay, bool bActiveOnly)
    {
        // A trait event stores the trait's owning card, so RemoveCard finds it by that card's ID
        // and ProcessNext fires it through that card.
        AddEvent(traitData.GetCardData(), traitData, szName, nDelay, bActiveOnly);
    }

    // Called from the event's handler to schedule it again
    public void RepeatEvent(string szPrototypeName, string szName)
    {
        // Both the event name and the prototype name of its card must match. A call made outside a
        // handler, or for some other event, does nothing.
        if (m_CurrentEvent != null && m_CurrentEvent.m_szName == szName && m_CurrentEvent.m_CardData.GetPrototypeName() == szPrototypeName)
        {
            m_bRepeatCurrent = true;
        }
    }

    // Drop the events of a card, its traits' included
    public void RemoveCard(int nInstanceID)
    {
        // Both lists are purged, so the event can't reach the handler from either one later in
        // this phase or in a later phase.
        m_PendingEvents.RemoveAll(luaEvent => GetInstanceID(luaEvent) == nInstanceID);
        m_ProcessingEvents.RemoveAll(luaEvent => GetInstanceID(luaEvent) == nInstanceID);
    }

    public void BeginProcessing()
    {
        m_nTurn++;

        for (int i = 0; i < m_PendingEvents.Count; i++)
        {
            if (m_PendingEvents[i].m_nDueTurn <= m_nTurn)
            {
                m_ProcessingEvents.Add(m_PendingEvents[i]);
                // Removing while walking forward shifts the next event into slot i, and i--
                // rechecks that slot so no event is skipped. The pending events that remain keep
                // their relative order.
                m_PendingEvents.RemoveAt(i);
                i--;
            }
        }
    }

    // Fire the next due event, false when none is left
    public bool ProcessNext()
    {
        while (m_ProcessingEvents.Count > 0)
        {
            LuaEvent luaEvent = m_ProcessingEvents[0];
            // Events are taken from the front, so they fire in the order they entered the queue.
            m_ProcessingEvents.RemoveAt(0);

            // Destroyed cards lose their events; cards not in play, and inactive cards their active only
            // events, keep them for a later turn
            Card sCard = luaEvent.m_CardData.GetCard();
            // Unity's bool conversion is false for a destroyed card as well as a null one. Such an
            // event is dropped and not re-queued.
            if (!sCard)
            {
                continue;
            }

            if (!luaEvent.m_CardData.GetIsInPlay() || (luaEvent.m_bActiveOnly && !luaEvent.m_CardData.GetIsFunctional()))
            {
                // The due turn is unchanged, so the event is already due and moves back into the
                // queue at the next BeginProcessing.
                m_PendingEvents.Add(luaEvent);
                continue;
            }

            // Set before the handler runs, and the repeat flag cleared, so that only a RepeatEvent
            // call made during this handler counts.
            m_CurrentEvent = luaEvent;
            m_bRepeatCurrent = false;

            if (luaEvent.m_TraitData != null)
            {
                sCard.CallTraitUserEvent(luaEvent.m_szName, luaEvent.m_TraitData);
            }
            else
            {
                sCard.CallUserEvent(luaEvent.m_szName);
            }

            if (m_bRepeatCurrent)
            {
                // Rescheduled from the current turn. With delay 0 the due turn equals m_nTurn, and
                // the event fires in the next phase because it now sits in the pending list.
                luaEvent.m_nDueTurn = m_nTurn + luaEvent.m_nDelay;
                m_PendingEvents.Add(luaEvent);
            }

            m_CurrentEvent = null;
            m_bRepeatCurrent = false;
            // Only an event that actually fired ends the call. Skipped events fall through to the
            // next one in the loop.
            return true;
        }

        return false;
    }

    public void EndProcessing()
    {
        // Queued events that were never fired go back behind the rescheduled ones. Their due turns
        // are already past, so they are due again at the next phase.
        m_PendingEvents.AddRange(m_ProcessingEvents);
        m_ProcessingEvents.Clear();
        m_CurrentEvent = null;
    }

    private void AddEvent(CardData cardData, TraitData traitData, string szName, int nDelay, bool bActiveOnly)
    {
        LuaEvent luaEvent = new LuaEvent();
        luaEvent.m_CardData = cardData;
        luaEvent.m_TraitData = traitData;
        luaEvent.m_szName = szName;
        luaEvent.m_nDelay = nDelay;
        luaEvent.m_bActiveOnly = bActiveOnly;
        // An event added at turn 3 with delay 2 gets due turn 5.
        luaEvent.m_nDueTurn = m_nTurn + nDelay;
        m_PendingEvents.Add(luaEvent);
    }

    private int GetInstanceID(LuaEvent luaEvent)
    {
        return luaEvent.m_CardData.GetCard().GetInstanceID();
    }
}
