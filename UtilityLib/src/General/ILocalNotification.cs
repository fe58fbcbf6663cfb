/*
 * Adds local notifications one at a time or in batches, removes them all or by code list, and
 * returns a count.
 */
using System.Collections.Generic;

namespace UtilityLib.General
{
    public interface ILocalNotification
    {
        void addLocalNotification(localNotification aNotification);
        void addLocalNotifications(List<localNotification> aNotifications);
        /// <summary>
        /// Both optional number parameters default to -1 when callers omit them.
        /// </summary>
        void deleteAllLocalNotifications(int aNotificationNumber = -1);
        void deleteAllLocalNotificationsByCode(List<int> lstCodes);
        int getAllNotifications(int aNotificationNumber = -1);
    }
}
