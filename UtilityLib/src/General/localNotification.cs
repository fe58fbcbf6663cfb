/*
 * Holds a code, body text and alarm time in public fields.
 */
using System;

namespace UtilityLib.General
{
    public class localNotification
    {
        public string Code;
        public string Body;
        public DateTime AlarmDate;
    }
}
