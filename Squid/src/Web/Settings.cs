/*
 * Holds a hostname and remote port, serialized under the XML root element squid. XmlSerializer
 * needs the public parameterless constructor and the two read-write properties. The other
 * constructors copy an existing instance or take both values directly.
 */
using System;
using System.Xml.Serialization;

namespace SolvoZo.Squid.Web {
    [XmlRoot("squid")]
    public class Settings {
        private String hostname;
        private int    remotePort;

        public Settings() {
        }

        /// <summary>
        /// The copy constructor copies both fields; passing null throws NullReferenceException.
        /// </summary>
        public Settings(Settings settings) {
            this.hostname = settings.hostname;
            this.remotePort = settings.remotePort;
        }

        public Settings(String hostname, int remotePort) {
            this.hostname = hostname;
            this.remotePort = remotePort;
        }

        public string Hostname {
            get { return hostname; }
            set { hostname = value; }
        }

        public int RemotePort {
            get { return remotePort; }
            set { remotePort = value; }
        }
    }
}
