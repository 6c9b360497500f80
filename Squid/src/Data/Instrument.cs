/*
 * Holds one instrument's description, its location and the connection it belongs to, all set once
 * through the constructor. Afterwards only Longitude, Latitude and Serial can change; the rest is
 * read-only.
 */
using System;
using SolvoZo.Squid.Communication;

namespace SolvoZo.Squid.Data
{
    [Serializable]
    public class Instrument
    {
        #region Private Fields

        private int id;
        private string name;
        private decimal longitude;
        private decimal latitude;
        private string instrumentType;
        /// <summary>
        /// Binary serialization skips this field, so an Instrument read back from a serialized copy
        /// has a null Connection.
        /// </summary>
        [NonSerialized]
        private Connection conn;
        private string serial;
        private string idChar;
        private bool enabled;
        private string group;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Stores every argument as given with no checks, so null names or connections are accepted
        /// here.
        /// </summary>
        public Instrument(int id, string name, decimal longitude, decimal latitude, string instrumentType, Connection conn, string serial, string idChar, bool enabled, string group)
        {
            this.id = id;
            this.name = name;
            this.longitude = longitude;
            this.latitude = latitude;
            this.instrumentType = instrumentType;
            this.conn = conn;
            this.serial = serial;
            this.idChar = idChar;
            this.enabled = enabled;
            this.group = group;
        }

        #endregion Public Constructors

        #region Public Properties

        public bool IsEnabled
        {
            get { return enabled; }
        }

        public int Id
        {
            get { return id; }
        }

        /// <summary>
        /// Internal, so only code in this assembly reaches the connection; it is null after
        /// deserialization, as noted on the field.
        /// </summary>
        internal Connection Connection
        {
            get { return conn; }
        }

        public string InstrumentType
        {
            get { return instrumentType; }
        }

        public string Name
        {
            get { return name; }
        }

        public decimal Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }

        public decimal Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }

        public string Serial
        {
            get { return serial; }
            set { serial = value; }
        }

        public string IdChar
        {
            get { return idChar; }
        }

        public string Group
        {
            get { return group; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Returns the name alone, so any control or string formatting that shows an Instrument
        /// shows only its name, or null if it was built with a null name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        #endregion Public Methods
    }
}
