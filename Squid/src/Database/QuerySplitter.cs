using System;
using System.Threading;

namespace SolvoZo.Squid.Database
{
    /// <summary>
    /// Runs a query once per slice of a period, so no single query spans more than MaxLengthDays.
    /// The query reads Start and End for the slice it is run on.
    /// </summary>
    public class QuerySplitter
    {
        int maxLengthDays = 1;
        ThreadStart query;
        DateTime start;
        DateTime end;

        public int MaxLengthDays
        {
            set { maxLengthDays = value; }
        }

        public ThreadStart Query
        {
            set { query = value; }
        }

        public DateTime Start
        {
            get { return start; }
        }

        /// <summary>
        /// Every slice but the last ends one tick before the next starts, so BETWEEN finds no row
        /// twice.
        /// </summary>
        public DateTime End
        {
            get { return end; }
        }

        /// <summary>
        /// The connection must be open; the query runs on it.
        /// </summary>
        public void Run(DateTime from, DateTime to, DBConnection connection)
        {
            for (start = from; start <= to; start = start.AddDays(maxLengthDays))
            {
                DateTime sliceEnd = start.AddDays(maxLengthDays);
                end = sliceEnd < to ? sliceEnd.AddTicks(-1) : to;
                query();
                if (end == to)
                    break;
            }
        }
    }
}
