/*
 * Extension helpers that turn loosely typed values into strings or integers, and check membership
 * by trimmed, case-insensitive text.
 */
using System;

namespace DungeonGenerator
{
    public static class Tools
    {
        /// <summary>
        /// Object's own ToString takes precedence over this extension in x.ToString() calls. This
        /// body only runs when called as Tools.ToString(x), and it gives an empty string for null.
        /// </summary>
        public static String ToString(this Object value)
        {
            String returnValue = String.Empty;
            if (null != value)
            {
                returnValue = value.ToString();
            }
            return returnValue;
        }

        public static String ToTrimmedString(this Object value)
        {
            String returnValue = String.Empty;
            if (null != value)
            {
                returnValue = value.ToString().Trim();
            }
            return returnValue;
        }

        public static Int32 ToInt(this Object value)
        {
            if (value is DBNull)
            {
                return 0;
            }
            // Convert.ToInt32 gives 0 for null and throws when the value has no integer form.
            return Convert.ToInt32(value);
        }

        public static Boolean Inlist(this Object obj, params Object[] objList)
        {
            Boolean result = false;
            for (int i = 0; i < objList.Length && !result; i++)
            {
                // Null on either side compares as empty, and the loop stops at the first match.
                // For example, " Wall" matches "wall".
                if (ToTrimmedString(obj).Equals(ToTrimmedString(objList[i]), StringComparison.CurrentCultureIgnoreCase))
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
