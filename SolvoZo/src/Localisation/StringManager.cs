using System;
using System.Globalization;
using System.Resources;
using SolvoZo.Squid.Languages;

namespace SolvoZo.Localisation {
    /// <summary>
    /// Defines the language managment tool for handling strings based on preferences.
    /// </summary>
    /// <remarks>
    /// The language manager will fetch strings that match the preference that is set.
    /// </remarks>
    public static class StringManager {

        /// <summary>
        /// Gets the string resource that matchs the preference value and the provided name.
        /// </summary>
        /// <param name="name">This is the string to get.</param>
        /// <returns>A string that matches the speficic resources of the user
        /// or the requested name itself when no matching string is found.</returns>
        public static string GetString(string name) {
            return GetString(name, Language.Culture);
        }

        /// <summary>
        /// Gets the string resource that matchs the preference value and the provided name.
        /// </summary>
        /// <param name="name">This is the string to get.</param>
        /// <param name="culture">This is the region for which the string should be different.</param>
        /// <returns>
        /// A string that matches the speficic resources of the user
        /// or the requested name itself when no matching string is found.
        /// </returns>
        public static string GetString(string name, CultureInfo culture) {
            // Null means "not found yet": a missing entry or any caught lookup failure leaves it
            // null, so the second table is tried next.
            string result = null;
            try {
                // ResourceManager.GetString throws ArgumentNullException (an ArgumentException)
                // for a null name, so a null name is swallowed here and returned as null at the
                // end.
                var rm = new ResourceManager(typeof(Language));
                result = rm.GetString(name, culture);
            } catch (ArgumentException) {
            } catch (InvalidOperationException) {
            } catch (MissingManifestResourceException) {
            }

            // The second table is consulted only when the first yields nothing; an entry in the
            // first table always wins.
            if (result == null) {
                try {
                    var rm = new ResourceManager(typeof(Goldfish.Languages.Language));
                    result = rm.GetString(name, culture);
                } catch (ArgumentException) {
                } catch (InvalidOperationException) {
                } catch (MissingManifestResourceException) {
                }
            }

            // Falling back to the key means callers never receive null for a non-null name; e.g.
            // "Save" with no entry in either table returns "Save".
            return result ?? name;
        }

        /// <summary>
        /// Returns a replacement of the input strings that are localised per the users settings.
        /// </summary>
        /// <param name="array">The array of strings which should be replaced.</param>
        /// <returns>An array of the same input but with replaced strings based on Language.</returns>
        public static string[] GetStrings(string[] array) {
            // Output keeps the input's length and order, one translation per key; a null array
            // throws here, and an empty array returns an empty array.
            var result = new string[array.Length];

            for (int i = 0; i < result.Length; i++) {
                // Each key uses the current Language.Culture, not a caller-supplied culture.
                result[i] = GetString(array[i]);
            }

            return result;
        }
    }
}
