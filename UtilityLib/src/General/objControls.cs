/*
 * Extension methods that turn a loosely typed object into a string, int, decimal, double, float or
 * DateTime. Most come in pairs: the nullable form returns null when conversion fails, and the
 * plain form returns a sentinel, -1 for numbers or DateTime.MinValue for dates. The numeric forms
 * go through ToString and then Parse, so a boxed number and its text are handled alike, while the
 * date forms use a cast and so accept only a boxed DateTime. The methods share no state and can be
 * called in any order.
 */
using System;
using System.Globalization;

namespace UtilityLib.General
{
    /// <summary>
    /// Conversions from loose objects; each swallows every exception and returns null or a sentinel
    /// instead.
    /// </summary>
    public static class  objControls
    {
        /// <summary>
        /// Unlike the other methods this one has no try block, and null maps to null rather than to
        /// an empty string.
        /// </summary>
        public static string ObjStrCompare(this object obj)
        {
            if (obj == null)
                return null;

            return obj.ToString();
        }

        /// <summary>
        /// Null maps to string.Empty, and the catch also covers a ToString override that throws.
        /// </summary>
        public static string ObjStrNotNullCompare(this object obj)
        {
            try
            {
                return obj == null ? string.Empty : obj.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static int? ObjNullIntCompare(this object obj)
        {
            try
            {
                // A null obj throws here and is caught, giving null.
                return int.Parse(obj.ToString());
            }
            catch
            {
                return null;
            }
        }
        public static int ObjIntCompare(this object obj)
        {
            try
            {
                // Text such as "3.0", or a boxed long beyond int range, fails to parse and so
                // yields -1.
                return int.Parse(obj.ToString());
            }
            catch
            {
                // -1 doubles as the failure value, so a parsed -1 cannot be told apart from a
                // failure.
                return -1;
            }
        }
        public static DateTime? ObjNullDateCompare(this object obj)
        {
            try
            {
                // A cast, not a parse: a date held as a string fails and gives null.
                return (DateTime)obj;
            }
            catch
            {
                return null;
            }
        }
        public static DateTime ObjDateCompare(this object obj)
        {
            try
            {
                return (DateTime)obj;
            }
            catch
            {
                // Failure yields DateTime.MinValue.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// A boxed decimal is turned into text with the current culture and parsed back with it.
        /// </summary>
        public static decimal? ObjNullDecCompare(this object obj)
        {
            try
            {
                return decimal.Parse(obj.ToString());
            }
            catch
            {
                return null;
            }
        }
        public static decimal ObjDecCompare(this object obj)
        {
            try
            {
                return decimal.Parse(obj.ToString());
            }
            catch
            {
                // Failure yields -1.0, the same as a parsed -1.
                return -1.0m;
            }
        }
        public static double? ObjNullDoubleCompare(this object obj, string iSeparetor)
        {
            try
            {
                // iSeparetor is the decimal separator, so "3,5" with "," parses as 3.5.
                NumberFormatInfo lProvider = new NumberFormatInfo();
                lProvider.NumberDecimalSeparator = iSeparetor;
                // A new NumberFormatInfo starts with invariant settings, so only the decimal
                // separator differs from them.
                return double.Parse(obj.ToString(), lProvider);
            }
            catch
            {
                return null;
            }
        }
        public static double? ObjNullDoubleCompare(this object obj)
        {
            try
            {
                // Parses with the current culture's separators.
                return double.Parse(obj.ToString());
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike the nullable form, failure here yields -1, which a parsed -1 also gives.
        /// </summary>
        public static double ObjDoubleCompare(this object obj)
        {
            try
            {
                return double.Parse(obj.ToString());
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Parses like the nullable overload that takes a separator, but failure yields -1 instead
        /// of null.
        /// </summary>
        public static double ObjDoubleCompare(this object obj, string iSeparetor)
        {
            try
            {
                NumberFormatInfo lProvider = new NumberFormatInfo();
                lProvider.NumberDecimalSeparator = iSeparetor;
                return double.Parse(obj.ToString(), lProvider);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Parses with the current culture, and any failure, including null obj, gives null.
        /// </summary>
        public static float? ObjNullFloatCompare(this object obj)
        {
            try
            {
                return float.Parse(obj.ToString());
            }
            catch
            {
                return null;
            }
        }
        public static float ObjFloatCompare(this object obj)
        {
            try
            {
                return float.Parse(obj.ToString());
            }
            catch
            {
                // Failure gives -1, as the other plain numeric forms do.
                return -1;
            }
        }
    }
}
