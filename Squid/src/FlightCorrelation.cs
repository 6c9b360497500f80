/*
 * Links measured noise events to flights by predicting, for each flight, the second it should pass
 * a given instrument, and choosing the flight whose predicted time lies nearest an event. The
 * constructor loads three settings tables into memory: time offsets per instrument, runway and
 * direction; factors per aircraft type; and pairs of instruments that share weather. Correlate
 * reads unassigned events and the flights of a period, can tag events by weather first, and writes
 * the chosen flight and a 0 to 100 score to each Event row. ShareWeather copies a source
 * instrument's weather onto a destination instrument's events. Correlate and the range form of
 * CheckWeather dispose the main connection when done, while ShareWeather works on a copy of it.
 */
using System;
using System.Collections.Generic;
using System.Text;

using SolvoZo.Squid.Database;
using SolvoZo.Squid.Data;
using SolvoZo.Squid.Data.Measurement;
using SolvoZo.Squid.Extra;

namespace SolvoZo.Squid
{
    public class FlightCorrelation
    {
        /// <summary>
        /// One CorrelationModifier row: a base number of seconds added to a flight's time when a
        /// flight on this runway and direction is matched against events of this instrument.
        /// </summary>
        private class TimeModifier
        {
            public int instrument;
            public string runway;
            public string direction;
            public int offset;

            public TimeModifier(int i, string r, string d, int o)
            {
                this.instrument = i;
                this.runway = r;
                this.direction = d;
                this.offset = o;
            }
        }

        /// <summary>
        /// One WeatherSharing row: weather measured at the source instrument is written onto events
        /// of the destination instrument.
        /// </summary>
        private class WeatherShare
        {
            public int source;
            public int destination;
        }

        /// <summary>
        /// Searched in list order by GetTimeModifier, so when rows share instrument, runway and
        /// direction, the first one read wins.
        /// </summary>
        private List<TimeModifier> modifiers;
        /// <summary>
        /// Keyed by aircraft type value; each factor is the stored integer divided by 100, so a
        /// stored 120 becomes 1.2.
        /// </summary>
        private Dictionary<String, float> aircraftModifiers;

        private DBConnection connection;
        /// <summary>
        /// Half-width in seconds of the window around an event in which a flight's predicted time
        /// must fall; CalculateEventScore also uses it as the scale for the score.
        /// </summary>
        private int maxOffset;
        private bool weatherCheckEnabled;

        private List<WeatherShare> weatherSharing;

        /// <summary>
        /// A DBException while loading is logged and thrown on, since the correlation would give
        /// wrong offsets without its modifier tables. A duplicate AircraftType value makes Dictionary.Add throw
        /// ArgumentException, which this catch does not handle. The settings connection is disposed
        /// here and not used again.
        /// </summary>
        internal FlightCorrelation(Core core)
        {
            // The main database serves every later call; the settings database below is used only
            // inside this constructor.
            this.connection = core.MainDatabase;
            this.maxOffset = core.Settings.MaxCorrelationOffset;
            this.weatherCheckEnabled = core.Settings.WeatherCheckEnabled;

            this.modifiers = new List<TimeModifier>();
            this.aircraftModifiers = new Dictionary<String, float>();
            this.weatherSharing = new List<WeatherShare>();

            DBConnection conn = core.SettingsDatabase;

            try
            {
                conn.Open();

                DBCommand command = new DBCommand();
                command.CommandText = "SELECT Instrument, Runway, Direction, Modifier From CorrelationModifier";

                DBReader reader = conn.ExecuteReader(command);

                while (reader.Read())
                {
                    this.modifiers.Add(new TimeModifier(reader.GetInt(0),
                                                        reader.GetString(1),
                                                        reader.GetString(2),
                                                        reader.GetInt(3)));
                }

                reader.Close();
                reader.Dispose();

                command = new DBCommand();
                command.CommandText = "SELECT Value, Modifier FROM AircraftType WHERE Modifier IS NOT NULL";

                reader = conn.ExecuteReader(command);

                while (reader.Read())
                {
                    // The integer division by 100.0f gives a float factor, so a stored 85 becomes
                    // 0.85 and shortens the offset.
                    this.aircraftModifiers.Add(reader.GetString(0), reader.GetInt(1) / 100.0f);
                }

                reader.Close();
                reader.Dispose();

                command = new DBCommand();
                command.CommandText = "SELECT SourceID, DestinationID From WeatherSharing";

                reader = conn.ExecuteReader(command);

                while (reader.Read())
                {
                    WeatherShare ws = new WeatherShare();
                    ws.source = reader.GetInt(0);
                    ws.destination = reader.GetInt(1);

                    this.weatherSharing.Add(ws);
                }

                reader.Close();
                reader.Dispose();
            }
            catch (DBException ex)
            {
                ErrorLogger.Log(ex, "correlation settings");
                throw;
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// Reads events in [start, end] that have no flight and are not excluded, and every flight
        /// whose time lies in the same range. A DBException while reading logs and returns before
        /// anything is matched. A flight outside the range is never a candidate, even if its
        /// predicted time would fall inside it.
        /// </summary>
        internal void Correlate(DateTime start, DateTime end, int instId)
        {
            ErrorLogger.Log("starting correlation (" + instId + "," + start.ToString() + "," + end.ToString() + ")\n" + Environment.StackTrace);

            List<Event> events = new List<Event>();
            List<Flight> flights = new List<Flight>();
            
            try
            {
                this.connection.Open();

                // The delegate captures querySplitter and binds its current Start and End, so Run
                // calls it once for each piece of the range; MaxLengthDays keeps each piece to one
                // day.
                QuerySplitter querySplitter = new QuerySplitter();
                querySplitter.MaxLengthDays = 1;
                querySplitter.Query = delegate
                {
                    DBCommand c = new DBCommand();
                    // The name is part of the join, so an event without a LAMaxTime value is still
                    // read, at its start time.
                    c.CommandText = "SELECT Instrument, StartTime, Duration, Event.ID, Value FROM Event " +
                                    "LEFT JOIN EventValue ON Event.ID = EventValue.Measurement AND Name = @Name " +
                                    "WHERE StartTime BETWEEN @Start AND @End " +
                                    "AND Flight IS NULL " +
                                    "AND Exclude = @Exclude";
                    // An instId of zero or below reads events of every instrument; @Instrument is
                    // still added but nothing in the text refers to it.
                    if (instId > 0) { c.CommandText += " AND Instrument = @Instrument"; }
                    c.AddParameter("@Start", querySplitter.Start);
                    c.AddParameter("@End", querySplitter.End);
                    c.AddParameter("@Exclude", false);
                    c.AddParameter("@Instrument", instId);
                    c.AddParameter("@Name", "LAMaxTime");

                    DBReader r = this.connection.ExecuteReader(c);
                    while (r.Read())
                    {
                        Event evt = new Event();
                        evt.Instrument = r.GetInt(0);

                        // Value is the LAMaxTime name's value, an offset in seconds, and it moves
                        // the event to that time: start 12:00:00 and "35" give 12:00:35. No row,
                        // or text that is not an integer such as "35.5", leaves the start time.
                        String str = r.GetString(4);
                        evt.Time = r.GetDateTime(1);
                        if (str != null)
                        {
                            try
                            {
                                evt.Time = evt.Time.AddSeconds(int.Parse(str));
                            }
                            catch (FormatException) { }
                        }
                        evt.Duration = r.GetInt(2);
                        evt.Id = r.GetInt(3);

                        events.Add(evt);
                    }
                    r.Close();
                    r.Dispose();
                };
                querySplitter.Run(start, end, this.connection);

                // Flights are not filtered by instrument, so every flight in the range is a
                // candidate for every event.
                querySplitter = new QuerySplitter();
                querySplitter.MaxLengthDays = 1;
                querySplitter.Query = delegate
                {
                    DBCommand c = new DBCommand();
                    c.CommandText = "SELECT Flight.ID, Time, Runway, Direction, AircraftType, EngineType " +
                                    "FROM Flight WHERE Time BETWEEN @Start AND @End";
                    c.AddParameter("@Start", querySplitter.Start);
                    c.AddParameter("@End", querySplitter.End);

                    DBReader r = this.connection.ExecuteReader(c);
                    while (r.Read())
                    {
                        Flight flight = new Flight();

                        flight.Id = r.GetInt(0);
                        flight.Time = r.GetDateTime(1);
                        flight.Runway = r.GetString(2);
                        flight.Direction = r.GetString(3);
                        flight.AircraftType = r.GetString(4);
                        flight.EngineType = r.GetString(5);

                        flights.Add(flight);
                    }
                    r.Close();
                    r.Dispose();
                };
                querySplitter.Run(start, end, this.connection);

                // Runs before matching and on the still-open connection, because CheckWeather
                // issues its own queries and may set evt.Exclude, which the loop below then skips.
                if (this.weatherCheckEnabled)
                {
                    foreach (Event evt in events)
                    {
                        this.CheckWeather(evt);
                    }
                }
            }
            catch (DBException exp)
            {
                ErrorLogger.Log(exp, "correlation");
                return;
            }
            finally
            {
                connection.Close();
            }

            foreach (Event evt in events)
            {
                if (!evt.Exclude)
                {
                    // Both times are reduced to whole seconds from the same base, so their
                    // difference and maxOffset are in seconds.
                    long eventTime = evt.Time.Ticks / TimeSpan.TicksPerSecond;

                    List<Flight> possibleFlights = flights.FindAll((Flight f) =>
                    {
                        int modifier = GetTimeModifier(evt.Instrument,
                                                       f.Runway,
                                                       f.Direction);
                        // With no modifier row for this instrument, runway and direction, the
                        // flight cannot be matched to this event.
                        if (modifier == -999)
                            return false;

                        // Predicted delay is base × aircraft factor × engine factor, rounded: a
                        // base of 40 with factor 1.1 and engine "P" (1.2) gives 52.8, so 53
                        // seconds.
                        long offset = (long)Math.Round((modifier *
                                                             this.GetAircraftModifier(f.AircraftType) *
                                                             this.GetEngineModifier(f.EngineType)));

                        long time = f.Time.Ticks / TimeSpan.TicksPerSecond + offset;

                        // Both bounds are inclusive: with maxOffset 60 and an event at T,
                        // predicted times from T-60 to T+60 pass.
                        if (time < eventTime - this.maxOffset)
                            return false;
                        if (time > eventTime + this.maxOffset)
                            return false;

                        return true;
                    });

                    // A single candidate is written even when its score is 0, which happens only
                    // when it lies exactly maxOffset away.
                    if (possibleFlights.Count == 1)
                    {
                        int score = this.CalculateEventScore(possibleFlights[0], evt);
                        this.CorrelateFlight(possibleFlights[0].Id, evt.Id, score);
                    }
                    else if (possibleFlights.Count > 1)
                    {
                        // Among several candidates the highest score wins, ties keep the earliest
                        // in flight order, and if every score is 0 the first candidate is kept
                        // with score 0.
                        Flight closest = possibleFlights[0];
                        int score = 0;

                        foreach (Flight f in possibleFlights)
                        {
                            int s = this.CalculateEventScore(f, evt);
                            if (s > score)
                            {
                                score = s;
                                closest = f;
                            }
                        }

                        this.CorrelateFlight(closest.Id, evt.Id, score);
                    }
                }
            }

            // Comes after every CorrelateFlight call, each of which opened and closed this
            // connection itself.
            this.connection.Dispose();

            ErrorLogger.Log("correlation finished");
        }

        /// <summary>
        /// For each sharing pair, reads the source's weather intervals and the destination's events
        /// in the range. An event with no AirTemp row, or with the exact text "-63.8", gets four
        /// new rows from the interval that contains its start time. A DBException ends work on the
        /// current pair, with nothing inserted for it, and the next pair is still tried.
        /// </summary>
        internal void ShareWeather(DateTime start, DateTime end)
        {
            ErrorLogger.Log("sharing weather data");

            // A copy, so this.connection is neither opened nor closed here; the copy is opened and
            // closed once per pair and disposed at the end.
            DBConnection connection = this.connection.Copy();

            foreach (WeatherShare item in this.weatherSharing)
            {
                try
                {
                    connection.Open();

                    // Rebuilt for each pair, so one source's weather never reaches another pair's
                    // destination.
                    List<Weather> weather = new List<Weather>();

                    QuerySplitter querySplitter = new QuerySplitter();
                    querySplitter.MaxLengthDays = 1;
                    querySplitter.Query = delegate
                    {
                        DBCommand c = new DBCommand();
                        c.CommandText = "SELECT StartTime, EndTime, WindSpeed, WindDirection, AirTemperature, Humidity FROM Weather " +
                                        "WHERE StartTime BETWEEN @Start AND @End " +
                                        "AND Instrument = @Instrument";
                        c.AddParameter("@Start", querySplitter.Start);
                        c.AddParameter("@End", querySplitter.End);
                        c.AddParameter("@Instrument", item.source);

                        DBRemoteReader r = connection.ExecuteRemoteReader(c);
                        while (r.Read())
                        {
                            Weather w = new Weather();
                            w.start = r.GetDateTime(0);
                            w.end = r.GetDateTime(1);
                            w.windSpeed = r.GetFloat(2);
                            w.windDirection = r.GetFloat(3);
                            w.airTemp = r.GetFloat(4);
                            w.humidity = r.GetFloat(5);

                            weather.Add(w);
                        }
                    };
                    querySplitter.Run(start, end, connection);

                    // Keyed by event ID; rows are collected here and inserted only after the whole
                    // range has been read.
                    Dictionary<int, AcousticValue[]> eventValues = new Dictionary<int, AcousticValue[]>();

                    querySplitter = new QuerySplitter();
                    querySplitter.MaxLengthDays = 1;
                    querySplitter.Query = delegate
                    {
                        DBCommand c = new DBCommand();
                        c.CommandText = "SELECT StartTime, Event.ID FROM Event " +
                                        "WHERE StartTime BETWEEN @Start AND @End " +
                                        "AND Instrument = @Instrument";
                        c.AddParameter("@Start", querySplitter.Start);
                        c.AddParameter("@End", querySplitter.End);
                        c.AddParameter("@Instrument", item.destination);

                        DBRemoteReader r = connection.ExecuteRemoteReader(c);
                        while (r.Read())
                        {
                            DateTime time = r.GetDateTime(0);
                            int eventID = r.GetInt(1);

                            DBCommand command = new DBCommand();
                            command.CommandText = "SELECT Value FROM EventValue WHERE Measurement = @ID AND Name = 'AirTemp'";
                            command.AddParameter("@ID", eventID);

                            // Only the first AirTemp row is looked at.
                            DBRemoteReader reader = connection.ExecuteRemoteReader(command);
                            String airT = null;
                            if (reader.Read())
                                airT = reader.GetString(0);

                            if (airT == null || airT == "-63.8")
                            {
                                // No covering interval leaves the event without new rows.
                                Weather w = this.FindWeather(time, weather);
                                if (w != null)
                                {
                                    AcousticValue[] eventValue = new AcousticValue[4];
                                    eventValue[0] = new AcousticValue("WindSpeed", w.windSpeed, "m/s");
                                    eventValue[1] = new AcousticValue("WindDirection", w.windDirection, "°");
                                    eventValue[2] = new AcousticValue("AirTemp", w.airTemp, "°C");
                                    eventValue[3] = new AcousticValue("Humidity", w.humidity, "%");

                                    eventValues.Add(eventID, eventValue);
                                    // Removes the old AirTemp and WindDirection rows so that the
                                    // inserts below replace them; rows with other names are kept.
                                    if (airT == "-63.8")
                                    {
                                        DBCommand del = new DBCommand();
                                        del.CommandText = "DELETE FROM EventValue WHERE Measurement = @Measurement " +
                                            "AND (Name = @Name1 OR Name = @Name2)";
                                        del.AddParameter("@Name1", "AirTemp");
                                        del.AddParameter("@Name2", "WindDirection");
                                        del.AddParameter("@Measurement", eventID);

                                        connection.Execute(del);
                                    }
                                }
                            }
                        }
                    };
                    querySplitter.Run(start, end, connection);

                    // Writes four rows per event: wind speed, wind direction, air temperature and
                    // humidity, each with its own unit.
                    foreach (var eventValue in eventValues)
                    {
                        for (int i = 0; i < eventValue.Value.Length; i++)
                        {
                            DBCommand c = new DBCommand();
                            c.CommandText = "INSERT INTO EventValue " +
                                            "(Name, Value, Units, ParameterData, Measurement) " +
                                            "VALUES (@Name, @Value, @Units, @ParameterData, @Measurement)";
                            c.AddParameter("@Name", eventValue.Value[i].Name);
                            c.AddParameter("@Value", eventValue.Value[i].Value);
                            c.AddParameter("@Units", eventValue.Value[i].Units);
                            c.AddParameter("@ParameterData", eventValue.Value[i].ParameterData);
                            c.AddParameter("@Measurement", eventValue.Key);

                            connection.Execute(c);
                        }
                    }
                }
                catch (DBException) { }
                finally
                {
                    connection.Close();
                }
            }

            connection.Dispose();
        }

        /// <summary>
        /// Linear scan with inclusive bounds; the first interval in query order that contains the
        /// time wins.
        /// </summary>
        private Weather FindWeather(DateTime time, List<Weather> weather)
        {
            foreach (Weather item in weather)
            {
                if (item.start <= time && item.end >= time)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// One weather interval read from the source instrument; wind speed is in m/s, as the units
        /// written in ShareWeather show.
        /// </summary>
        private class Weather
        {
            public DateTime start;
            public DateTime end;
            public float windSpeed;
            public float windDirection;
            public float airTemp;
            public float humidity;
        }

        /// <summary>
        /// Expects the main connection to be open already. The defaults, humidity 50, temperature 0
        /// and wind 0, all lie inside the allowed ranges, so a missing value never causes a tag.
        /// </summary>
        private void CheckWeather(Event evt)
        {
            DBCommand c = new DBCommand("SELECT Name, Value FROM EventValue WHERE Measurement = @Measurement");
            c.AddParameter("@Measurement", evt.Id);

            float humidity = 50;
            float airTemp = 0;
            float windSpeed = 0;

            DBReader r = connection.ExecuteReader(c);
            while (r.Read())
            {
                if (r.GetString(0) == "Humidity")
                {
                    humidity = float.Parse(r.GetString(1), Converter.INTERNAL_CULTURE);
                }
                else if (r.GetString(0) == "AirTemp")
                {
                    airTemp = float.Parse(r.GetString(1), Converter.INTERNAL_CULTURE);
                }
                else if (r.GetString(0) == "WindSpeed")
                {
                    windSpeed = float.Parse(r.GetString(1), Converter.INTERNAL_CULTURE);
                }
            }
            r.Close();
            r.Dispose();

            // Converts m/s to km/h: 9 m/s gives 32.4, above 30, so the event is tagged "EW" and
            // excluded. This check comes first, so windy events never get the "SW" tag.
            if ((windSpeed * 3.6f) > 30)
            {
                try
                {
                    DBCommand update = new DBCommand("UPDATE Event SET Tag = @Tag, Exclude = @Exclude WHERE ID = @ID");
                    update.AddParameter("@ID", evt.Id);
                    update.AddParameter("@Tag", "EW");
                    update.AddParameter("@Exclude", true);

                    connection.Execute(update);
                }
                catch (DBException) { }

                // Set even when the update failed, so the event is still skipped in the current
                // Correlate run.
                evt.Exclude = true;
            }
            else if (humidity < 30 || humidity > 80 || airTemp < -10 || airTemp > 25)
            {
                try
                {
                    DBCommand update = new DBCommand("UPDATE Event SET Tag = @Tag WHERE ID = @ID");
                    update.AddParameter("@ID", evt.Id);
                    update.AddParameter("@Tag", "SW");

                    connection.Execute(update);
                }
                catch (DBException) { }
            }
        }

        /// <summary>
        /// "H", "P" and "T" lengthen the delay by 20 percent; any other type, including null, which
        /// falls to default, keeps it unchanged.
        /// </summary>
        private float GetEngineModifier(string engineType)
        {
            switch (engineType)
            {
                case "H":
                case "P":
                case "T":
                    return 1.20f;

                case "J":
                case "S":
                default:
                    return 1.0f;
            }
        }

        private float GetAircraftModifier(string aircraftType)
        {
            // Null is checked first because Dictionary.ContainsKey throws on a null key; unknown
            // types get the neutral factor 1.0.
            if (aircraftType == null)
                return 1.0f;

            if (this.aircraftModifiers.ContainsKey(aircraftType))
            {
                return this.aircraftModifiers[aircraftType];
            }

            return 1.0f;
        }

        /// <summary>
        /// Builds the same predicted time as the filter in Correlate and scales linearly: distance
        /// 0 gives 100 and maxOffset or more gives 0. With maxOffset 60 and distance 15,
        /// (45/60)×100 = 75. A maxOffset of 0 returns 0 before any division.
        /// </summary>
        private int CalculateEventScore(Flight flight, Event evt)
        {
            long eventTime =  evt.Time.Ticks / TimeSpan.TicksPerSecond;

            long offset = (long)Math.Round((this.GetTimeModifier(evt.Instrument,
                                                                 flight.Runway,
                                                                 flight.Direction) *
                                                    this.GetAircraftModifier(flight.AircraftType) *
                                                    this.GetEngineModifier(flight.EngineType)));

            long time = flight.Time.Ticks / TimeSpan.TicksPerSecond + offset;

            long distance = Math.Abs(time - eventTime);

            if (distance >= this.maxOffset)
                return 0;

            return Convert.ToInt32(((float)(this.maxOffset - distance) / this.maxOffset * 100.0f));
        }

        /// <summary>
        /// Opens and closes the connection for each update; a DBException is ignored and the event
        /// keeps no flight.
        /// </summary>
        private void CorrelateFlight(int flightId, int eventId, int score)
        {
            try
            {
                this.connection.Open();
                DBCommand command = new DBCommand();
                command.CommandText = "UPDATE Event SET Flight = @Flight, Score = @Score WHERE ID = @ID";

                command.AddParameter("@Flight", flightId);
                command.AddParameter("@Score", score);
                command.AddParameter("@ID", eventId);

                this.connection.Execute(command);
            }
            catch (DBException) { }
            finally
            {
                this.connection.Close();
            }
        }

        /// <summary>
        /// Matches on exact, case-sensitive strings. With no matching row it gives -999, and the
        /// flight is not a candidate for an event of this instrument.
        /// </summary>
        private int GetTimeModifier(int instrument, string runway, string direction)
        {
            TimeModifier modifier = this.modifiers.Find((TimeModifier tm) => tm.instrument == instrument && tm.runway == runway && tm.direction == direction);
            if (modifier != null)
                return modifier.offset;

            return -999;
        }

        /// <summary>
        /// Reduces a 0 to 100 score to four bands: 0 or below gives "0", 1–33 gives "1", 34–66
        /// gives "2", and above that "3", so 75 gives "3".
        /// </summary>
        public static String GetScoreSimple(int score)
        {
            if (score <= 0)
                return "0";
            else if (score <= 33)
                return "1";
            else if (score <= 66)
                return "2";
            else
                return "3";
        }

        /// <summary>
        /// Does nothing when weather checking is disabled. Otherwise it re-checks every event in
        /// the range, whether or not it already has a flight or is excluded, and disposes the main
        /// connection when done.
        /// </summary>
        internal void CheckWeather(DateTime start, DateTime end)
        {
            if (this.weatherCheckEnabled)
            {
                List<Event> events = new List<Event>();
                try
                {
                    this.connection.Open();

                    QuerySplitter querySplitter = new QuerySplitter();
                    querySplitter.MaxLengthDays = 1;
                    querySplitter.Query = delegate
                    {
                        DBCommand c = new DBCommand();
                        c.CommandText = "SELECT ID FROM Event WHERE StartTime BETWEEN @Start AND @End";
                        c.AddParameter("@Start", querySplitter.Start);
                        c.AddParameter("@End", querySplitter.End);

                        DBReader r = this.connection.ExecuteReader(c);
                        while (r.Read())
                        {
                            Event evt = new Event();
                            evt.Id = r.GetInt(0);
                            events.Add(evt);
                        }
                        r.Close();
                        r.Dispose();
                    };
                    querySplitter.Run(start, end, this.connection);

                    int i = 0;
                    foreach (Event evt in events)
                    {
                        i++;
                        CheckWeather(evt);

                        // After every 1000th event the connection is closed and reopened.
                        if (i % 1000 == 0)
                        {
                            connection.Close();
                            connection.Open();
                        }
                    }
                }
                catch (DBException) { }
                finally
                {
                    connection.Close();

                    this.connection.Dispose();
                }
            }
        }
    }
}
