/*
 * Provides a MainThread component, created on first use together with its own GameObject, that
 * runs iterator routines either as Unity coroutines or straight through on the spot.
 */
using System.Collections;
using UnityEngine;
using Parhelion.Logger;

namespace Parhelion.Unity.Coroutines
{
    // Runs coroutines on the main thread's object
    public class MainThread : MonoBehaviour
    {
        private static MainThread ms_sInstance;

        public static MainThread Instance
        {
            get
            {
                if (ms_sInstance == null)
                {
                    // The first access creates a GameObject named MainThread to carry the
                    // component.
                    ms_sInstance = new GameObject("MainThread").AddComponent<MainThread>();
                }
                return ms_sInstance;
            }
        }

        // Starts the routine as a coroutine, or runs it through at once
        public void StartOrRunCoroutine(string szName, IEnumerator routine, bool bAsCoroutine)
        {
            Log.Instance.Write(Log.ELogLevel.Debug, "Coroutine {0}", szName);
            if (bAsCoroutine)
            {
                StartCoroutine(routine);
            }
            else
            {
                // Iterates to the end without looking at the yielded values, so waits do not pause
                // anything and the caller blocks until the routine finishes.
                while (routine.MoveNext())
                {
                }
            }
        }
    }
}
