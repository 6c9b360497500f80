using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SolvoZo.Squid.Extra
{
    public static class Converter
    {
        #region Public Fields

        /// <summary>
        /// The culture numbers and dates are stored and parsed in, whatever the machine's locale.
        /// </summary>
        public static readonly CultureInfo INTERNAL_CULTURE = CultureInfo.InvariantCulture;

        #endregion Public Fields

        #region Public Methods

        /// <summary>
        /// The MD5 hash of the UTF-8 text as 32 upper-case hex digits.
        /// </summary>
        public static string MD5(string text)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder hex = new StringBuilder();
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("X2"));
                }
                return hex.ToString();
            }
        }

        /// <summary>
        /// Energy averages of the levels from start to end (exclusive), one for each period of
        /// levels; a last, shorter period counts only when includePartial is set.
        /// For example 70 and 80 dB give 77.4 dB.
        /// </summary>
        public static float[] RecalculateLeq(List<float> levels, int period, int start, int end, bool includePartial)
        {
            List<float> result = new List<float>();
            for (int from = start; from < end; from += period)
            {
                int to = Math.Min(from + period, end);
                if (to - from < period && !includePartial)
                {
                    break;
                }

                double energy = 0;
                for (int i = from; i < to; i++)
                {
                    energy += Math.Pow(10, levels[i] / 10.0);
                }
                result.Add((float)(10 * Math.Log10(energy / (to - from))));
            }
            return result.ToArray();
        }

        #endregion Public Methods
    }
}
