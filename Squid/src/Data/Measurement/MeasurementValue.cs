/*
 * Holds a named measurement whose value can be any object, and compares instances by content. Two
 * instances match when their names are equal and their values compare equal through object.Equals.
 * The hash code and the == and != operators follow the same rule.
 */
using System;
using SolvoZo.Squid.Languages;

namespace SolvoZo.Squid.Data.Measurement
{
    class MeasurementValue
    {
        private string name;
        private object value;

        #region Constructors

        internal MeasurementValue(string name)
        {
            this.name = name;
            this.value = null;
        }

        internal MeasurementValue(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        #endregion Constructors

        internal string Name
        {
            get { return name; }
            set { name = value; }
        }

        internal object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public override bool Equals(object obj)
        {
            if ((obj == null) || !(obj is MeasurementValue)) return false;

            MeasurementValue mv = (MeasurementValue)obj;

            // object.Equals accepts null on either side and otherwise uses the value's own Equals,
            // so two separately boxed 5s count as equal.
            return (name == mv.name) && object.Equals(value, mv.value);
        }

        public override int GetHashCode()
        {
            // A null part hashes as 0 and the two parts are XORed, so equal instances give equal
            // hashes.
            int nameHash = (name == null) ? 0 : name.GetHashCode();
            int valueHash = (value == null) ? 0 : value.GetHashCode();
            return nameHash ^ valueHash;
        }

        public static bool operator ==(MeasurementValue mv1, MeasurementValue mv2)
        {
            // ReferenceEquals avoids re-entering this operator; two nulls are equal, while null
            // against an instance is not.
            if (object.ReferenceEquals(mv1, null)) return object.ReferenceEquals(mv2, null);
            return mv1.Equals(mv2);
        }

        public static bool operator !=(MeasurementValue mv1, MeasurementValue mv2)
        {
            return !(mv1 == mv2);
        }

        public override string ToString()
        {
            // A null value prints as nothing, for example "Temp: ".
            return Name + ": " + Value;
        }
    }
}
