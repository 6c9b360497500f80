/*
 * Writes a KML 2.2 document straight into the listener's response. It writes one Placemark per
 * instrument from Core, named after the instrument and described by its current level and level
 * type. Each Placemark's icon is the server's meter.sdc page for that id, and its point is the
 * instrument's longitude and latitude. The file and query arguments are not read, so every request
 * gets the same document built from the levels of that moment.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Xml;

namespace SolvoZo.Squid.Web
{
    /// <summary>
    /// Answers any .kml request with a KML document that places each instrument with its current
    /// level, and the live meter image as its icon.
    /// </summary>
    internal class Kml
    {
        private Core core;
        private string hostpath;

        private Kml(Core core, string hostpath)
        {
            this.core = core;
            this.hostpath = hostpath;
        }

        /// <summary>
        /// hostpath is the address the server is reached at, e.g. http://localhost:8080/.
        /// </summary>
        public static Kml Create(Core core, string hostpath)
        {
            return new Kml(core, hostpath);
        }

        public void ProcessRequest(string file, string query, HttpListenerResponse response)
        {
            response.StatusCode = 200;
            // Status and content type are set before anything is written, because HttpListener
            // sends the headers once output starts.
            response.ContentType = "application/vnd.google-earth.kml+xml";
            XmlWriterSettings settings = new XmlWriterSettings();
            // UTF8Encoding(false) writes no byte order mark ahead of the XML declaration.
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (XmlWriter xml = XmlWriter.Create(response.OutputStream, settings))
            {
                xml.WriteStartElement("kml", "http://www.opengis.net/kml/2.2");
                xml.WriteStartElement("Document");
                foreach (Data.Instrument instrument in core.AvailableInstruments)
                {
                    string meter = hostpath + "meter.sdc?id=" + instrument.Id;
                    xml.WriteStartElement("Placemark");
                    xml.WriteAttributeString("id", "instrument" + instrument.Id);
                    xml.WriteElementString("name", instrument.Name);
                    // For example, a level of 72.46 with type LAeq gives "72.5 dB LAeq". The
                    // invariant culture keeps the decimal point whatever the machine's locale.
                    xml.WriteElementString("description", core.GetCurrentLevel(instrument.Id).ToString("0.0", CultureInfo.InvariantCulture)
                        + " dB " + core.GetCurrentLevelType(instrument.Id));
                    xml.WriteStartElement("Style");
                    xml.WriteStartElement("IconStyle");
                    xml.WriteStartElement("Icon");
                    xml.WriteElementString("href", meter);
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.WriteStartElement("Point");
                    // KML wants longitude before latitude, separated by a comma, so the invariant
                    // culture is needed to keep a decimal comma from splitting a number.
                    xml.WriteElementString("coordinates", instrument.Longitude.ToString(CultureInfo.InvariantCulture) + ","
                        + instrument.Latitude.ToString(CultureInfo.InvariantCulture));
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
                xml.WriteEndElement();
            }
        }
    }
}
