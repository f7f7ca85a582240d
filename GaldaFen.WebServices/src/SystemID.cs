using System;

namespace GaldaFen.WebServices
{
    /// <summary>
    /// List of available SystemIDs
    /// </summary>
    [Serializable]
    public static class SystemID
    {
        #region -- Push Notifications --
        /// <summary>
        /// Same number as PushNotification_Error, but a separate constant set.
        /// </summary>
        public const int PUSH_NOTIFICATIONS = 9000;
        #endregion
    }
}
