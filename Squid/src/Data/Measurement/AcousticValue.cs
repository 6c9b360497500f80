using System;

namespace SolvoZo.Squid.Data.Measurement
{
    /// <summary>
    /// A named value with its units, as stored in a measurement's value table.
    /// </summary>
    class AcousticValue
    {
        private string name;
        private float value;
        private string units;

        internal AcousticValue(string name, float value, string units)
        {
            this.name = name;
            this.value = value;
            this.units = units;
        }

        internal string Name
        {
            get { return name; }
        }

        internal float Value
        {
            get { return value; }
        }

        internal string Units
        {
            get { return units; }
        }

        /// <summary>
        /// A plain value carries no parameter data.
        /// </summary>
        internal string ParameterData
        {
            get { return ""; }
        }
    }
}
