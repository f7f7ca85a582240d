/*
 * Permission code constants; only the undefined sentinel 9999 exists, the same value as
 * StatusCodes.UndefinedErrorCode.
 */
using System;

namespace GaldaFen.WebServices
{
    /// <summary>
    /// System Permissions
    /// </summary>
    [Serializable]
    public static class Permissions
    {
        #region -- Undefined --
        public const int UndefinedPermission = 9999;
        #endregion
    }       
}
