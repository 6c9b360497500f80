using System;
using System.Collections.Generic;
using System.Globalization;

namespace SolvoZo.Squid
{
    /// <summary>
    /// The settings Core and its parts read, taken from the Settings table. A missing or
    /// unreadable value keeps its default.
    /// </summary>
    public class CoreSettings
    {
        private Dictionary<string, string> values;

        internal CoreSettings(Dictionary<string, string> values)
        {
            this.values = values;
        }

        private string GetString(string name, string defaultValue)
        {
            string value;
            return values.TryGetValue(name, out value) && value != null ? value : defaultValue;
        }

        private int GetInt(string name, int defaultValue)
        {
            int value;
            return Int32.TryParse(GetString(name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private bool GetBool(string name, bool defaultValue)
        {
            bool value;
            return Boolean.TryParse(GetString(name, null), out value) ? value : defaultValue;
        }

        public bool EnableAlerts
        {
            get { return GetBool("EnableAlerts", true); }
        }

        /// <summary>
        /// Seconds either side of an event within which a flight may be linked to it.
        /// </summary>
        public int MaxCorrelationOffset
        {
            get { return GetInt("MaxCorrelationOffset", 60); }
        }

        public bool WeatherCheckEnabled
        {
            get { return GetBool("WeatherCheckEnabled", false); }
        }

        /// <summary>
        /// The number of levels a live graph shows.
        /// </summary>
        public int TimeHistoryLength
        {
            get { return GetInt("TimeHistoryLength", 300); }
        }

        public string SmsUsername
        {
            get { return GetString("SMSUsername", ""); }
        }

        public string SmsPassword
        {
            get { return GetString("SMSPassword", ""); }
        }

        /// <summary>
        /// The address notifications are sent from; empty for the default.
        /// </summary>
        public string EmailAddress
        {
            get { return GetString("EmailAddress", ""); }
        }

        /// <summary>
        /// The SMTP server as host or host:port.
        /// </summary>
        public string SmtpServer
        {
            get { return GetString("SMTPServer", "localhost"); }
        }

        /// <summary>
        /// The SMTP account; null when none is set.
        /// </summary>
        public string SmtpUsername
        {
            get
            {
                string username = GetString("SMTPUsername", "");
                return username.Length > 0 ? username : null;
            }
        }

        public string SmtpPassword
        {
            get { return SmtpUsername == null ? null : GetString("SMTPPassword", ""); }
        }

        /// <summary>
        /// The address of the SMS gateway.
        /// </summary>
        public string SmsGateway
        {
            get { return GetString("SMSGateway", ""); }
        }

        /// <summary>
        /// The host name the web interface is reached at; empty for localhost.
        /// </summary>
        public string WebHost
        {
            get { return GetString("WebHost", ""); }
        }

        public int WebPort
        {
            get { return GetInt("WebPort", 8080); }
        }

        /// <summary>
        /// When flights were last correlated; null before the first time.
        /// </summary>
        public DateTime? LastCorrelation
        {
            get
            {
                DateTime value;
                return DateTime.TryParse(GetString("LastCorrelation", ""), out value) ? value : (DateTime?)null;
            }
        }

        public bool ShowTipsOnStart
        {
            get { return GetBool("ShowTipsOnStart", true); }
        }
    }
}
