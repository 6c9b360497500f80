/*
 * Tracks the latest position, satellite count and fix status from NMEA text lines delivered by a
 * Connection. Connect opens the connection and subscribes the handler, and Disconnect does the
 * reverse. Each DataReceived notification reads one line and updates the fields that the three
 * properties return.
 */
using System;

using SolvoZo.Squid.Communication;
using SolvoZo.Squid.Data;
using SolvoZo.Squid.Extra;
using SolvoZo.Squid.Languages;

namespace SolvoZo.Squid.Instrument
{
    //This is a ultra simple GPS handler, it only returns position *as is*, no calculations are done
    class GPS
    {

        private Connection connection;
        
        /// <summary>
        /// Null until a "$GPGGA" line parses, and status until a "$GPGSA" line gives type 1, 2 or
        /// 3.
        /// </summary>
        private GpsPosition position;
        private String status;
        private int satelites;

        public GPS(Connection connection)
        {
            this.connection = connection;
        }

        public void Connect()
        {
            this.connection.Connect();
            this.connection.DataReceived += new Connection.DataReceivedEventHandler(this.connection_DataReceived);
        }

        public void Disconnect()
        {
            this.connection.Disconnect();
            // A new delegate instance still removes the one added in Connect, because delegates
            // compare by target and method.
            this.connection.DataReceived -= new Connection.DataReceivedEventHandler(this.connection_DataReceived);
        }
    
        public GpsPosition Position
        {
            get { return position; }
        }

        public String Status
        {
            get { return status; }
        }

        public int Satelites
        {
            get { return satelites; }
        }

        /// <summary>
        /// Reads at most one line per notification, and a line of any other type is discarded. Each
        /// field is read by its fixed position in the sentence; a line that does not parse is
        /// logged and leaves the last values.
        /// </summary>
        private void connection_DataReceived(Connection sender)
        {
            if (this.connection.HasData)
            {
                String line = this.connection.GetData();
                if (line.StartsWith("$GPGGA"))
                {
                    try
                    {
                        String[] fields = line.Split(',');
                        String latitude = fields[2];
                        String latitudeEW = fields[3];
                        String longitude = fields[4];
                        String longitudeNS = fields[5];
                        // Set before the other fields are parsed, so a line that fails later still
                        // updates the satellite count but not the position.
                        satelites = Int32.Parse(fields[7], System.Globalization.CultureInfo.InvariantCulture);
                        // Kept when index 8 is not a number; an empty field gives a
                        // FormatException, which is caught just below.
                        float altitude = 50;
                        try
                        {
                            altitude = float.Parse(fields[8], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch (FormatException) { }
                        // Unlike index 8, a bad index 9 rejects the whole line.
                        Decimal timestamp = Decimal.Parse(fields[9], System.Globalization.CultureInfo.InvariantCulture);

                        position = new GpsPosition((latitude), (latitudeEW), (longitude), (longitudeNS), timestamp, altitude);
                    }
                    catch (ArgumentException exp)
                    {
                        ErrorLogger.Log(exp);
                    }
                    // a sentence without a fix has empty fields, and a cut one has too few
                    catch (FormatException exp)
                    {
                        ErrorLogger.Log(exp);
                    }
                    catch (IndexOutOfRangeException exp)
                    {
                        ErrorLogger.Log(exp);
                    }
                }
                else if (line.StartsWith("$GPGSA"))
                {
                    try
                    {
                        String[] fields = line.Split(',');
                        String fixType = fields[2];

                        // Any other fix type leaves the previous status.
                        if (fixType == "1")
                            status = Language.AcquiringFix;
                        else if (fixType == "2")
                            status = Language.Acquiring2D;
                        else if (fixType == "3")
                            status = Language.Acquiring3D;
                    }
                    catch (ArgumentException exp)
                    {
                        ErrorLogger.Log(exp);
                    }
                    catch (IndexOutOfRangeException exp)
                    {
                        ErrorLogger.Log(exp);
                    }
                }
            }
        }
    }
}
