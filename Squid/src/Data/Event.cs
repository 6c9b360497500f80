using System;

namespace SolvoZo.Squid.Data
{
    /// <summary>
    /// A noise event as flight correlation reads it from the Event table and its values.
    /// </summary>
    class Event
    {
        public int Id { get; set; }
        public int Instrument { get; set; }
        public DateTime Time { get; set; }
        public int Duration { get; set; }
        public bool Exclude { get; set; }
        public string FlightNumber { get; set; }
        public int Score { get; set; }
        public float Leq { get; set; }
        public float Lmax { get; set; }
        public float RateOfFall { get; set; }
    }
}
