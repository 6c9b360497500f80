/*
 * Holds the settings for one instrument connection, with a constructor for each kind of link:
 * serial port, serial port plus telephone number, IP address and port, serial settings plus device
 * name, device name alone, and a flat constructor that parses every setting from strings. Each
 * constructor sets only the fields its link uses. The rest keep their defaults: null strings, 0
 * numbers, and the zero members Parity.None, StopBits.None and Handshake.None. The public
 * parameterless constructor and the read/write properties let XmlSerializer rebuild an instance.
 * The string-typed enum properties are marked XmlIgnore, so each enum is written only once.
 */
using System;
using System.Xml.Serialization;
using System.IO.Ports;

namespace SolvoZo.Squid.Communication
{
    /// <summary>
    /// [Serializable] covers all fields for runtime serialization, while XmlSerializer works only
    /// through the public read/write properties and ignores this attribute.
    /// </summary>
    [Serializable]
    public class ConnectionInfo
    {
        /// <summary>
        /// COM connection
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        /// <param name="parity"></param>
        /// <param name="dataBits"></param>
        /// <param name="stopBits"></param>
        /// <param name="handshake"></param>
        /// </summary>
        public ConnectionInfo(String portName, int baudRate, System.IO.Ports.Parity parity, int dataBits,
            System.IO.Ports.StopBits stopBits, System.IO.Ports.Handshake handshake)
        {
            this.portName = portName;
            this.baudRate = baudRate;
            this.parity = parity;
            this.dataBits = dataBits;
            this.stopBits = stopBits;
            this.handshake = handshake;
            // Plain serial links start with both idle disconnect and automatic reconnect turned
            // off.
            this.idleDisconnect = false;
            this.autoReconnect = false;
        }

        /// <summary>
        /// GSM connection
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        /// <param name="parity"></param>
        /// <param name="dataBits"></param>
        /// <param name="stopBits"></param>
        /// <param name="handshake"></param>
        /// <param name="telephoneNumber"></param>
        /// </summary>
        public ConnectionInfo(String portName, int baudRate, System.IO.Ports.Parity parity, int dataBits,
            System.IO.Ports.StopBits stopBits, System.IO.Ports.Handshake handshake, String telephoneNumber)
        {
            this.portName = portName;
            this.baudRate = baudRate;
            this.parity = parity;
            this.dataBits = dataBits;
            this.stopBits = stopBits;
            this.handshake = handshake;
            this.telephoneNumber = telephoneNumber;
            // The telephone-number constructor is the only typed constructor that turns idle
            // disconnect on; every other typed constructor sets it false.
            this.idleDisconnect = true;
            this.autoReconnect = false;
        }

        /// <summary>
        /// TCP connection
        /// <param name="iPAddress"></param>
        /// <param name="portNumber"></param>
        /// </summary>
        public ConnectionInfo(string iPAddress, int portNumber)
        {
            // Only the IP address and port number are set here, so every serial field keeps its
            // default and PortName stays null.
            this.iPAddress = iPAddress;
            this.portNumber = portNumber;
            this.idleDisconnect = false;
            this.autoReconnect = false;
        }

        /// <summary>
        /// Bluetooth connection
        /// <param name="baudRate"></param>
        /// <param name="parity"></param>
        /// <param name="dataBits"></param>
        /// <param name="stopBits"></param>
        /// <param name="handshake"></param>
        /// <param name="deviceName"></param>
        /// </summary>
        public ConnectionInfo(int baudRate, System.IO.Ports.Parity parity, int dataBits,
            System.IO.Ports.StopBits stopBits, System.IO.Ports.Handshake handshake, string deviceName)
        {
            // No port name is taken here, so PortName stays null while the serial framing values
            // and DeviceName are filled.
            this.baudRate = baudRate;
            this.parity = parity;
            this.dataBits = dataBits;
            this.stopBits = stopBits;
            this.handshake = handshake;
            this.deviceName = deviceName;
            this.idleDisconnect = false;
            this.autoReconnect = false;
        }

        /// <summary>
        /// USB connect to device (Bluetooth = Java)
        /// <param name="deviceName"></param>
        /// </summary>
        public ConnectionInfo(string deviceName)
        {
            // Every serial and TCP field keeps its default here; only DeviceName and the two flags
            // are set.
            this.deviceName = deviceName;
            this.idleDisconnect = false;
            this.autoReconnect = false;
        }

        /// <summary>
        /// Leaves every field at its default, including false for AutoReconnect and IdleDisconnect.
        /// XmlSerializer needs a public parameterless constructor to create the object before it
        /// fills the properties.
        /// </summary>
        public ConnectionInfo()
        { }

        /// <summary>
        /// XML file
        /// </summary>
        public ConnectionInfo(string portName, int baudRate, string parity, string dataBits,
            string stopBits, string handshake, string telephoneNumber, string iPAddress, string mACAddress, int portNumber, string deviceName,
            bool disconnect, bool reconnect)
        {
            // Null enum and data-bit strings are skipped, so those fields keep their defaults. A
            // non-null string that names no member makes Enum.Parse throw ArgumentException, and a
            // non-numeric data-bits string makes Int32.Parse throw FormatException, unlike the
            // string property setters below, which swallow bad input.
            this.portName = portName;
            this.baudRate = baudRate;
            // Parsing ignores case, so "even" and "EVEN" both give Parity.Even;
            // this.Parity.GetType() is simply typeof(Parity), taken from the current default
            // value.
            if (parity != null)
                this.parity = (System.IO.Ports.Parity)System.Enum.Parse(this.Parity.GetType(), parity, true);
            // An empty string is not null, so it reaches Int32.Parse and throws FormatException
            // rather than keeping the default.
            if (dataBits != null)
                this.dataBits = Int32.Parse(dataBits);
            if (stopBits != null)
                this.stopBits = (System.IO.Ports.StopBits)System.Enum.Parse(this.StopBits.GetType(), stopBits, true);
            if (handshake != null)
                this.handshake = (System.IO.Ports.Handshake)System.Enum.Parse(this.Handshake.GetType(), handshake, true);
            this.telephoneNumber = telephoneNumber;
            this.iPAddress = iPAddress;
            this.macAddress = mACAddress;
            this.portNumber = portNumber;
            this.deviceName = deviceName;
            // The last two arguments map disconnect to IdleDisconnect and reconnect to
            // AutoReconnect; this constructor is the only one that takes both flags from its
            // caller.
            this.autoReconnect = reconnect;
            this.idleDisconnect = disconnect;
        }

        #region COM
        private string portName;
        public string PortName
        {
            get { return portName; }
            set { portName = value; }
        }

        private int baudRate;
        public int BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }

        private System.IO.Ports.Parity parity;
        public System.IO.Ports.Parity Parity
        {
            get { return parity; }
            set { parity = value; }
        }
        /// <summary>
        /// Excluded from XML so that only the Parity property is serialized; the getter returns the
        /// member name, for example "Even".
        /// </summary>
        [XmlIgnore]
        public string ParityString
        {
            get { return this.parity.ToString(); }
            set 
            {
                // Parsing ignores case and also accepts a numeric string, so "2" gives
                // Parity.Even. A null or unknown value is caught and the previous parity is kept,
                // so a bad value is dropped without any error reaching the caller.
                try
                {
                    this.parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), value, true);
                }
                catch (InvalidCastException) { }
                catch (ArgumentNullException) { }
                catch (ArgumentException) { }
            }
        }

        private System.IO.Ports.StopBits stopBits;
        public System.IO.Ports.StopBits StopBits
        {
            get { return stopBits; }
            set { stopBits = value; }
        }
        /// <summary>
        /// Follows the same pattern as ParityString for StopBits: it is excluded from XML, it
        /// parses without regard to case, and null or unknown text leaves the current value
        /// unchanged.
        /// </summary>
        [XmlIgnore]
        public string StopBitsString
        {
            get { return this.stopBits.ToString(); }
            set 
            {
                try
                {
                    this.stopBits = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), value, true);
                }
                catch (InvalidCastException) { }
                catch (ArgumentNullException) { }
                catch (ArgumentException) { }
            }
        }

        private System.IO.Ports.Handshake handshake;
        public System.IO.Ports.Handshake Handshake
        {
            get { return handshake; }
            set { handshake = value; }
        }
        /// <summary>
        /// Follows the same pattern for Handshake: "xonxoff" parses to Handshake.XOnXOff, and text
        /// that cannot be parsed leaves handshake unchanged.
        /// </summary>
        [XmlIgnore]
        public string HandshakeString
        {
            get { return this.handshake.ToString(); }
            set 
            {
                try
                {
                    this.handshake = (System.IO.Ports.Handshake)Enum.Parse(typeof(System.IO.Ports.Handshake), value, true);
                }
                catch (InvalidCastException) { }
                catch (ArgumentNullException) { }
                catch (ArgumentException) { }
            }
        }

        private int dataBits;
        public int DataBits
        {
            get { return dataBits; }
            set { dataBits = value; }
        }

        private string telephoneNumber;
        public string TelephoneNumber
        {
            get { return telephoneNumber; }
            set { telephoneNumber = value; }
        }
        #endregion

        #region TCP
        private string iPAddress;
        public string IPAddress
        {
            get { return iPAddress; }
            set { iPAddress = value; }
        }
        #endregion

        #region Bluetooth
        /// <summary>
        /// No typed constructor takes a MAC address; only the flat constructor or this setter fills
        /// it.
        /// </summary>
        private string macAddress;
        public string MacAddress
        {
            get { return macAddress; }
            set { macAddress = value; }
        }
        #endregion

        #region USB
        private string deviceName;
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        /// <summary>
        /// Set by the TCP constructor together with IPAddress, and by the flat constructor; every
        /// other constructor leaves it at 0.
        /// </summary>
        private int portNumber;
        public int PortNumber
        {
            get { return portNumber; }
            set { portNumber = value; }
        }
        #endregion

        /// <summary>
        /// False after every constructor except the flat one, so only that constructor or this
        /// setter can turn reconnecting on.
        /// </summary>
        private bool autoReconnect;
        public bool AutoReconnect
        {
            get { return autoReconnect; }
            set { autoReconnect = value; }
        }


        /// <summary>
        /// True by construction only for the telephone-number constructor, or when the flat
        /// constructor is given true for disconnect.
        /// </summary>
        private bool idleDisconnect;
        public bool IdleDisconnect
        {
            get { return idleDisconnect; }
            set { idleDisconnect = value; }
        }
    }
}
