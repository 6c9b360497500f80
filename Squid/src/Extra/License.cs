/*
 * Creates and checks license keys that bind a name, a company, an edition and a list of feature
 * codes. CreateKey joins them into one text, hashes it with Converter.MD5 and inserts four fixed
 * salt characters. DecodeKey goes the other way without knowing the features: it strips separators
 * and salts, then hashes candidate feature lists built from the edition's extra features until one
 * matches. For each edition, the StandardFeatures array and the matching Features array together
 * cover all ten codes of GetFeatureList with no overlap.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SolvoZo.Squid.Extra
{
    public static class License
    {
        #region Public Fields

        public static readonly string[] standardStandardFeatures = new string[0];
        public static readonly string[] racingStandardFeatures = new string[] { "ALT", "MUL" };
        public static readonly string[] urbanStandardFeatures = new string[] { "EVT", "THE", "SHD" };
        public static readonly string[] environmentalStandardFeatures = new string[] { "SHD", "WEB", "NET", "REP" };
        public static readonly string[] flightStandardFeatures = new string[] { "MUL", "EVT", "THE", "SHD", "WEB", "REP", "FLT", "NET" };

        public static readonly string[] standardFeatures = new string[] { "MUL", "EVT", "THE", "SHD", "ALT", "WEB", "REP", "NET", "FLT", "TRL" };
        public static readonly string[] racingFeatures = new String[] { "EVT", "THE", "SHD", "WEB", "REP", "NET", "FLT", "TRL" };
        public static readonly string[] urbanFeatures = new String[] { "MUL", "ALT", "WEB", "REP", "NET", "FLT", "TRL" };
        public static readonly string[] environmentalFeatures = new String[] { "MUL", "EVT", "THE", "ALT", "FLT", "TRL" };
        public static readonly string[] flightFeatures = new String[] { "ALT", "TRL" };

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// These are indexes in the finished key: each salt character is inserted in turn into the
        /// growing string, so the last one lands at index 27 of a key four characters longer than
        /// the hash.
        /// </summary>
        private static readonly int[] saltPositions = new int[] { 5, 13, 20, 27 };
        private static readonly string[] saltValues = new string[] { "3", "9", "0", "B" };

        #endregion Private Fields

        #region Internal Methods

        internal static string CreateKey(string name, string company, string edition, string[] features)
        {
            // The source text is name, CRLF, company, CRLF, edition, then a comma before each
            // feature, for example N CRLF C CRLF Racing,EVT,WEB; with no features it ends in one
            // lone comma.
            StringBuilder licenseSource = new StringBuilder();
            licenseSource.Append(name);
            licenseSource.Append("\r\n");
            licenseSource.Append(company);
            licenseSource.Append("\r\n");
            licenseSource.Append(edition);

            // Features are hashed in the given order, so the same set in another order gives
            // another key.
            foreach (string feature in features)
            {
                licenseSource.Append(",");
                licenseSource.Append(feature);
            }
            if (features.Length == 0)
            {
                licenseSource.Append(",");
            }

            string generatedKey = Converter.MD5(licenseSource.ToString());
            for (int s = 0; s < saltPositions.Length; s++)
            {
                generatedKey = generatedKey.Insert(saltPositions[s], saltValues[s]);
            }
            return generatedKey;
        }

        internal static string[] GetStandardFeatures(string edition)
        {
            switch (edition)
            {
                case "Standard":
                    return standardStandardFeatures;
                case "Racing":
                    return racingStandardFeatures;
                case "Urban":
                    return urbanStandardFeatures;
                case "Environmental":
                    return environmentalStandardFeatures;
                case "Flight":
                    return flightStandardFeatures;
            }
            return new string[0];
        }

        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// Compares exactly: unlike DecodeKey it strips no separators, and the features must be in
        /// the order the key was made with.
        /// </summary>
        public static bool CheckKey(string name, string company, string edition, string[] features, string key)
        {
            string generatedKey = CreateKey(name, company, edition, features);
            if (generatedKey == key)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries the editions from Flight down to Standard and keeps the first that decodes; if
        /// none does, it returns null with edition left as Standard.
        /// </summary>
        public static string[] DecodeKey(string name, string company, string key, out string edition)
        {
            edition = "Flight";
            string[] features = DecodeKey(name, company, edition, key);
            if (features == null)
            {
                edition = "Environmental";
                features = DecodeKey(name, company, edition, key);
                if (features == null)
                {
                    edition = "Urban";
                    features = DecodeKey(name, company, edition, key);
                    if (features == null)
                    {
                        edition = "Racing";
                        features = DecodeKey(name, company, edition, key);
                        if (features == null)
                        {
                            edition = "Standard";
                            features = DecodeKey(name, company, edition, key);
                        }
                    }
                }
            }
            return features;
        }

        public static string[] DecodeKey(string name, string company, string edition, string key)
        {
            // Separators are dropped so that keys written in groups, for example with dashes or
            // spaces, still compare.
            key = key.Replace("-", "");
            key = key.Replace("_", "");
            key = key.Replace(" ", "");
            // Once the four salts come out, 32 characters remain to compare with the hash.
            if (key.Length != 36)
            {
                return null;
            }

            for (int s = 0; s < saltPositions.Length; s++)
            {
                // Each earlier removal shifts the rest left by one, hence the minus s: positions
                // 5, 13, 20 and 27 are read at 5, 12, 18 and 24.
                if (key[saltPositions[s] - s] == saltValues[s][0])
                {
                    key = key.Remove(saltPositions[s] - s, 1);
                }
                else
                {
                    return null;
                }
            }

            string preLicenseSource = name + "\r\n" + company + "\r\n" + edition + ",";
            // A match means the key was made with no features, which returns an empty array rather
            // than null.
            if (key == Converter.MD5(preLicenseSource))
            {
                return new string[0];
            }

            string[] features = new string[0];
            switch (edition)
            {
                case "Standard":
                    features = standardFeatures;
                    break;
                case "Urban":
                    features = urbanFeatures;
                    break;
                case "Racing":
                    features = racingFeatures;
                    break;
                case "Environmental":
                    features = environmentalFeatures;
                    break;
                case "Flight":
                    features = flightFeatures;
                    break;
            }

            // Candidates come only from the edition's extra features, so a key made with any of
            // its built-in codes does not decode.
            string correctFeatures = "";
            // Stops at the first match, which also stops the lazy generator from building further
            // candidates.
            foreach (string fstr in GenerateFeatureStrings(features))
            {
                string currentKey = Converter.MD5(preLicenseSource + fstr);
                if (currentKey == key)
                {
                    correctFeatures = fstr;
                    break;
                }
            }

            if (correctFeatures.Length > 0)
            {
                return correctFeatures.Split(',');
            }
            // Null here means no candidate matched, also for an unknown edition, whose candidate
            // list is empty.
            return null;
        }

        /// <summary>
        /// For example, MUL and ALT give MultipleConnection,Alert, with a trailing comma; empty or
        /// null entries are skipped and an unknown code throws KeyNotFoundException.
        /// </summary>
        public static string GetLongFeatures(string[] shortFeatures)
        {
            Dictionary<string, string> single = GetFeatureList();
            StringBuilder fs = new StringBuilder();
            foreach (string item in shortFeatures)
            {
                if (item != null && item.Length > 0)
                {
                    fs.Append(single[item]);
                    fs.Append(',');
                }
            }
            return fs.ToString();
        }

        /// <summary>
        /// Reverses GetLongFeatures: empty pieces, such as the one after the trailing comma, are
        /// skipped, and names not in the list are dropped without error.
        /// </summary>
        public static string[] GetShortFeatures(string longFeatures)
        {
            Dictionary<string, string> single = GetFeatureList();
            List<string> shortFeatures = new List<string>();
            foreach (string item in longFeatures.Split(','))
            {
                if (item != null && item.Length > 0)
                {
                    foreach (KeyValuePair<string, string> kvp in single)
                    {
                        if (kvp.Value == item)
                        {
                            shortFeatures.Add(kvp.Key);
                            break;
                        }
                    }
                }
            }
            return shortFeatures.ToArray();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Lazily yields every ordered selection of distinct features, shortest first. For A, B, C
        /// it yields A, B, C, then A,B A,C B,A B,C C,A C,B, then the six orders of all three. For n
        /// features that is the sum of n!/(n-k)! strings, nearly ten million for the ten
        /// standard-edition codes.
        /// </summary>
        private static IEnumerable<string> GenerateFeatureStrings(string[] features)
        {
            List<string> temp = new List<string>();
            foreach (string f in features)
            {
                temp.Add(f);
                yield return f;
            }

            List<string> result = new List<string>();
            for (int r = 0; r < features.Length - 1; r++)
            {
                foreach (string t in temp)
                {
                    foreach (string f in features)
                    {
                        // Contains is a substring test on the joined text; it works as a
                        // membership test because every code is three letters without commas.
                        if (t.Contains(f) == false)
                        {
                            string current = t + "," + f;
                            result.Add(current);
                            yield return current;
                        }
                    }
                }

                temp = result;
                result = new List<string>();
            }
        }

        private static Dictionary<string, string> GetFeatureList()
        {
            return new Dictionary<string, string>() {
                { "MUL", "MultipleConnection" },
                { "EVT", "Event" },
                { "SHD", "Schedule" },
                { "ALT", "Alert" },
                { "WEB", "WebServer" },
                { "REP", "Report" },
                { "NET", "Network" },
                { "FLT", "Flight" },
                { "THE", "TimeHistoryEditor" },
                { "TRL", "Trial" } };
        }

        #endregion Private Methods
    }
}
