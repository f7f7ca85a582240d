/*
 * Numeric status codes grouped by region: 0 for success, push notification codes from 9000 up, the
 * codes in the MPNS region from 9500, then 9600 and 9700 for wrong format and database errors, and
 * 9999 for undefined. Nothing checks that the values are unique, so a new code must not reuse a
 * number already in the class. PushNotification_Error has the same value, 9000, as
 * SystemID.PUSH_NOTIFICATIONS.
 */
using System;

namespace GaldaFen.WebServices
{
    /// <summary>
    /// System Status Codes
    /// </summary>
    [Serializable]
    public static class StatusCodes
    {
        #region -- Success --
        /// <summary>
        /// The only code in this class that means success; all the others are failures or
        /// undefined.
        /// </summary>
        public const int Success = 0;
        #endregion

        #region -- Push Notification --
        /// <summary>
        /// Base of the push notification block; the more specific codes count up from 9001.
        /// </summary>
        public const int PushNotification_Error = 9000;
        public const int PushNotification_ExistedDevice = 9001;
        public const int PushNotification_UnknownGroup = 9002;
        public const int PushNotification_NoDevices = 9003;
        public const int PushNotification_UnsupportedPlatform = 9004;
        public const int PushNotification_CertificateNotSupported = 9005;
        public const int PushNotification_UserAlreadyAssigned = 9006;
        public const int PushNotification_Unsupported = 9007;
        public const int PushNotification_UnknownApplicationSettings = 9008;
        public const int PushNotification_BadCertificate = 9009;
        public const int PushNotification_BadCertificatePassword = 9010;
        public const int PushNotification_EmptyDeployment = 9011;        
        #region > MPNS Errors <
        /// <summary>
        /// This block sits in a separate range from 9500, apart from the general push codes.
        /// </summary>
        public const int PushNotification_NotificationErrorNotSend = 9500;
        public const int PushNotification_NotificationErrorDeviceSubscriptionChanges = 9501;
        public const int PushNotification_NotificationErrorDeviceSubscriptionExpired = 9502;
        public const int PushNotification_NotificationErrorReadByAnotherUser = 9503;
        public const int PushNotification_NotificationErrorUnregisteredMessage = 9504;
        public const int PushNotification_ChannelException = 9505;
        public const int PushNotification_WrongFormat = 9600;
        public const int PushNotification_DbError = 9700;        
        #endregion
        #endregion

        #region -- Undefined --
        /// <summary>
        /// Catch-all for undefined errors; it has the same value as
        /// Permissions.UndefinedPermission.
        /// </summary>
        public const int UndefinedErrorCode = 9999;
        #endregion
    }       
}
