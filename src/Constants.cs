/*
 * Holds the portal address and the version-check endpoint built from it.
 */
using static System.Net.WebRequestMethods;

namespace SelneNex
{
    class Constants
    {
        
        #region "Declarations"
        
        public static string UrlBase = "https://gamesportal.example/";
        /// <summary>
        /// Static fields initialize in declaration order, so UrlBase is already set here.
        /// </summary>
        public static string GetVersion = UrlBase + "api/Common/GetAppVersion";
       
        #endregion

    }
}
