/*
 * Singleton logger that formats a message and sends errors to Debug.LogError and every other level
 * to Debug.Log.
 */
using UnityEngine;

namespace Parhelion.Logger
{
    public class Log
    {
        public enum ELogLevel
        {
            Debug,
            Error,
        }

        private static Log ms_sInstance;

        public static Log Instance
        {
            get
            {
                if (ms_sInstance == null)
                {
                    ms_sInstance = new Log();
                }
                return ms_sInstance;
            }
        }

        public void Write(ELogLevel eLevel, string szFormat, params object[] args)
        {
            // The message is formatted only when arguments are given, so a message such as "a {b}"
            // with no arguments is logged as written instead of making string.Format throw.
            string szMessage = args.Length > 0 ? string.Format(szFormat, args) : szFormat;
            if (eLevel == ELogLevel.Error)
            {
                Debug.LogError(szMessage);
            }
            else
            {
                Debug.Log(szMessage);
            }
        }

        // Written whatever the build
        public void AllTime(ELogLevel eLevel, string szFormat, params object[] args)
        {
            Write(eLevel, szFormat, args);
        }
    }
}
