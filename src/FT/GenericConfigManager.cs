using System;
using System.Configuration;

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        /// <summary>
        /// Description   : Connection string of the OdinFeed database, from Web.config's appSettings
        /// </summary>
        public static String ODINFEED_CONN_STRING
        {
            // Gives null when the key is missing, and is read again on every access.
            get { return ConfigurationManager.AppSettings["ODINFEED_CONN_STRING"]; }
        }
    }
}
