/*
 * Holds auto backup settings as public fields with defaults: disabled, no location, a period of
 * 15, and no timestamp, completion notice or log search export.
 */
using System.Xml.Serialization;

namespace DXLog.net
{
    /// <summary>
    /// Configuration for auto backups
    /// </summary>
    public class AutoBackupConfig
    {
        public bool IsEnabled = false;

        public string backupLocation = string.Empty;

        public int backupPeriod = 15;

        public bool addTimestamp = false;

        public bool notifyWhenComplete = false;

        public bool exportLogSearch = false;
    }
}
