/*
 * Provides a StateManager singleton, created on first use, that holds the current menu state,
 * starting at None, and logs every assignment to it.
 */
using UnityEngine;

namespace Parhelion
{
    // Base of the framework's managers
    public abstract class AManager : MonoBehaviour
    {
    }

    public class StateManager
    {
        private static StateManager ms_sInstance;

        private EMenuState m_eMenuState = EMenuState.None;

        public static StateManager Instance
        {
            get
            {
                if (ms_sInstance == null)
                {
                    ms_sInstance = new StateManager();
                }
                return ms_sInstance;
            }
        }

        public EMenuState MenuState
        {
            get { return m_eMenuState; }
            set
            {
                // Logged on every assignment, even when the value is unchanged.
                Logger.Log.Instance.Write(Logger.Log.ELogLevel.Debug, "Menu state: {0}", value);
                m_eMenuState = value;
            }
        }
    }
}
