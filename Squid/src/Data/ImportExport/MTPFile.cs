/*
 * Moves one instrument's records between the database and a gzip-compressed XML package. Export
 * (SetupExport, then DoExport) writes the instrument and its connection settings, then each
 * table's rows for a time range, with each parent table followed by its child value rows and, for
 * events, their time history segments. Import (SetupImport, then DoImport) reads that package
 * element by element, reuses or creates the instrument by serial, and inserts rows against it.
 * While doing so it keeps maps from package IDs to new database IDs, so child rows read later are
 * attached to the right parents. Both run on a thread pool thread, use the fields set during
 * setup, record errors in status and then call the callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using SolvoZo.Squid.Database;

namespace SolvoZo.Squid.Data.ImportExport
{
	/// <summary>
	/// One instance holds the setup for a run; the background work reads the fields that setup
	/// filled, so the setup call must come before DoImport or DoExport.
	/// </summary>
	public class MTPFile : IDataImport, IDataExport
	{
		/// <summary>
		/// Database ID of the instrument whose rows are exported or attached; set by SetupExport,
		/// or during import by ReadInstrument, and bound as the Instrument column of imported rows.
		/// </summary>
		private int instrument;
		private string fileName;
		private DBConnection connection;
		/// <summary>
		/// Export window; SetupExport treats default(DateTime) as not set, and WriteTable queries
		/// from start up to end in slices of at most five days.
		/// </summary>
		private DateTime start;
		private DateTime end;
		/// <summary>
		/// Written from the worker thread, so it is read through Status once the callback has run.
		/// </summary>
		private string status;

		public MTPFile()
		{
		}

		#region IDataImport Members
		public string Name
		{
			get
			{
				return  "Measurement Transfer Package (MTP)";
			}
		}

		public string FileExtension
		{
			get
			{
				return "mtp";
			}
		}

		public int Progress
		{
			get
			{
				// Reading this always throws NotSupportedException, so callers cannot poll
				// progress and must wait for the callback instead.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Null, or why the last import or export failed.
		/// </summary>
		public string Status
		{
			get
			{
				return status;
			}
		}

		public string[] ImportProperties
		{
			get
			{
				return new string[]{"FileName", "Database"};
			}
		}

		/// <summary>
		/// Takes FileName as a string and Database as a DBConnection; a key holding another type is
		/// ignored, and if either field is still null afterwards an ArgumentNullException is
		/// thrown. Fields set by an earlier call stay set.
		/// </summary>
		public void SetupImport(
			System.Collections.IDictionary properties
			)
		{
			try
			{
				if(properties["FileName"] is string)
				{
					fileName = (string) properties["FileName"];
				}
				if(
					properties["Database"] is DBConnection
					)
				{
					connection = (DBConnection) properties["Database"];
				}

				if(
					fileName != null
					&& connection != null
					)
				{
					return;
				}
			}
			catch(InvalidCastException)
			{
			}

			throw new ArgumentNullException("required parameter not set");
		}

		/// <summary>
		/// Returns at once; the package is parsed on a thread pool thread and callback runs when
		/// parsing ends, whether or not it succeeded. The connection is closed and disposed at the
		/// end, so it cannot serve a later run.
		/// </summary>
		public void DoImport(
			ImportExportCallback callback
			)
		{
			System.Threading.ThreadPool.QueueUserWorkItem(
				new System.Threading.WaitCallback(
					delegate(object b) {
						XmlTextReader xml = null;
						try
						{
							// read in file
							FileStream fs = File.OpenRead(fileName);
							GZipStream reader = new GZipStream(fs, CompressionMode.Decompress, false);
							// closing the XML reader closes the gzip and file streams under it
							xml = new XmlTextReader(reader);
							// With no resolver the reader does not fetch external DTDs or entities
							// named in the file.
							xml.XmlResolver = null;

							// Each map goes from an ID written in the package to the ID the
							// database gave the inserted row; children are resolved through these
							// maps, so a parent element must appear before its children, which is
							// the order DoExport writes them.
							Dictionary<int, int> calID = new Dictionary<int, int>();
							Dictionary<int, int> eventID = new Dictionary<int, int>();
							Dictionary<int, int> measID = new Dictionary<int, int>();
							Dictionary<int, int> flightID = new Dictionary<int, int>();

							// The first read lands on the XML declaration and the second on the
							// root element, which DoExport writes with nothing between them.
							xml.Read();
							xml.Read();
							if(xml.Name != "NoiseHubMTP")
							{
								throw new FormatException("not a noisehub mtp file");
							}

							// Opened only after the root name is checked, so a file that is not a
							// package sends nothing to the database.
							connection.Open();

							while(xml.Read())
							{
								if(xml.NodeType == System.Xml.XmlNodeType.Element)
								{
									switch(xml.Name)
									{
										// ReadSubtree gives each handler a reader limited to this
										// one element; closing it leaves the outer reader on that
										// element's end, so the loop moves on to the next sibling.
										case "Instrument":
											ReadInstrument(xml.ReadSubtree());
											break;
										case "Alarm":
											ReadTable(xml.ReadSubtree(), null);
											break;
										case "Alert":
											ReadTable(xml.ReadSubtree(), null);
											break;
										case "Calibration":
											ReadTable(xml.ReadSubtree(), calID);
											break;
										case "Command":
											ReadTable(xml.ReadSubtree(), null);
											break;
										case "Event":
											// Events are mapped for their values and segments, and
											// use the flight map to relink their Flight column;
											// flights come earlier in the package because DoExport
											// writes the Flight table before the Event table.
											ReadTable(xml.ReadSubtree(), eventID, flightID);
											break;
										case "Measurement":
											ReadTable(xml.ReadSubtree(), measID);
											break;
										case "Flight":
											ReadTable(xml.ReadSubtree(), flightID);
											break;
										case "Weather":
											ReadTable(xml.ReadSubtree(), null);
											break;
										case "TimeHistory":
											ReadTable(xml.ReadSubtree(), null);
											break;
										case "TimeHistoryMarker":
											ReadTable(xml.ReadSubtree(), null);
											break;
										case "CalibrationValue":
											// Value rows carry their parent's package ID, resolved
											// through the map filled by the matching parent case
											// above.
											ReadValueTable(xml.ReadSubtree(), calID);
											break;
										case "EventValue":
											ReadValueTable(xml.ReadSubtree(), eventID);
											break;
										case "MeasurementValue":
											ReadValueTable(xml.ReadSubtree(), measID);
											break;
										case "FlightValue":
											ReadValueTable(xml.ReadSubtree(), flightID);
											break;
										case "TimeHistorySegment":
											ReadTHSegmentTable(xml.ReadSubtree(), eventID);
											break;
									}
								}
							}
						}
						// a file that is not a package, or a database error, ends the import
						catch(Exception ex)
						{
							status = ex.Message;
						}
						finally
						{
							connection.Close();
							DBConnection.Dispose(connection);
							if(xml != null)
							{
								xml.Close();
							}
						}

						// Called outside the try so the caller hears back even when the import
						// failed; status then holds the message.
						callback();
					}
			   )
			);
		}

		/// <summary>
		/// Collects the Instrument element's fields, then either uses the stored instrument with
		/// the same serial or inserts a new instrument and its connection row; either way the
		/// instrument field ends up holding the ID that later rows are stored against.
		/// </summary>
		private void ReadInstrument(XmlReader xml)
		{
			xml.Read();

			//Instrument
			//	Name
			//	Longitude
			//	Latitude
			//	Type
			//	Serial
			//	IDChar
			//	Extra
			//IConnection
			//	Type
			//	COMPort
			//	BaudRate
			//	Parity
			//	DataBits
			//	StopBits
			//	Handshake
			//	TelephoneNumber
			//	IPAddress
			//	MACAddress
			//	PortNumber
			//	DeviceName
			//	AutoReconnect
			//	IdleDisconnect

			string name = null;
			decimal lon = 0;
			decimal lat = 0;
			string iType = null;
			string serial = null;
			string idChar = null;
			string extra = null;
			string ctype = null;
			string com = null;
			int baud = 0;
			string parity = null;
			int data = 0;
			string stop = null;
			string handshake = null;
			string tel = null;
			string ip = null;
			string mac = null;
			int port = 0;
			string device = null;
			bool reconnect = false;
			bool idle = false;

			// Text nodes carry no name, so each value is matched to the element last opened; an
			// element with no text leaves its default above.
			string lastKey = "";

			while(xml.Read())
			{
				switch(xml.NodeType)
				{
					case XmlNodeType.Element:
						lastKey = xml.Name;
						break;
					case XmlNodeType.Text:
						switch(lastKey)
						{	
							case "Name":
								name = xml.ReadContentAsString();
								break;
							case "Longitude":
								lon = xml.ReadContentAsDecimal();
								break;
							case "Latitude":
								lat = xml.ReadContentAsDecimal();
								break;
							// The instrument's own type is exported under the alias IType, while
							// Type below is the connection type.
							case "IType":
								iType = xml.ReadContentAsString();
								break;
							case "Serial":
								serial = xml.ReadContentAsString();
								break;
							case "IDChar":
								idChar = xml.ReadContentAsString();
								break;
							case "Extra":
								extra = xml.ReadContentAsString();
								break;
							case "Type":
								ctype = xml.ReadContentAsString();
								break;
							case "COMPort":
								com = xml.ReadContentAsString();
								break;
							case "BaudRate":
								baud = xml.ReadContentAsInt();
								break;
							case "Parity":
								parity = xml.ReadContentAsString();
								break;
							case "DataBits":
								data = xml.ReadContentAsInt();
								break;
							case "StopBits":
								stop = xml.ReadContentAsString();
								break;
							case "Handshake":
								handshake = xml.ReadContentAsString();
								break;
							case "TelephoneNumber":
								tel = xml.ReadContentAsString();
								break;
							case "IPAddress":
								ip = xml.ReadContentAsString();
								break;
							case "MACAddress":
								mac = xml.ReadContentAsString();
								break;
							case "PortNumber":
								port = xml.ReadContentAsInt();
								break;
							case "DeviceName":
								device = xml.ReadContentAsString();
								break;
							case "AutoReconnect":
								reconnect = xml.ReadContentAsBoolean();
								break;
							case "IdleDisconnect":
								idle = xml.ReadContentAsBoolean();
								break;
						}
						break;
				}
			}
			xml.Close();

			// check if the instrument exists
			try
			{
				DBCommand sc = new DBCommand();
				sc.CommandText = "SELECT ID FROM Instrument WHERE Serial = @Serial";
				sc.AddParameter("@Serial", serial);
				DBReader r = connection.ExecuteReader(sc);
				// A match on serial reuses that instrument unchanged; the connection settings in
				// the package are not written for it.
				if(r.HasRows())
				{
					r.Read();
					instrument = r.GetInt(0);
					r.Close();
					r.Dispose();
				}
				else
				{
					r.Close();
					r.Dispose();

					sc = new DBCommand();
					sc.CommandText = "INSERT INTO Instrument (IDChar, Name, Type, Serial, Latitude, Longitude, Extra)";
					sc.CommandText += " VALUES (@IDChar, @Name, @Type, @Serial, @Latitude, @Longitude, @Extra)";
					sc.AddParameter("@IDChar", idChar);
					sc.AddParameter("@Name", name);
					sc.AddParameter("@Type", iType);
					sc.AddParameter("@Serial", serial);
					sc.AddParameter("@Latitude", lat);
					sc.AddParameter("@Longitude", lon);
					sc.AddParameter("@Extra", extra);
					connection.Execute(sc);

					sc = new DBCommand();
					// Reads the ID generated by the insert above on the same connection; if no row
					// comes back, instrument keeps its earlier value.
					sc.CommandText = "SELECT @@IDENTITY";
					r = connection.ExecuteReader(sc);
					if(r.HasRows())
					{
						r.Read();
						instrument = r.GetInt(0);
					}
					r.Close();
					r.Dispose();

					sc = new DBCommand();
					// The connection row is tied to the new instrument through the ID just read,
					// so this insert must follow the identity query.
					sc.CommandText = @"INSERT INTO IConnection (Type, COMPort, BaudRate, Parity, DataBits, StopBits, Handshake, TelephoneNumber, IPAddress, MACAddress, PortNumber, DeviceName, Instrument, AutoReconnect, IdleDisconnect) VALUES (@Type, @COMPort, @BaudRate, @Parity, @DataBits, @StopBits, @Handshake, @TelephoneNumber, @IPAddress, @MACAddress, @PortNumber, @DeviceName, @Instrument, @AutoReconnect, @IdleDisconnect);";
					sc.AddParameter("@Type", ctype);
					sc.AddParameter("@COMPort", com);
					sc.AddParameter("@BaudRate", baud);
					sc.AddParameter("@Parity", parity);
					sc.AddParameter("@DataBits", data);
					sc.AddParameter("@StopBits", stop);
					sc.AddParameter("@Handshake", handshake);
					sc.AddParameter("@TelephoneNumber", tel);
					sc.AddParameter("@IPAddress", ip);
					sc.AddParameter("@MACAddress", mac);
					sc.AddParameter("@PortNumber", port);
					sc.AddParameter("@DeviceName", device);
					sc.AddParameter("@Instrument", instrument);
					sc.AddParameter("@AutoReconnect", reconnect);
					sc.AddParameter("@IdleDisconnect", idle);
					connection.Execute(sc);
				}
			}
			catch(DBException)
			{
				// without its instrument the rows that follow cannot be imported
				throw;
			}
		}

		private void ReadTable(XmlReader xml, Dictionary<int, int> idLookup)
		{
			ReadTable(xml, idLookup, null);
		}

		private void ReadTable(XmlReader xml, Dictionary<int, int> idLookup, Dictionary<int,int> idLookup2)
		{
			// The first read moves onto the row element itself, whose name is the table name.
			xml.Read();
			string type = xml.Name;

			string columns = "";
			string columnParams = "";
			DBCommand command = new DBCommand();
			string key = "";
			int id = 0;
			int flight = 0;
					
			while(xml.Read())
			{
				// populate column headings and data
				switch(xml.NodeType)
				{
					case XmlNodeType.Element:
						key = xml.Name;
						// ID is left out so the database assigns a new one; a self-closing element
						// gets no column and only becomes the current key.
						if(key != "ID" && !xml.IsEmptyElement)
						{
							columns += "[" + key + "],";
							columnParams += "@" + key + ",";
						}
						break;
					case XmlNodeType.Text:
						if(key == "ID")
						{
							id = xml.ReadContentAsInt();
						}
						else if(key == "Flight")
						{
							flight = xml.ReadContentAsInt();
						}
						else if(key == "Time" || key == "StartTime" || key == "EndTime")
						{
							command.AddParameter("@" + key, xml.ReadContentAsDateTime());
						}
						else if(key == "Data")
						{
							// Data holds base64 bytes, decoded in chunks by ReadBinary.
							ReadBinary(xml, command, key);
						}
						else if(key == "Exclude" || key == "Generated")
						{
							command.AddParameter("@" + key, xml.ReadContentAsBoolean());
						}
						else
						{
							command.AddParameter("@" + key, xml.ReadContentAsObject());
						}
						break;
					case XmlNodeType.EndElement:
						// An element with a separate end tag but no text still got a column, so it
						// is bound to an empty string to keep columns and parameters paired.
						if(!command.Parameters.Contains("@" + key))
						{
							command.AddParameter("@" + key, "");
						}
						break;
					case XmlNodeType.Attribute:
						break;
				}
			}
			xml.Close();

			// Every insert ends with the Instrument column, bound to the instrument found by
			// ReadInstrument.
			columns += " Instrument";
			columnParams += " @InstrumentID";

			command.CommandText = "INSERT INTO " + type + " (" + columns + ")";
			command.CommandText += " VALUES (" + columnParams + ")";
			// Flight rows are not tied to an instrument, as in the export query, so the trailing
			// Instrument column and its parameter are cut from the SQL text.
			if(type == "Flight")
			{
				command.CommandText = command.CommandText.Replace(", Instrument", "");
				command.CommandText = command.CommandText.Replace(", @InstrumentID", "");
			}

			command.AddParameter("@InstrumentID", instrument);
			// The Flight value in the package is a package ID; it is swapped for that flight's
			// database ID through idLookup2.
			if(idLookup2 != null && flight != 0)
			{
				// a flight that was not imported leaves the row unlinked
				int newFlight;
				command.AddParameter("@Flight", idLookup2.TryGetValue(flight, out newFlight) ? (object)newFlight : null);
			}
			try
			{
				connection.Execute(command);
			}
			catch(DBException ex)
			{
				// the row is not mapped, so its child rows are not attached to another parent
				status = ex.Message;
				return;
			}

			// A row with no ID element keeps id at 0 and is never mapped.
			if(idLookup != null && id != 0)
			{
				// if this is a table that may contain child values, map the id
				// so that the child table can find its parents correctly
				try
				{
					DBCommand sc = new DBCommand("SELECT @@IDENTITY");
					DBReader reader = connection.ExecuteReader(sc);
					reader.Read();
					int newID = reader.GetInt(0);
					reader.Close();

					// A package ID seen twice makes Add throw ArgumentException, which is ignored,
					// so the first mapping stays.
					idLookup.Add(id, newID);
				}
				catch(DBException)
				{
				}
				catch(ArgumentException)
				{
				}
			}
		}

		/// <summary>
		/// Inserts one child value row: its Measurement element names the parent by package ID and
		/// is replaced with the parent's database ID from idLookup. The same column name is used
		/// for all four value tables, and insert errors are dropped so one bad value does not stop
		/// the import.
		/// </summary>
		private void ReadValueTable(XmlReader xml, Dictionary<int, int> idLookup)
		{
			xml.Read();
			string type = xml.Name;

			string columns = "";
			string columnParams = "";
			DBCommand command = new DBCommand();
			string key = "";
			int measurement = 0;

			while(xml.Read())
			{
				// populate column headings and data
				switch(xml.NodeType)
				{
					case XmlNodeType.Element:
						key = xml.Name;
						if(key != "Measurement" && !xml.IsEmptyElement)
						{
							columns += "[" + key + "],";
							columnParams += "@" + key + ",";
						}
						break;
					case XmlNodeType.Text:
						if(key == "Measurement")
						{
							// A missing Measurement element leaves 0, and since ReadTable never
							// maps an id of 0 the row is then left out.
							measurement = xml.ReadContentAsInt();
						}
						else
						{
							command.AddParameter("@" + key, xml.ReadContentAsObject());
						}
						break;
				}
			}
			xml.Close();

			columns += " Measurement";
			columnParams += " @Measurement";
			
			command.CommandText = "INSERT INTO " + type + " (" + columns + ")";
			command.CommandText += " VALUES (" + columnParams + ")";

			// a value whose parent row was not imported is left out
			int parent;
			if(!idLookup.TryGetValue(measurement, out parent))
			{
				return;
			}
			command.AddParameter("@Measurement", parent);
			try
			{
				connection.Execute(command);
			}
			catch(DBException)
			{
			}
		}
 
		/// <summary>
		/// Works like ReadValueTable for time history segments: the Event element is the parent
		/// event's package ID, looked up in the event map, and Data is decoded from base64 by
		/// ReadBinary.
		/// </summary>
		private void ReadTHSegmentTable(XmlReader xml, Dictionary<int, int> idLookup)
		{
			xml.Read();
			string type = xml.Name;

			string columns = "";
			string columnParams = "";
			DBCommand command = new DBCommand();
			string key = "";
			int event_id = 0;

			while(xml.Read())
			{
				// populate column headings and data
				switch(xml.NodeType)
				{
					case XmlNodeType.Element:
						key = xml.Name;
						if(key != "Event" && !xml.IsEmptyElement)
						{
							columns += "[" + key + "],";
							columnParams += "@" + key + ",";
						}
						break;
					case XmlNodeType.Text:
						if(key == "Event")
						{
							event_id = xml.ReadContentAsInt();
						}                        
						else if(key == "Data")
						{
							ReadBinary(xml, command, key);
						}
						else
						{
							command.AddParameter("@" + key, xml.ReadContentAsObject());
						}
						break;
				}
			}	
			xml.Close();

			columns += " Event";
			columnParams += " @Event";
			
			command.CommandText = "INSERT INTO " + type + " (" + columns + ")";
			command.CommandText += " VALUES (" + columnParams + ")";

			// a segment whose event was not imported is left out
			int parent;
			if(!idLookup.TryGetValue(event_id, out parent))
			{
				return;
			}
			command.AddParameter("@Event", parent);
			try
			{
				connection.Execute(command);
			}
			catch(DBException)
			{
			}
		}
		#endregion

		#region IDataExport Members
		public string[] ExportProperties
		{
			get
			{
				return new string[]{"Instrument", "FileName", "Database", "Start", "End"};
			}
		}

		/// <summary>
		/// Accepts Instrument as an int or numeric string and Start and End as DateTime or parsable
		/// strings; a parse failure, an instrument of 0, a default date, or a missing file name or
		/// connection ends in ArgumentNullException.
		/// </summary>
		public void SetupExport(
			System.Collections.IDictionary properties
			)
		{
			try
			{
				if(properties["Instrument"] is int)
				{
					instrument = (int) properties["Instrument"];
				}
				else if(properties["Instrument"] is string)
				{
					instrument = int.Parse((string) properties["Instrument"]);
				}

				if(properties["FileName"] is string)
				{
					fileName = (string) properties["FileName"];
				}

				if(properties["Start"] is DateTime)
				{
					start = (DateTime) properties["Start"];
				}
				else if(properties["Start"] is string)
				{
					start = DateTime.Parse((string) properties["Start"]);
				}

				if(properties["End"] is DateTime)
				{
					end = (DateTime) properties["End"];
				}
				else if(properties["End"] is string)
				{
					end = DateTime.Parse((string) properties["End"]);
				}

				if(
					properties["Database"] is DBConnection
					)
				{
					connection = (DBConnection) properties["Database"];
				}

				if(
					instrument != 0
					&& fileName != null
					&& start != default(DateTime)
					&& end != default(DateTime)
					&& connection != null
					)
				{
					return;
				}
			}
			catch(FormatException)
			{
			}
			catch(OverflowException)
			{
			}

			throw new ArgumentNullException("required parameter not set");
		}

		/// <summary>
		/// Returns at once; a thread pool thread writes the package and then calls callback. If the
		/// file cannot be created nothing else happens; otherwise the root is closed and the
		/// streams flushed even after a database error, so the file stays well-formed and holds
		/// what was written before it.
		/// </summary>
		public void DoExport(
			ImportExportCallback callback
			)
		{
			System.Threading.ThreadPool.QueueUserWorkItem(
				new System.Threading.WaitCallback(
					delegate(object b) {
						FileStream fs;
						try
						{
							fs = File.Create(fileName);
						}
						// a file that cannot be made ends the export
						catch(Exception ex)
						{
							status = ex.Message;
							callback();
							return;
						}
						GZipStream writer = new GZipStream(fs, CompressionMode.Compress, false);
						XmlWriter xml = XmlWriter.Create(writer);
						xml.WriteStartDocument();
						xml.WriteStartElement("NoiseHubMTP");

						try
						{
							connection.Open();

							// The instrument goes first because import must resolve it before any
							// row can be given an Instrument value.
							WriteInstrument(xml);

							try
							{
								// Order matters to import: each parent table is followed by its
								// value rows inside WriteTable, and Flight comes before Event so
								// events can relink their Flight column.
								WriteTable("Alarm", xml);
								WriteTable("Alert", xml);
								WriteTable("Calibration", xml);
								WriteTable("Command", xml);
								WriteTable("Measurement", xml);
								WriteTable("Flight", xml);
								WriteTable("Event", xml);
								WriteTable("Weather", xml);
								WriteTable("TimeHistory", xml);
								WriteTable("TimeHistoryMarker", xml);
							}
							catch(System.Runtime.Remoting.RemotingException)
							{
								// A RemotingException stops the remaining tables; the message box
								// is shown from this worker thread.
								MessageBox.Show("Export failed, too much data");
							}
						}
						catch(DBException ex)
						{
							status = ex.Message;
						}
						finally
						{
							connection.Close();
							DBConnection.Dispose(connection);
						}

						xml.WriteEndElement();
						xml.WriteEndDocument();
						xml.Flush();
						xml.Close();
						// Closing the gzip stream writes the end of the compressed data, and as it
						// was created without leaveOpen it also closes the file.
						writer.Flush();
						writer.Close();
						writer.Dispose();

						callback();
					}
				)
			);
		}

		/// <summary>
		/// Writes one Instrument element whose child names are the column names of the joined
		/// instrument and connection row, so they match the keys ReadInstrument looks for; an
		/// instrument with no connection row yields no element.
		/// </summary>
		private void WriteInstrument(XmlWriter xml)
		{
			try
			{
				DBCommand get = new DBCommand();
				get.CommandText = "SELECT Name, Longitude, Latitude, IConnection.Type, COMPort, BaudRate, Parity, DataBits, StopBits, Handshake, TelephoneNumber, IPAddress, MACAddress, PortNumber, DeviceName, Instrument.Type as IType, Serial, IDChar, Extra, AutoReconnect, IdleDisconnect FROM Instrument, IConnection WHERE Instrument.ID = IConnection.Instrument AND Instrument.ID = @Instrument";
				get.AddParameter("@Instrument", instrument);
				DBReader reader = connection.ExecuteReader(get);
				
				if(reader.Read())
				{	
					xml.WriteStartElement("Instrument");
					for(int i = 0; i < reader.ColumnCount; i ++)
					{
						xml.WriteStartElement(reader.GetName(i));
						object o = reader[i];
						if(o != null)
						{
							xml.WriteValue(o);
						}
						xml.WriteEndElement();
					}
					xml.WriteEndElement();
				}
				reader.Close();
				reader.Dispose();
			}
			catch(DBException ex)
			{
				// the export goes on, and reports that it is not whole
				status = ex.Message;
			}
		}

		/// <summary>
		/// Picks the time column for the table, then queries start to end in windows of at most
		/// five days. For an end twelve days after start the windows run from day 0 to 5, 5 to 10
		/// and 10 to 12, each queried up to one second before its end so a row on a boundary is
		/// written once. Parent IDs gathered across all windows drive the child rows afterwards.
		/// </summary>
		private void WriteTable(string type, XmlWriter xml)
		{
			string column = "Time";
			if(type == "Event" || type == "Measurement" || type == "Weather" || type == "TimeHistory" || type == "TimeHistoryMarker")
			{
				column = "StartTime";
			}

			bool hasChild = false;
			if(type == "Calibration" || type == "Event" || type == "Measurement" || type == "Flight")
			{
				hasChild = true;
			}

			List<int> id_list = new List<int>();

			DateTime s = start;
			DateTime e = end;

			TimeSpan total = e.Subtract(s);
			
			if(total.TotalDays > 5)
			{
				e = s.AddDays(5);
			}

			// If start is not before end the loop does not run and nothing is written for the
			// table.
			while(s < e)
			{
				WriteTable(type, xml, s, e.AddSeconds(-1), column, hasChild, id_list);

				s = e;
				// Once s reaches end, e stays equal to s and the loop ends.
				if(s < end)
				{
					if(end.Subtract(s).TotalDays > 5)
					{
						e = s.AddDays(5);
					}
					else
					{
						e = end;
					}
				}
			}
			
			if(hasChild && id_list.Count > 0)
			{
				WriteValueTable(type + "Value", xml, id_list);
			}

			// Only events have time history segments.
			if(hasChild && type == "Event" && id_list.Count > 0)
			{
				WriteTHSegment(xml, id_list);
			}
		}

		/// <summary>
		/// Writes one element per row, named after the table, with each column as a child element.
		/// ID is written only for parent tables and then also added to idList; Instrument is never
		/// written because import binds its own instrument, and Flight rows are not filtered by
		/// instrument.
		/// </summary>
		private void WriteTable(string type, XmlWriter xml, DateTime start, DateTime end, string time, bool needsIdList, List<int> idList)
		{
			try
			{
				DBCommand command = new DBCommand();
				command.CommandText = "SELECT * FROM " + type;
				command.CommandText += " WHERE (" + time + " BETWEEN @Start AND @End)";
				if(type != "Flight")
				{
					command.CommandText += " AND Instrument = @Instrument";
				}
				command.AddParameter("@Start", start);
				command.AddParameter("@End", end);
				command.AddParameter("@Instrument", instrument);
				
				DBRemoteReader reader = DBConnection.ExecuteRemoteReader(connection, command, null);
				string[] columns = null;
				
				while(reader.Read())
				{
					if(columns == null)
					{
						columns = new string[reader.ColumnCount];
					}

					xml.WriteStartElement(type);
					for(int i = 0; i < reader.ColumnCount; i ++)
					{
						columns[i] = reader.GetName(i);
						if(columns[i] == "ID")
						{
							if(!needsIdList)
							{
								continue;
							}
							idList.Add(reader.GetInt(i));
						}
						else if(columns[i] == "Instrument")
						{
							continue;
						}
						xml.WriteStartElement(columns[i]);
						object o = reader[i];
						if(o != null)
						{
							try
							{
								xml.WriteValue(o);
							}
							catch(ArgumentException)
							{
							}
						}
						xml.WriteEndElement();
					}
					xml.WriteEndElement();
				}
			}
			catch(DBException ex)
			{
				status = ex.Message;
			}
		}

		/// <summary>
		/// Covers the range of parent IDs in slices so no query is bound to a long ID list. IDs 5
		/// and 2300 give max 2301 after the increment and slices 5 to 1005, 1005 to 2005 and 2005
		/// to 2301, each lower bound inclusive and upper exclusive.
		/// </summary>
		private void WriteValueTable(string table, XmlWriter xml, List<int> idList)
		{
			// find the minimum and maximum id, then go in chunks of 1000
			// to avoid any length of query issues
			int min = int.MaxValue;
			int max = 0;
			foreach(int id in idList)
			{
				if(id > max)
				{
					max = id;
				}
				if(id < min)
				{
					min = id;
				}
			}
			// max is made exclusive so the largest ID falls inside the last slice.
			max ++;

			int s = min;
			int e = max;
			if(max - s > 1000)
			{
				e = s + 1000;
			}

			while(s < e)
			{
				WriteValueTable(table, xml, idList, s, e);

				s = e;
				if(s < max)
				{
					if(max - s > 1000)
					{
						e = s + 1000;
					}
					else
					{
						e = max;
					}
				}
			}
		}

		/// <summary>
		/// Selects by ID range, then keeps only rows whose parent is in idList, since the range can
		/// also hold parents of other instruments or from outside the time window. Every value
		/// table is read and written through a column named Measurement, which is the name
		/// ReadValueTable expects.
		/// </summary>
		private void WriteValueTable(string table, XmlWriter xml, List<int> idList, int minId, int maxId)
		{
			try
			{
				DBCommand command = new DBCommand();
				command.CommandText = "SELECT Name, Value, Units, ParameterData, Measurement FROM " + table;
				command.CommandText += " WHERE Measurement >= @MinMeasID AND Measurement < @MaxMeasID";
				command.AddParameter("@MinMeasID", minId);
				command.AddParameter("@MaxMeasID", maxId);

				DBRemoteReader reader = DBConnection.ExecuteRemoteReader(connection, command, null);

				while(reader.Read())
				{
					if(idList.Contains(reader.GetInt(4)))
					{
						xml.WriteStartElement(table);
						xml.WriteElementString("Name", reader.GetString(0));
						xml.WriteElementString("Value", reader.GetString(1));
						xml.WriteElementString("Units", reader.GetString(2));
						xml.WriteElementString("ParameterData", reader.GetString(3));
						xml.WriteElementString("Measurement", reader.GetInt(4).ToString());
						xml.WriteEndElement();
					}
				}
			}
			catch(DBException ex)
			{
				status = ex.Message;
			}
		}

		/// <summary>
		/// Same slicing as WriteValueTable, over event IDs, for time history segments.
		/// </summary>
		private void WriteTHSegment(XmlWriter xml, List<int> idList)
		{
			// find the minimum and maximum id, then go in chunks of 1000
			// to avoid any length of query issues
			int min = int.MaxValue;
			int max = 0;
			foreach(int id in idList)
			{
				if(id > max)
				{
					max = id;
				}
				if(id < min)
				{
					min = id;
				}
			}
			max ++;

			int s = min;
			int e = max;
			if(max - s > 1000)
			{
				e = s + 1000;
			}

			while(s < e)
			{
				WriteTHSegment(xml, idList, s, e);

				s = e;
				if(s < max)
				{
					if(max - s > 1000)
					{
						e = s + 1000;
					}
					else
					{
						e = max;
					}
				}
			}
		}

		private void WriteTHSegment(XmlWriter xml, List<int> idList, int minId, int maxId)
		{
			try
			{
				DBCommand command = new DBCommand();
				command.CommandText = "SELECT Name, Units, ParameterData, Data, Event FROM TimeHistorySegment";
				command.CommandText += " WHERE Event >= @MinMeasID AND Event < @MaxMeasID";
				command.AddParameter("@MinMeasID", minId);
				command.AddParameter("@MaxMeasID", maxId);

				DBRemoteReader reader = DBConnection.ExecuteRemoteReader(connection, command, null);

				while(reader.Read())
				{
					if(idList.Contains(reader.GetInt(4)))
					{
						xml.WriteStartElement("TimeHistorySegment");
						xml.WriteElementString("Name", reader.GetString(0));
						xml.WriteElementString("Units", reader.GetString(1));
						xml.WriteElementString("ParameterData", reader.GetString(2));
						xml.WriteElementString("Event", reader.GetInt(4).ToString());
						xml.WriteStartElement("Data");
                        // On import ReadTHSegmentTable decodes this Data element as base64 through
                        // ReadBinary.
                        xml.WriteValue(reader[3]);
						xml.WriteEndElement();
						xml.WriteEndElement();
					}
				}
			}
			catch(DBException ex)
			{
				status = ex.Message;
			}
		}

        /// <summary>
        /// Decodes the base64 text at the reader into one byte array and binds it as the named
        /// parameter. It reads 1 MiB at a time, storing a copy of each full buffer, and the first
        /// short read ends the loop; 2.5 MiB of data gives two stored buffers plus 0.5 MiB left in
        /// buf, so total is 2.5 MiB. Data that is an exact multiple of 1 MiB ends with a read of 0.
        /// </summary>
        public static void ReadBinary(XmlReader xml, DBCommand command, string name)
        {
            List<byte[]> data = new List<byte[]>();
            byte[] buf = new byte[1024 * 1024];
            int i = 0;
            byte[] buf2;

            do
            {
                i = xml.ReadContentAsBase64(buf, 0, buf.Length);
                if(i < buf.Length)
                {
                    break;
                }
                buf2 = new byte[buf.Length];
                // A copy is stored because buf is filled again on the next pass.
                buf.CopyTo(buf2, 0);
                data.Add(buf2);
            }
            while(i == buf.Length);

            int total = buf.Length * data.Count + i;

            byte[] result = new byte[total];

            for(int j = 0; j < data.Count; j ++)
            {
                // Every stored buffer is full, so buffer j lands at offset j times 1 MiB, and the
                // last partial read follows them.
                Array.Copy(data[j], 0, result, data[j].Length * j, data[j].Length);
                data[j] = null;
            }
            Array.Copy(buf, 0, result, buf.Length * data.Count, i);
            buf = null;

            command.AddParameter("@" + name, result);
            result = null;
        }

        /// <summary>
        /// Streams a binary column as base64 in 1 MiB pieces, reading from offset loc each time and
        /// stopping when GetBytes returns 0, so the whole value is never held at once.
        /// </summary>
        public static void WriteBinary(XmlWriter xml, DBReader reader, int column)
        {
            byte[] buf = new byte[1024 * 1024];

            int i = 0;
            long loc = 0;

            do
            {
                i = (int)reader.GetBytes(column, loc, buf, 0, buf.Length);
                if(i == 0)
                {
                    return;
                }
                xml.WriteBase64(buf, 0, i);
                loc += i;
            }
            while(i > 0);
        }
        #endregion
    }
}
