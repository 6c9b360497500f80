using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SolvoZo.Squid.Data
{
    /// <summary>
    /// A position fix from a GPS receiver.
    /// </summary>
    public class GpsPosition
    {
        private float dop;

        /// <summary>
        /// Built from the fields of a GGA sentence, in the order GPS reads them: latitude and its
        /// hemisphere, longitude and its hemisphere, the altitude and the horizontal dilution of
        /// precision.
        /// </summary>
        public GpsPosition(string latitude, string latitudeHemisphere, string longitude, string longitudeHemisphere, decimal altitude, float dop)
        {
            this.dop = dop;
        }

        /// <summary>
        /// The dilution of precision: 0 when there is no fix, smaller is better.
        /// </summary>
        public float DOP
        {
            get { return dop; }
        }

        /// <summary>
        /// Converts a coordinate given as degrees, minutes and seconds (e.g. 51°30'26"N, or
        /// "0 7 39 W") to decimal degrees; S and W give negative values.
        /// </summary>
        /// <exception cref="FormatException">The text is not such a coordinate.</exception>
        public static decimal DegMinSecToDecimal(string value)
        {
            Match m = Regex.Match(value ?? "", @"^\s*([NSEWnsew]?)\s*(\d+(?:\.\d+)?)[^\d.]+(\d+(?:\.\d+)?)[^\d.]+(\d+(?:\.\d+)?)[^\d.NSEWnsew]*([NSEWnsew]?)\s*$");
            if (!m.Success || (m.Groups[1].Value.Length > 0 && m.Groups[5].Value.Length > 0))
            {
                throw new FormatException("not a degrees, minutes and seconds coordinate: " + value);
            }
            decimal degrees = decimal.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
            decimal minutes = decimal.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
            decimal seconds = decimal.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture);
            if (degrees > 180 || minutes >= 60 || seconds >= 60)
            {
                throw new FormatException("coordinate out of range: " + value);
            }
            decimal result = degrees + minutes / 60 + seconds / 3600;
            string hemisphere = (m.Groups[1].Value + m.Groups[5].Value).ToUpperInvariant();
            return (hemisphere == "S" || hemisphere == "W") ? -result : result;
        }
    }
}
