using System.Configuration;

namespace Bralerio.Shared.VMGold
{
    /// <summary>
    /// Database settings read from the app settings of the same names.
    /// </summary>
    public static class DBSettings
    {
        public static string DBSourceKey
        {
            get { return ConfigurationManager.AppSettings["DBSourceKey"]; }
        }

        public static string DBObjectOwner
        {
            get { return ConfigurationManager.AppSettings["DBObjectOwner"]; }
        }

        public static string SysDBName
        {
            get { return ConfigurationManager.AppSettings["SysDBName"]; }
        }
    }
}
