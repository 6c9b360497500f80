using System;
using System.Collections.Generic;

using SolvoZo.Squid.Data;
using SolvoZo.Squid.Database;

namespace SolvoZo.Squid {
	/// <summary>
	/// Class that correlates SoundGate events with flight movements, updates the score of each 
	/// SoundGate event and stores the corresponding flight movement time.
	/// </summary>
	class SoundGateFlightCorrelation {
		private int maxOffset;
		private DBConnection settingsConnection;
		private DBConnection dataConnection;
		private Core core;

		private int runwayTime = 60;
		private int maxEventDuration = 20;
		private int minLandingEventDuration = 10;
		private float minTakeoffFallRate = 1.0f;
		private float maxTakeoffFallRate = 5.0f;

		private string sg1Name = "SG1";
		private string sg2Name = "SG2";
		 
		public SoundGateFlightCorrelation(Core core) {
			this.core = core;
			this.maxOffset = core.Settings.MaxCorrelationOffset;
			this.settingsConnection = core.SettingsDatabase;
			this.dataConnection = core.MainDatabase;

			// Values missing from the Settings table keep the defaults above.
			try {
				settingsConnection.Open();

				DBCommand dbCommand = new DBCommand("SELECT Name, Value FROM Settings");
				DBReader dbReader = settingsConnection.ExecuteReader(dbCommand);

				while (dbReader.Read()) {
					// A single malformed value is skipped, so the remaining settings still load.
					try {
						switch (dbReader.GetString(0)) {
							case "SG1Name":
								sg1Name = dbReader.GetString(1);
								break;
							case "SG2Name":
								sg2Name = dbReader.GetString(1);
								break;
							case "MaxEventDuration":
								maxEventDuration = Int32.Parse(dbReader.GetString(1), Extra.Converter.INTERNAL_CULTURE);
								break;
							case "MinLandingEventDuration":
								minLandingEventDuration = Int32.Parse(dbReader.GetString(1), Extra.Converter.INTERNAL_CULTURE);
								break;
							case "MinTakeoffFallRate":
								minTakeoffFallRate = Single.Parse(dbReader.GetString(1), Extra.Converter.INTERNAL_CULTURE);
								break;
							case "MaxTakeoffFallRate":
								maxTakeoffFallRate = Single.Parse(dbReader.GetString(1), Extra.Converter.INTERNAL_CULTURE);
								break;
							case "RunwayTime":
								runwayTime = Int32.Parse(dbReader.GetString(1), Extra.Converter.INTERNAL_CULTURE);
								break;
						}
					} catch (FormatException) {
						//ignore the error
					} catch (ArgumentException) {
						//ignore the error
					} catch (OverflowException) {
						//ignore the error
					}
				}

				dbReader.Close();
				dbReader.Dispose();

			} catch (DBException dbe) {
				Extra.ErrorLogger.Log(dbe, "error loading SoundGate correlation settings");
			} finally {
				settingsConnection.Close();
			}
		}

		/// <summary>
		/// Correlate all events and flights registered in the datafile since the LastCorrelation setting in the settings database.
		/// </summary>
		/// <param name="lastCorrelation">The time to correlate from.</param>
		public void Correlate(DateTime lastCorrelation) {
			int sg1 = 0;
			int sg2 = 0;
			foreach (Data.Instrument instrument in this.core.AvailableInstruments) {
				// The match is by name prefix. If several instruments share a prefix, the last one
				// enumerated wins.
				if (instrument.Name.StartsWith(sg1Name)) { sg1 = instrument.Id; }
				else if (instrument.Name.StartsWith(sg2Name)) { sg2 = instrument.Id; }
			}
			// An id of 0 means no instrument matched.
			if (sg1 == 0 || sg2 == 0) {
				throw new CoreException("cannot find sound gate ids");
			}

			List<Event> eventSg1, eventSg2;
			List<Flight> flights;
			try {
				dataConnection.Open();
				//Load all events for SoundGate 1
				eventSg1 = this.LoadEvents(sg1, lastCorrelation, DateTime.Now);
				//Load all events for SoundGate 2
				eventSg2 = this.LoadEvents(sg2, lastCorrelation, DateTime.Now);
				//Load all flight movements.
				flights = this.LoadFlights(lastCorrelation, DateTime.Now);
			} catch (DBException dbe) {
				throw new CoreException("unable to load data", dbe);
			} finally {
				dataConnection.Close();
			}

			//Find the corresponding sg2 event for each sg1 event, then find the
			//corresponding flight records in the flight movements data, and store the correlation.
			CorrelateEvents(eventSg1, eventSg2, flights);
			
			//Re-load the events, because some of them may have been updated by the previous correlation.
			//Leave the flight movements as-is.
			try {
				// Events correlated in the first pass now have Flight set and drop out of this
				// reload, so the reverse pass does not match them again.
				dataConnection.Open();
				//Load all events for SoundGate 1
				eventSg1 = this.LoadEvents(sg1, lastCorrelation, DateTime.Now);
				//Load all events for SoundGate 2
				eventSg2 = this.LoadEvents(sg2, lastCorrelation, DateTime.Now);
			} catch (DBException dbe) {
				throw new CoreException("unable to load data", dbe);
			} finally {
				dataConnection.Close();
			}
			
			//Find the corresponding sg1 event for each sg2 event, then find the
			//corresponding flight records in the flight movements data, and store the correlation.
			CorrelateEvents(eventSg2, eventSg1, flights);
		}
		
		/// <summary>
		/// Correlate the provided events with the provided flights. Try to find the paired SoundGate event
		/// (or one that was detected by SoundGate 1 if this one was detected by SoundGate 2).
		/// </summary>
		/// <param name="events1">The list of events detected by SoundGate 1 or 2</param>
		/// <param name="events2">The list of events detected by SoundGate 2 or 1, respectively</param>
		/// <param name="flights">The list of flight movements detected by the airport's data feed</param>
		private void CorrelateEvents(List<Event> events1, List<Event> events2, List<Flight> flights) {
			foreach (Event sg1Event in events1) {
				Event evt1 = sg1Event;
				Event evt2 = FindPairedEvent(runwayTime, evt1, events2);
				if (evt2 == null) {
					//Unable to find a correlating event, so at least try to correlate one of them with a flight.
					CorrelateFlights(flights, evt1, null, true, 0);
					continue;
				}

				// After this swap, evt1 is the earlier of the pair. Pairs with identical times are
				// skipped because their order cannot be told.
				if (evt1.Time > evt2.Time) {
					Event tmp = evt1;
					evt1 = evt2;
					evt2 = tmp;
				} else if (evt1.Time == evt2.Time) {
					continue;
				}

				
				// A short first event suggests a landing. Confidence rises to 2 when the later
				// event is longer than minLandingEventDuration.
				if (evt1.Duration < maxEventDuration) {
					int confidence = 1;
					if (evt2.Duration > minLandingEventDuration) {
						confidence = 2;
					}
					CorrelateFlights(flights, evt1, evt2, true, confidence);
				} else if (evt2.Duration < maxEventDuration) {
					int confidence = 1;
					if (evt1.RateOfFall > minTakeoffFallRate && evt1.RateOfFall < maxTakeoffFallRate) {
						confidence = 2;
					}
					CorrelateFlights(flights, evt1, evt2, false, confidence);
				}
			}
		}

		/// <summary>
		/// Correlate the provided flights with the given paired events. 
		/// </summary>
		/// <param name="flights">The list of flights to find a correlating flight movement in.</param>
		/// <param name="evt1">The landing or takeoff event. Must be non-null.</param>
		/// <param name="evt2">The landing or takeoff event. May be null.</param>
		/// <param name="landing">Determines whether this is a landing or takeoff event.</param>
		/// <param name="confidence1">Confidence of correlation from the algorithm (1 is low, 2 is high) based on event duration or rate of fall.</param>
		private void CorrelateFlights(List<Flight> flights, Event evt1, Event evt2, bool landing, int confidence1) {
			long eventTime;
			if (landing) {
				//If this is a landing event, then the second SoundGate in time has the longest duration; the first one is used for correlation.
				eventTime = evt1.Time.Ticks / TimeSpan.TicksPerSecond;
			} else {
				//if this is a takeoff event, the first event has the longest duration.
				eventTime = evt2.Time.Ticks / TimeSpan.TicksPerSecond;
			}

			List<Flight> correlatingFlights = flights.FindAll(f => {
				long time = f.Time.Ticks / TimeSpan.TicksPerSecond;
				// The window is inclusive on both ends. For example, with maxOffset 300, flights
				// from eventTime-300 to eventTime+300 qualify.
				return ((time >= eventTime - maxOffset) && (time <= eventTime + maxOffset));
			});

			if (correlatingFlights.Count == 1) {
				int score = CalculateEventScore(correlatingFlights[0], eventTime);
				// The stored time is the event time truncated to the second, and it replaces the
				// flight's recorded time.
				CorrelateFlight(correlatingFlights[0].Id, evt1.Id, score, new DateTime(eventTime * TimeSpan.TicksPerSecond));
				if (evt2 != null) {
					CorrelateFlight(correlatingFlights[0].Id, evt2.Id, score, new DateTime(eventTime * TimeSpan.TicksPerSecond));
				}
			} else if (correlatingFlights.Count > 1) {
				
				//Pick the closest one for now.
				Flight closest = correlatingFlights[0];
				// Starting at 0 means that if every candidate scores 0 (a difference of exactly
				// maxOffset), the first candidate is kept with score 0.
				int bestScore = 0;
				foreach(Flight flight in correlatingFlights) {
					int score = CalculateEventScore(flight, eventTime);
					if(score > bestScore) {
						bestScore = score;
						closest = flight;
					}
				}
				CorrelateFlight(closest.Id, evt1.Id, bestScore, new DateTime(eventTime * TimeSpan.TicksPerSecond));
				string status = String.Format(Languages.Language.CorrelatingFlight + " " + closest.FlightNumber
					+ " " + Languages.Language.CorrelatingFlightSoundgate + " " + closest.Time.ToString());
				core.InvokeStatusChanged(0, status);
				if (evt2 != null) {
					CorrelateFlight(closest.Id, evt2.Id, bestScore, new DateTime(eventTime * TimeSpan.TicksPerSecond));
					status = String.Format(Languages.Language.CorrelatingFlight + " " + closest.FlightNumber
						+ " " + Languages.Language.CorrelatingFlightSoundgate + " " + closest.Time.ToString());
					core.InvokeStatusChanged(0, status);
				}
			}
		}

		/// <summary>
		/// Calculates a value between 0 and 100 that indicates how closely a flight movement matches with the soundgate event time.
		/// This value depends on the difference between the values and the setting MaxOffset.
		/// </summary>
		/// <param name="eventTime">Time in seconds since the first calendar date (date.Ticks / TimeSpan.TicksPerSecond)</param>
		private int CalculateEventScore(Flight flight, long eventTime) {
			long flightTime = flight.Time.Ticks / TimeSpan.TicksPerSecond;
			long diff = Math.Abs(flightTime - eventTime);
			if (diff >= maxOffset) {
				return 0;
			}

			// The score falls linearly with distance. For example, maxOffset 300 and a difference
			// of 60 give 240/300*100 = 80.
			return Convert.ToInt32((float)(maxOffset - diff) / maxOffset * 100.0f);
		}

		/// <summary>
		/// Updates the events and flight movements with the given ids, using the correlationValue as score.
		/// </summary>
		/// <param name="flightId">The new value of the Flight column in the Events database for the given eventId, as well as the ID of the Flight record in the Flights database to update its time with eventTime.</param>
		/// <param name="eventId">The ID of the event to update the Flight column with flightId</param>
		/// <param name="score">The new score for this event</param>
		/// <param name="time">The time to update the Flight time with</param>
		private void CorrelateFlight(int flightId, int eventId, int score, DateTime time) {
			try {
				dataConnection.Open();
				DBCommand cmd = new DBCommand();
				// The event update and the flight update run as separate commands with no
				// transaction. If the second one fails, the first one stays applied.
				cmd.CommandText = "UPDATE Event SET Flight = @Flight, Score = @Score WHERE ID = @ID";
				cmd.AddParameter("@Flight", flightId);
				cmd.AddParameter("@Score", score);
				cmd.AddParameter("@ID", eventId);
				dataConnection.Execute(cmd);

				cmd = new DBCommand();
				cmd.CommandText = "UPDATE Flight SET Time = @Time WHERE ID = @ID";
				cmd.AddParameter("@Time", time);
				cmd.AddParameter("@ID", flightId);
				dataConnection.Execute(cmd);
			} finally {
				dataConnection.Close();
			}
		}

		/// <summary>
		/// Finds a SoundGate event that is paired with an event detected by the other SoundGate. Paired events are defined as
		/// events that are no more than runwayTime appart.
		/// </summary>
		/// <param name="runwayTime">Time in seconds since the first calendar date (date.Ticks / TimeSpan.TicksPerSecond) </param>
		/// <param name="evt">The event to find its pair of, may not be null</param>
		/// <param name="sg2Events">All SoundGate 2 events, may not be null</param>
		private static Event FindPairedEvent(int runwayTime, Event evt, List<Event> sg2Events) {
			Event pairedEvt = null;
			foreach (Event otherEvt in sg2Events) {
				double diff = Math.Abs(otherEvt.Time.Subtract(evt.Time).TotalSeconds);
				//The events are too far apart in time, therefore they cannot be correlated.
				if (diff >= runwayTime) {
					if (otherEvt.Time > evt.Time) {
						break;
					}
					continue;
				}
				
				//Did we already find an event that is closer in time?
				//If not, store this one as the paired event
				if (pairedEvt == null || 
					diff < Math.Abs(pairedEvt.Time.Subtract(evt.Time).TotalSeconds)) {
					pairedEvt = otherEvt;
				}
			}

			return pairedEvt;
		}

		#region Find records in datafile

		private List<Flight> LoadFlights(DateTime start, DateTime end) {
			List<Flight> flights = new List<Flight>();

			DBCommand cmd = new DBCommand();
			cmd.CommandText = "SELECT ID, Time, Runway, Direction, FlightNumber FROM Flight WHERE Time BETWEEN @Start AND @End ORDER BY Time";
			cmd.AddParameter("@Start", start);
			cmd.AddParameter("@End", end);

			DBReader reader = dataConnection.ExecuteReader(cmd);
			while (reader.Read()) {
				Flight flight = new Flight();
				flight.Id = reader.GetInt(0);
				flight.Time = reader.GetDateTime(1);
				flight.Runway = reader.GetString(2);
				flight.Direction = reader.GetString(3);
				flight.FlightNumber = reader.GetString(4);
				flights.Add(flight);
			}

			reader.Close();
			reader.Dispose();

			return flights;
		}

		private List<Event> LoadEvents(int id, DateTime start, DateTime end) {
			List<Event> events = new List<Event>();

			DBCommand cmd = new DBCommand();
			cmd.CommandText = "SELECT Instrument, StartTime, Duration, Name, Value, Event.ID, Flight, Score, Name FROM Event INNER JOIN EventValue ON Event.ID = EventValue.Measurement WHERE Instrument=@Instrument AND StartTime BETWEEN @Start AND @End AND Flight IS NULL AND (Name = 'LAeq' OR Name = 'LAMax' OR Name = 'FallRate')";
			cmd.CommandText += " ORDER BY StartTime";
			cmd.AddParameter("@Instrument", id);
			cmd.AddParameter("@Start", start);
			cmd.AddParameter("@End", end);

			DBReader reader = dataConnection.ExecuteReader(cmd);
			// The join yields one row per event value. Rows are grouped by Event.ID, which relies
			// on the ORDER BY StartTime keeping each event's rows together.
			Event evt = new Event();
			while (reader.Read()) {
				// Id 0 marks the initial empty event, so nothing is added before the first row.
				if (evt.Id != reader.GetInt(5) && evt.Id != 0) {
					events.Add(evt);
					evt = new Event();
				}

				// The event's own columns are filled only from its first row. Later rows
				// contribute only their named value.
				if (evt.Instrument == 0) {
					evt.Instrument = reader.GetInt(0);
					evt.Time = reader.GetDateTime(1);
					evt.Duration = reader.GetInt(2);
					evt.Id = reader.GetInt(5);
					evt.FlightNumber = reader.GetString(6);
					evt.Score = reader.GetInt(7);
				}

				if (reader.GetString(3) == "LAeq") {
					evt.Leq = reader.GetFloat(4);
				} else if (reader.GetString(3) == "LAMax") {
					evt.Lmax = reader.GetFloat(4);
				} else if (reader.GetString(3) == "FallRate") {
					evt.RateOfFall = reader.GetFloat(4);
				}
			}
			// This adds the last event, which has no following id change to trigger the add inside
			// the loop.
			if (evt.Id != 0) {
				events.Add(evt);
			}

			reader.Close();
			reader.Dispose();

			return events;
		}
		#endregion
	}
}
