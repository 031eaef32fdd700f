/*
 * Extension helpers for null-tolerant string conversion, DBNull-aware integer conversion,
 * case-insensitive list membership on trimmed text, and conversion between radian angles and unit
 * vectors.
 */
using System;
using Microsoft.Xna.Framework;

namespace Dungeons
{
    public static class Tools
    {
        /// <summary>
        /// Because object already has an instance ToString, x.ToString() never reaches this
        /// extension; it runs only when called as Tools.ToString(x).
        /// </summary>
        public static string ToString(this object value)
        {
            string returnValue = String.Empty;
            if (value != null)
            {
                returnValue = value.ToString();
            }
            return returnValue;
        }

        public static string ToTrimmedString(this object value)
        {
            string returnValue = String.Empty;
            if (value != null)
            {
                returnValue = value.ToString().Trim();
            }
            return returnValue;
        }

        public static int ToInt(this object value)
        {
            // DBNull maps to 0; Convert.ToInt32 also gives 0 for null.
            if (value is DBNull)
            {
                return 0;
            }
            return Convert.ToInt32(value);
        }

        public static bool Inlist(this object obj, params object[] objList)
        {
            bool isContained = false;
            // The loop stops at the first match; " Dog" matches "dog" after trimming and ignoring
            // case.
            for (int i = 0; i < objList.Length && !isContained; i++)
            {
                if (obj.ToTrimmedString().Equals(objList[i].ToTrimmedString(),
                StringComparison.CurrentCultureIgnoreCase))
                {
                    isContained = true;
                }
            }
            return isContained;
        }

        public static Vector2 AngleToVector(this float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public static float VectorToAngle(this Vector2 vector)
        {
            // Atan2 takes Y first and returns radians from -π to π; for example (0, 1) gives π/2,
            // the reverse of AngleToVector.
            return (float)Math.Atan2(vector.Y, vector.X);
        }
    }
}
