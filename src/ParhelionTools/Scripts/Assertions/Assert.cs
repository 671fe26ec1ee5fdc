/*
 * Static checks that log an error built from the message parts when they fail and return the
 * result, so callers can branch on it.
 */
using UnityEngine;

namespace ParhelionTools.Assertions
{
    public static class Assert
    {
        // False, with the message logged, when the object is null or destroyed
        public static bool Valid(object obj, params object[] message)
        {
            // A UnityEngine.Object is tested through its bool conversion, which is false for null
            // and for destroyed objects alike. Any other object is only null-checked.
            bool bValid = obj is Object o ? (bool)o : obj != null;
            if (!bValid)
            {
                // The parts are joined with spaces, so ("Card", 3, "missing") logs "Card 3
                // missing".
                Debug.LogError(string.Join(" ", message));
            }
            return bValid;
        }

        public static bool True(bool bCondition, params object[] message)
        {
            if (!bCondition)
            {
                Debug.LogError(string.Join(" ", message));
            }
            return bCondition;
        }
    }
}
