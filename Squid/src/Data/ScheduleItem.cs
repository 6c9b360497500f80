using System;
using System.Collections.Generic;
using System.Text;

namespace SolvoZo.Squid.Data
{
    /// <summary>
    /// This class represents the items in the schedule.  its main data field is its string data.
    /// manipulating its fields requires breaking apart the string
    /// </summary>
    class ScheduleItem
    {
        private string data;
        public string Data { get { return data; } }

        public ScheduleItem()
        {
            // The default holds three empty fields: the first field, measurement types, and
            // additional actions.
            data = ";;";
        }
        public ScheduleItem(string data)
        {
            this.data = data;
        }

        public int Instrument
        {
            get
            {
                int toReturn = 0;
                // Anything before the first ';' that is empty or not a number reads as 0. Data
                // with no ';' also reads as 0, because Substring throws an
                // ArgumentOutOfRangeException, which the ArgumentException handler catches.
                try { toReturn = int.Parse(data.Substring(0, data.IndexOf(';'))); }
                catch (ArgumentException) { }
                catch (FormatException) { }
                return toReturn;
            }
            set
            {
                // Only the text before the first ';' is replaced, so data must already contain a
                // ';'.
                string temp = data.Remove(0, data.IndexOf(';'));
                temp = temp.Insert(0, value.ToString());
                data = temp;
            }
        }
        public string[] MeasurementTypes
        {
            get
            {
                //start off as a list to add items, but return an array since that's what it is set as
                List<string> toReturn = new List<string>();
                try
                {
                    //get the measurements section
                    int start = data.IndexOf(';');
                    int end = data.IndexOf(';', start + 1);
                    //in the event the measurements section is the end of the string, it may not have a token
                    if (end == -1) end = data.Length;
                    // An empty section still yields one empty string, because Split on "" returns
                    // [""]. For example, "5;a,b;x" gives ["a","b"].
                    string measurements = data.Substring(start + 1, end - (start + 1));
                    //split it out
                    toReturn.AddRange(measurements.Split(new char[] { ',' }));
                }
                catch (ArgumentException) { } //return empty
                return toReturn.ToArray();
            }
            set
            {
                //build a single string from all the given values and insert
                StringBuilder temp = new StringBuilder();
                // The items are joined with commas and the trailing comma is dropped, so ["a","b"]
                // becomes "a,b" and an empty array becomes "".
                foreach (string item in value)
                {
                    temp.Append(item);
                    temp.Append(',');
                }
                //clean it up
                if (temp.Length > 0) temp.Remove(temp.Length - 1, 1);
                //start replacing the given string
                int start = data.IndexOf(';');
                int end = data.IndexOf(';', start+1);
                if (end == -1) end = data.Length;

                string temp2 = data.Remove(start + 1, end-(start+1));
                temp2 = temp2.Insert(start + 1, temp.ToString());
                data = temp2;
            }
        }
        public string[] AdditionalActions
        {
            get
            {
                //start off as a list to add items, but return an array since that's what it is set as
                List<string> toReturn = new List<string>();
                try
                {
                    //get the meas. secondary section
                    int start = data.IndexOf(';');
                    int end = data.IndexOf(';', start + 1);
                    // with no second ';' the measurement section is the end, and there are no actions
                    if (end == -1) end = data.Length;
                    // This takes everything after the second ';', so "5;a;x,y" gives ["x","y"].
                    string measurements = data.Substring(end + 1, data.Length- (end + 1));
                    //split it out
                    toReturn.AddRange(measurements.Split(new char[] { ',' }));
                }
                catch (ArgumentException) { } //return empty
                return toReturn.ToArray();
            }
            set
            {
                //build a single string from all the given values and insert
                StringBuilder temp = new StringBuilder();
                foreach (string item in value)
                {
                    temp.Append(item);
                    temp.Append(',');
                }
                //clean it up
                if (temp.Length > 0) temp.Remove(temp.Length - 1, 1);
                //start replacing the given string
                int start = data.IndexOf(';');
                int end = data.IndexOf(';', start+1);
                // with no second ';' one is added after the measurement section
                if (end == -1) { data += ";"; end = data.Length - 1; }
                string temp2 = data.Remove(end + 1, data.Length-(end+1));
                temp2 = temp2.Insert(end + 1, temp.ToString());
                data = temp2;
            }
        }
        public string ImportExportType
        {
            get
            {
                try
                {
                    // Split always returns at least one element, so index 0 exists. This reads the
                    // same first field that Instrument does.
                    string[] toReturn = data.Split( new char[]{';'});
                    return toReturn[0];
                }
                catch (ArgumentException) { }
                catch (IndexOutOfRangeException) { }
                return "";
            }
            set
            {
                // This writes the same first field as the Instrument setter, so each setter
                // overwrites the other's value.
                string temp = data.Remove(0, data.IndexOf(';'));
                temp = temp.Insert(0, value);
                data = temp;
            }
        }
        public Dictionary<string,string> ImportExportSettings
        {
            get
            {
                Dictionary<string, string> toReturn= new Dictionary<string,string>();
                string[] chunks = data.Split(new char[] { ';' });
                string[] keyValue;
                foreach (string section in chunks)
                {
                    keyValue = section.Split(new char[] { '=' });
                    try
                    {
                        // Sections without '=' have only one element and are skipped.
                        toReturn.Add(keyValue[0], keyValue[1]);
                    }
                    catch (IndexOutOfRangeException) { }
                }

                return toReturn;
            }
            set
            {
                int start = data.IndexOf(';');
                // Everything after the first ';' is replaced, including the measurement and action
                // fields. For example, "csv;a;b" with {sep=,} becomes "csv;sep=,;".
                string temp = data.Remove(start + 1, data.Length - (start + 1));

                StringBuilder temp2 = new StringBuilder(temp);
                foreach (KeyValuePair<string, string> pair in value)
                {
                    temp2.Append(pair.Key);
                    temp2.Append('=');
                    temp2.Append(pair.Value);
                    temp2.Append(';');
                }
                data = temp2.ToString();
            }
        }
    }
}
