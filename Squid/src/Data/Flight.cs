/*
 * Holds one flight record as private fields exposed through plain get/set properties, with a
 * string-to-string dictionary for values beyond the named fields. Both constructors create an
 * empty ExtraValues dictionary. The ten-argument constructor fills the core identity, aircraft and
 * routing fields. It leaves Linked, LinkedToOther, FlightType, EngineType, NoiseCategory,
 * ScheduledTime and OnOffBlockTime at their defaults. TimeOfDay is a view over Time rather than a
 * field of its own, and no property validates or normalises what it is given.
 */
using System;
using System.Collections.Generic;

namespace SolvoZo.Squid.Data
{
    /// <summary>
    /// A flight
    /// </summary>
    public class Flight
    {
        /// <summary>
        /// Strings start as null, Id as 0, flags as false and every DateTime as DateTime.MinValue;
        /// only the dictionary is created so callers can add extra values straight away.
        /// </summary>
        public Flight()
        {
            extraValues = new Dictionary<string, string>();
        }

        /// <summary>
        /// Runway comes before direction in the parameter list, unlike the property order, so
        /// callers must pass arguments in this order.
        /// </summary>
        public Flight(int id, DateTime time, string flightNumber, string aircraftType, string aircraftId, string operatorName, string runway, string direction, string airport, string squawkCode)
        {
            this.id = id;
            this.time = time;
            this.flightNumber = flightNumber;
            this.aircraftType = aircraftType;
            this.aircraftId = aircraftId;
            this.operatorName = operatorName;
            this.direction = direction;
            this.runway = runway;
            this.airport = airport;
            this.squawkCode = squawkCode;
            extraValues = new Dictionary<string, string>();
        }

        /// <summary>
        /// The getter returns the span since midnight of Time, such as 14:30 for any date at 14:30.
        /// The setter adds the span to midnight, so a value of 25 hours lands on the next day at
        /// 01:00.
        /// </summary>
        public TimeSpan TimeOfDay
        {
            get { return time.TimeOfDay; }
            // Setting this keeps the date held in Time. Assigning 14:30 on a record timed yesterday
            // gives yesterday at 14:30.
            set { time = time.Date.Add(value); }
        }

        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }

        public string FlightNumber
        {
            get { return flightNumber; }
            set { flightNumber = value; }
        }

        public string AircraftType
        {
            get { return aircraftType; }
            set { aircraftType = value; }
        }

        public string Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public string Runway
        {
            get { return runway; }
            set { runway = value; }
        }

        public string AircraftId
        {
            get { return aircraftId; }
            set { aircraftId = value; }
        }

        public string Operator
        {
            get { return operatorName; }
            set { operatorName = value; }
        }

        public string Airport
        {
            get { return airport; }
            set { airport = value; }
        }

        public string SquawkCode
        {
            get { return squawkCode; }
            set { squawkCode = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public bool Linked
        {
            get { return linked; }
            set { linked = value; }
        }

        public bool LinkedToOther
        {
            get { return linkedToOther; }
            set { linkedToOther = value; }
        }

        public string FlightType
        {
            get { return flightType; }
            set { flightType = value; }
        }

        public string EngineType
        {
            get { return engineType; }
            set { engineType = value; }
        }

        public string NoiseCategory
        {
            get { return noiseCategory; }
            set { noiseCategory = value; }
        }

        public DateTime ScheduledTime
        {
            get { return scheduledTime; }
            set { scheduledTime = value; }
        }

        public DateTime OnOffBlockTime
        {
            get { return onOffBlockTime; }
            set { onOffBlockTime = value; }
        }

        /// <summary>
        /// The setter swaps the whole dictionary reference, so entries added to the old one are not
        /// carried over.
        /// </summary>
        public Dictionary<string, string> ExtraValues
        {
            get { return extraValues; }
            set { extraValues = value; }
        }

        private DateTime time;
        private string flightNumber;
        private string aircraftType;
        private string direction;
        private string runway;
        private int id;
        private bool linked;
        private string aircraftId;
        private string operatorName;
        private string airport;
        private string squawkCode;
        private Dictionary<string, string> extraValues;
        private bool linkedToOther;
        private string flightType;
        private string engineType;
        private string noiseCategory;
        /// <summary>
        /// Neither constructor sets these two times, so they stay DateTime.MinValue until assigned.
        /// </summary>
        private DateTime scheduledTime;
        private DateTime onOffBlockTime;
    }
}
