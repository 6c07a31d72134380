/*
 * Carries the version-check reply: CheckAppVersion reads Result as the server version, and
 * UpdateAppVersion opens ErrorMessage as an address.
 */
using System;

namespace SelneNex.Models
{
    public class Status
    {
        #region properties
        public string Result { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorCode { get; set; }
        public Guid Id { get; set; }
        #endregion
    }
}
