using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Threading;

using SolvoZo.Squid.Communication;
using SolvoZo.Squid.Data;
using SolvoZo.Squid.Data.ImportExport;
using SolvoZo.Squid.Database;
using SolvoZo.Squid.Extra;
using SolvoZo.Squid.GUI;
using SolvoZo.Squid.Languages;
using SolvoZo.Squid.Web;

using Measurement = SolvoZo.Squid.Data.Measurement.Measurement;

namespace SolvoZo.Squid {
    /// <summary>
    /// The heart of the program: owns the settings and data databases in its data folder, the
    /// settings, the licensed features and the instruments, and passes events on to the sinks
    /// attached to it.
    /// </summary>
    public class Core {

        #region Fields

        /// <summary>
        /// The help folder beside the program, ending with a separator.
        /// </summary>
        public static readonly string HELP_PATH = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help") + Path.DirectorySeparatorChar;

        private const string SETTINGS_FILE = "Settings.vdb";
        private const string DATA_FILE = "Data.vdb";

        /// <summary>
        /// The measurement tables and their time column, as the measurement index covers them.
        /// </summary>
        private static readonly string[,] MEASUREMENT_TABLES = {
            { "Alarm", "Time" }, { "Alert", "Time" }, { "Calibration", "Time" }, { "Command", "Time" },
            { "Measurement", "StartTime" }, { "Event", "StartTime" }, { "Weather", "StartTime" }, { "TimeHistory", "StartTime" } };

        private string dataFolder;
        private string settingsFile;
        private string dataFile;
        private bool firstRun;
        private CoreSettings settings;
        private string[] features;
        private Data.Instrument[] instruments;
        private Dictionary<int, string> statusMessages = new Dictionary<int, string>();
        private List<CoreEventData> eventSinks = new List<CoreEventData>();

        /// <summary>
        /// The most levels kept for an instrument's recent time history.
        /// </summary>
        private const int MAX_RECENT = 3600;

        private List<Connection> connectionTypes = new List<Connection>();
        private Dictionary<string, Type> instrumentTypes = new Dictionary<string, Type>();
        private Dictionary<int, Instrument.Instrument> connected = new Dictionary<int, Instrument.Instrument>();
        private Dictionary<int, List<float>> recentLevels = new Dictionary<int, List<float>>();
        private Instrument.Monitor monitor;
        private WebServer webServer;
        private List<Type> dataFormats = new List<Type>();
        private Timer scheduler;
        private int schedulerBusy;

        /// <summary>
        /// How often the scheduled tasks are checked, in milliseconds.
        /// </summary>
        private const int SCHEDULE_INTERVAL = 30000;

        #endregion

        #region Constructor

        /// <summary>
        /// Opens the data folder, creating it and both databases from the schema scripts beside the
        /// program when they are missing (a first run).
        /// </summary>
        public Core(string dataFolder) {
            this.dataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(this.dataFolder);
            settingsFile = Path.Combine(this.dataFolder, SETTINGS_FILE);
            dataFile = Path.Combine(this.dataFolder, DATA_FILE);

            firstRun = CreateDatabase(settingsFile, "Settings.sql") | CreateDatabase(dataFile, "Data.sql");
            LoadPlugins();
            monitor = new Instrument.Monitor(this);
            ReloadSettings();
        }

        /// <summary>
        /// Finds the connection types and instrument drivers in this assembly and in the
        /// assemblies of the plugins folder beside the program.
        /// </summary>
        private void LoadPlugins() {
            List<Assembly> assemblies = new List<Assembly>();
            assemblies.Add(typeof(Core).Assembly);
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins");
            if (Directory.Exists(folder)) {
                foreach (string file in Directory.GetFiles(folder, "*.dll")) {
                    try {
                        assemblies.Add(Assembly.LoadFrom(file));
                    } catch (BadImageFormatException ex) {
                        ErrorLogger.Log(ex, "not a plug-in: " + file);
                    }
                }
            }
            foreach (Assembly assembly in assemblies) {
                foreach (Type type in assembly.GetTypes()) {
                    if (type.IsAbstract) {
                        continue;
                    }
                    if (typeof(Connection).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null) {
                        connectionTypes.Add((Connection)Activator.CreateInstance(type));
                    } else if (typeof(Instrument.Instrument).IsAssignableFrom(type)) {
                        instrumentTypes[type.Name] = type;
                    } else if ((typeof(IDataImport).IsAssignableFrom(type) || typeof(IDataExport).IsAssignableFrom(type))
                               && type.GetConstructor(Type.EmptyTypes) != null) {
                        dataFormats.Add(type);
                    }
                }
            }
        }

        private static bool CreateDatabase(string file, string schema) {
            if (File.Exists(file)) {
                return false;
            }
            DBConnection conn = new DBConnection(file);
            try {
                conn.ExecuteScript(File.ReadAllText(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema"), schema)));
            } finally {
                conn.Dispose();
            }
            return true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when this start created the databases.
        /// </summary>
        public bool FirstRun {
            get { return firstRun; }
        }

        public string DataFolder {
            get { return dataFolder; }
        }

        /// <summary>
        /// A new connection to the settings database; the caller disposes it.
        /// </summary>
        public DBConnection SettingsDatabase {
            get { return new DBConnection(settingsFile); }
        }

        /// <summary>
        /// A new connection to the data database; the caller disposes it.
        /// </summary>
        public DBConnection MainDatabase {
            get { return new DBConnection(dataFile); }
        }

        public DBConnection MainDatabaseReadOnly {
            get { return new DBConnection(dataFile, true); }
        }

        public CoreSettings Settings {
            get { return settings; }
        }

        /// <summary>
        /// The features of the stored licence: its edition's standard features and the ones its
        /// key holds. None without a valid licence.
        /// </summary>
        public string[] Features {
            get { return features; }
        }

        public Data.Instrument[] AvailableInstruments {
            get { return instruments; }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Reads the settings, the licence and the instruments again.
        /// </summary>
        public void ReloadSettings() {
            Dictionary<string, string> values = new Dictionary<string, string>();
            DBConnection conn = SettingsDatabase;
            try {
                conn.Open();
                DBReader reader = conn.ExecuteReader(new DBCommand("SELECT Name, Value FROM Settings"));
                while (reader.Read()) {
                    values[reader.GetString(0)] = reader.GetString(1);
                }
                reader.Dispose();
            } catch (DBException ex) {
                ErrorLogger.Log(ex, "cannot read settings");
            } finally {
                conn.Close();
                conn.Dispose();
            }
            settings = new CoreSettings(values);
            features = LoadFeatures(values);
            instruments = LoadInstruments();
            SMS.Gateway = settings.SmsGateway;
            monitor.LoadSettings();
        }

        private static string[] LoadFeatures(Dictionary<string, string> values) {
            string name, company, key, edition;
            values.TryGetValue("Name", out name);
            values.TryGetValue("Company", out company);
            values.TryGetValue("LicenseKey", out key);
            if (String.IsNullOrEmpty(key)) {
                return new string[0];
            }
            string[] licensed = License.DecodeKey(name, company, key, out edition);
            if (licensed == null) {
                return new string[0];
            }
            List<string> result = new List<string>(License.GetStandardFeatures(edition));
            foreach (string feature in licensed) {
                if (feature.Length > 0 && !result.Contains(feature)) {
                    result.Add(feature);
                }
            }
            return result.ToArray();
        }

        private Data.Instrument[] LoadInstruments() {
            List<Data.Instrument> result = new List<Data.Instrument>();
            DBConnection conn = MainDatabase;
            try {
                conn.Open();
                DBReader reader = conn.ExecuteReader(new DBCommand(
                    "SELECT Instrument.ID, Name, Longitude, Latitude, Instrument.Type, Serial, IDChar, Enabled, [Group], IConnection.Type, " +
                    "COMPort, BaudRate, Parity, DataBits, StopBits, Handshake, TelephoneNumber, IPAddress, MACAddress, PortNumber, DeviceName, " +
                    "IdleDisconnect, AutoReconnect FROM Instrument LEFT JOIN IConnection ON Instrument.ID = IConnection.Instrument ORDER BY Name"));
                while (reader.Read()) {
                    result.Add(new Data.Instrument(reader.GetInt(0), reader.GetString(1), reader.GetDecimal(2), reader.GetDecimal(3),
                        reader.GetString(4), CreateConnection(reader), reader.GetString(5), reader.GetString(6), reader.GetBool(7), reader.GetString(8)));
                }
                reader.Dispose();
            } catch (DBException ex) {
                ErrorLogger.Log(ex, "cannot read instruments");
            } finally {
                conn.Close();
                conn.Dispose();
            }
            return result.ToArray();
        }

        /// <summary>
        /// The connection of an instrument's IConnection row, made by the connection type of the
        /// same Type; null when there is no row or no such type, or the row cannot be read.
        /// </summary>
        private Connection CreateConnection(DBReader reader) {
            foreach (Connection type in connectionTypes) {
                if (type.Type == reader.GetString(9)) {
                    try {
                        return type.Create(new ConnectionInfo(reader.GetString(10), reader.GetInt(11), Text(reader, 12), Text(reader, 13),
                            Text(reader, 14), Text(reader, 15), reader.GetString(16), reader.GetString(17), reader.GetString(18),
                            reader.GetInt(19), reader.GetString(20), reader.GetBool(21), reader.GetBool(22)));
                    } catch (ArgumentException ex) {
                        ErrorLogger.Log(ex, "bad connection settings of instrument " + reader.GetInt(0));
                    } catch (FormatException ex) {
                        ErrorLogger.Log(ex, "bad connection settings of instrument " + reader.GetInt(0));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The column's text, null when empty.
        /// </summary>
        private static string Text(DBReader reader, int column) {
            string text = reader.GetString(column);
            return String.IsNullOrEmpty(text) ? null : text;
        }

        private Data.Instrument FindInstrument(int instrument) {
            foreach (Data.Instrument i in instruments) {
                if (i.Id == instrument) {
                    return i;
                }
            }
            return null;
        }

        /// <summary>
        /// The name of an instrument, or an empty string for an unknown id.
        /// </summary>
        public string GetInstrumentName(int instrument) {
            Data.Instrument i = FindInstrument(instrument);
            return i == null ? "" : i.Name;
        }

        #endregion

        #region Start and stop

        /// <summary>
        /// Starts the web server on the host and port of the settings, and the scheduled tasks.
        /// </summary>
        public void Start() {
            if (webServer == null) {
                webServer = new WebServer(this, settings.WebHost, settings.WebPort);
                webServer.Start();
            }
            if (scheduler == null) {
                scheduler = new Timer(delegate { RunDueTasks(DateTime.Now); }, null, 0, SCHEDULE_INTERVAL);
            }
        }

        /// <summary>
        /// Pauses and disconnects every instrument.
        /// </summary>
        public void Stop() {
            Pause();
            List<int> ids;
            lock (connected) {
                ids = new List<int>(connected.Keys);
            }
            foreach (int instrument in ids) {
                Disconnect(instrument);
            }
        }

        /// <summary>
        /// Stops the web server and all other work on the databases, e.g. while one is packed.
        /// </summary>
        public void Pause() {
            if (scheduler != null) {
                scheduler.Dispose();
                scheduler = null;
            }
            if (webServer != null) {
                webServer.Stop();
                webServer = null;
            }
            DBConnection.ClearAllPools();
        }

        public void Restart() {
            Start();
        }

        #endregion

        #region Instruments

        /// <summary>
        /// Connects an instrument: its driver (the type named by the instrument's Type) is made
        /// over its connection, the connection opened and the driver monitored.
        /// </summary>
        /// <exception cref="CommunicationException">The instrument cannot be connected.</exception>
        public void Connect(int instrument) {
            Data.Instrument info = FindInstrument(instrument);
            if (info == null || info.Connection == null) {
                throw new CommunicationException(Language.NoConnectionSettings);
            }
            Type driverType;
            if (!instrumentTypes.TryGetValue(info.InstrumentType ?? "", out driverType)) {
                throw new CommunicationException(Language.DriverNotInstalled + ": " + info.InstrumentType);
            }
            lock (connected) {
                if (connected.ContainsKey(instrument)) {
                    return;
                }
                InvokeStatusChanged(instrument, Language.Connecting);
                Instrument.Instrument driver = (Instrument.Instrument)Activator.CreateInstance(driverType, info.Connection, this);
                driver.UniqueIdentifier = instrument;
                driver.SerialNumber = info.Serial;
                driver.LevelChanged += Instrument_LevelChanged;
                bool open;
                try {
                    open = info.Connection.Connect();
                } catch (Exception ex) {
                    driver.Disconnect();
                    ErrorLogger.Log(ex, "connect failed");
                    throw new CommunicationException(Language.ConnectFailed + ": " + ex.Message, ex);
                }
                if (!open) {
                    driver.Disconnect();
                    InvokeStatusChanged(instrument, Language.ConnectFailed);
                    throw new CommunicationException(Language.ConnectFailed);
                }
                connected[instrument] = driver;
                monitor.Add(driver);
            }
            InvokeStatusChanged(instrument, Language.Ready);
        }

        public void Disconnect(int instrument) {
            Instrument.Instrument driver;
            lock (connected) {
                if (!connected.TryGetValue(instrument, out driver)) {
                    return;
                }
                connected.Remove(instrument);
            }
            monitor.Remove(driver);
            driver.LevelChanged -= Instrument_LevelChanged;
            driver.Disconnect();
            InvokeStatusChanged(instrument, Language.Disconnected);
        }

        private void Instrument_LevelChanged(Instrument.Instrument sender) {
            List<float> levels;
            lock (recentLevels) {
                if (!recentLevels.TryGetValue(sender.UniqueIdentifier, out levels)) {
                    levels = recentLevels[sender.UniqueIdentifier] = new List<float>();
                }
                levels.Add(sender.Level[0]);
                if (levels.Count > MAX_RECENT) {
                    levels.RemoveAt(0);
                }
            }
            RaiseEvent("LevelChanged", sender.UniqueIdentifier, sender.Level[0], sender.LevelType[0]);
        }

        private Instrument.Instrument GetDriver(int instrument) {
            Instrument.Instrument driver;
            lock (connected) {
                return connected.TryGetValue(instrument, out driver) ? driver : null;
            }
        }

        /// <summary>
        /// The latest level of a connected instrument, 0 otherwise.
        /// </summary>
        public float GetCurrentLevel(int instrument) {
            Instrument.Instrument driver = GetDriver(instrument);
            return driver == null || driver.Level.Length == 0 ? 0 : driver.Level[0];
        }

        /// <summary>
        /// The type of the latest level of a connected instrument, e.g. LAeq; empty otherwise.
        /// </summary>
        public string GetCurrentLevelType(int instrument) {
            Instrument.Instrument driver = GetDriver(instrument);
            return driver == null || driver.LevelType.Length == 0 ? "" : driver.LevelType[0];
        }

        /// <summary>
        /// One line for each connected instrument: its name, level and level type.
        /// </summary>
        public string GetCurrentLevels() {
            StringBuilder result = new StringBuilder();
            List<int> ids;
            lock (connected) {
                ids = new List<int>(connected.Keys);
            }
            ids.Sort();
            foreach (int id in ids) {
                result.AppendLine(GetInstrumentName(id) + ": " + GetCurrentLevel(id).ToString("0.0", CultureInfo.CurrentCulture) + " " + GetCurrentLevelType(id));
            }
            return result.ToString();
        }

        /// <summary>
        /// The last count levels of an instrument, oldest first, with zeros before them when
        /// fewer have arrived.
        /// </summary>
        public float[] GetRecentTimeHistory(int instrument, int count) {
            float[] result = new float[count];
            lock (recentLevels) {
                List<float> levels;
                if (recentLevels.TryGetValue(instrument, out levels)) {
                    int n = Math.Min(count, levels.Count);
                    levels.CopyTo(levels.Count - n, result, count - n, n);
                }
            }
            return result;
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Sends a level notification by e-mail and SMS, as the rule says, with its template from
        /// the templates folder beside the program filled in. Each is sent on its own; a failure
        /// is kept as a system error.
        /// </summary>
        internal void SendNotification(Instrument.Monitor.Notification notification, float[] levels, string levelType) {
            ThreadPool.QueueUserWorkItem(delegate {
                try {
                    if (notification.email && notification.emailAddresses.Length > 0) {
                        MailMessage mail = new MailMessage();
                        foreach (string address in notification.emailAddresses) {
                            mail.To.Add(address);
                        }
                        string from = settings.EmailAddress;
                        if (from.Length > 0) {
                            mail.From = new MailAddress(from);
                        }
                        mail.Subject = Language.ThresholdNotification + " - " + GetInstrumentName(notification.instrument);
                        mail.Body = FillTemplate(notification.emailTemplateName, notification, levels, levelType);
                        mail.IsBodyHtml = notification.sendAsHtml;
                        EMail.Send(mail, settings.SmtpServer, settings.SmtpUsername, settings.SmtpPassword);
                    }
                } catch (Exception ex) {
                    ErrorLogger.Log(ex, "notification failed");
                    AddSystemError(Language.ThresholdNotification + ": " + ex.Message);
                }
                try {
                    if (notification.sms && notification.phoneNumbers.Length > 0) {
                        new SMS(settings.SmsUsername, settings.SmsPassword).Send(notification.phoneNumbers,
                            FillTemplate(notification.smsTemplateName, notification, levels, levelType));
                    }
                } catch (Exception ex) {
                    ErrorLogger.Log(ex, "notification failed");
                    AddSystemError(Language.ThresholdNotification + ": " + ex.Message);
                }
            });
        }

        /// <summary>
        /// The template with its fields filled in: &lt;!INSTRUMENT!&gt;, &lt;!TIME!&gt;,
        /// &lt;!THRESHOLD!&gt;, &lt;!LEVELTYPE!&gt;, &lt;!LEVELS!&gt; and &lt;!MAXIMUM!&gt;.
        /// </summary>
        private string FillTemplate(string template, Instrument.Monitor.Notification notification, float[] levels, string levelType) {
            string text = File.ReadAllText(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates"), template));
            StringBuilder list = new StringBuilder();
            float maximum = 0;
            foreach (float level in levels) {
                list.Append(list.Length > 0 ? ", " : "").Append(level.ToString("0.0", CultureInfo.CurrentCulture));
                maximum = Math.Max(maximum, level);
            }
            return text.Replace("<!INSTRUMENT!>", GetInstrumentName(notification.instrument))
                       .Replace("<!TIME!>", DateTime.Now.ToString(CultureInfo.CurrentCulture))
                       .Replace("<!THRESHOLD!>", notification.threshold.ToString("0.0", CultureInfo.CurrentCulture))
                       .Replace("<!LEVELTYPE!>", levelType)
                       .Replace("<!LEVELS!>", list.ToString())
                       .Replace("<!MAXIMUM!>", maximum.ToString("0.0", CultureInfo.CurrentCulture));
        }

        #endregion

        #region Events

        /// <summary>
        /// Attaches a sink to the events named in types (StatusChanged, LevelChanged, AlarmRaised,
        /// DownloadComplete, Alert, StorageStatusChanged).
        /// </summary>
        public void AttachEvents(CoreEventHelper client, string[] types) {
            Delegate[] handlers = {
                new Func<int, string, bool>(client.StatusChanged),
                new Func<int, float, string, bool>(client.LevelChanged),
                new Func<int, string[], bool>(client.AlarmRaised),
                new Func<int, string[], bool>(client.DownloadComplete),
                new Func<int, DateTime, float[], float, float, string, bool, bool>(client.Alert),
                new Func<string, int, bool>(client.StorageStatusChanged) };
            lock (eventSinks) {
                foreach (Delegate handler in handlers) {
                    if (CoreEventHelper.IsAttachedTo(handler.Method.Name, types)) {
                        eventSinks.Add(new CoreEventData { Client = client, Delegate = handler });
                    }
                }
            }
        }

        public void DetachEvents(CoreEventHelper client) {
            lock (eventSinks) {
                eventSinks.RemoveAll(data => data.Client == client);
            }
        }

        /// <summary>
        /// Calls each sink attached to the event; a sink that fails is logged and detached.
        /// </summary>
        private void RaiseEvent(string type, params object[] args) {
            CoreEventData[] sinks;
            lock (eventSinks) {
                sinks = eventSinks.ToArray();
            }
            foreach (CoreEventData data in sinks) {
                Delegate handler = (Delegate)data.Delegate;
                if (handler.Method.Name == type) {
                    try {
                        handler.DynamicInvoke(args);
                    } catch (Exception ex) {
                        ErrorLogger.Log(ex, "event sink failed, detached");
                        DetachEvents(data.Client);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the status of an instrument (0: the program) and passes it to the sinks.
        /// </summary>
        public void InvokeStatusChanged(int instrument, string status) {
            lock (statusMessages) {
                statusMessages[instrument] = status;
            }
            RaiseEvent("StatusChanged", instrument, status);
        }

        public string GetStatusMessage(int instrument) {
            string status;
            lock (statusMessages) {
                return statusMessages.TryGetValue(instrument, out status) ? status : "";
            }
        }

        public void InvokeAlert(int instrument, DateTime time, float[] levels, float threshold1, float threshold2, string levelType, bool complete) {
            RaiseEvent("Alert", instrument, time, levels, threshold1, threshold2, levelType, complete);
        }

        /// <summary>
        /// Logs an error of a part of the program and keeps it as the program's status.
        /// </summary>
        public void AddSystemError(string error) {
            ErrorLogger.Log(error);
            InvokeStatusChanged(0, error);
        }

        #endregion

        #region Measurement index

        /// <summary>
        /// Marks that the instrument has measurements of a type on a day.
        /// </summary>
        public void UpdateMeasurementIndex(int instrument, string type, DateTime date) {
            DBConnection conn = MainDatabase;
            try {
                conn.Open();
                Measurement.UpdateIndex(conn, instrument, type, date);
            } finally {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// Removes every entry of the measurement index and recreates it from the measurement
        /// tables.
        /// </summary>
        public void RebuildMeasurementIndex() {
            InvokeStatusChanged(0, Language.RebuildingMeasurementIndex);
            DBConnection conn = MainDatabase;
            try {
                conn.Open();
                conn.Execute(new DBCommand("DELETE FROM MeasurementIndex"));
                for (int t = 0; t < MEASUREMENT_TABLES.GetLength(0); t++) {
                    HashSet<KeyValuePair<int, DateTime>> days = new HashSet<KeyValuePair<int, DateTime>>();
                    DBRemoteReader reader = conn.ExecuteRemoteReader(new DBCommand("SELECT Instrument, " + MEASUREMENT_TABLES[t, 1] + " FROM " + MEASUREMENT_TABLES[t, 0]));
                    while (reader.Read()) {
                        days.Add(new KeyValuePair<int, DateTime>(reader.GetInt(0), reader.GetDateTime(1).Date));
                    }
                    foreach (KeyValuePair<int, DateTime> day in days) {
                        Measurement.UpdateIndex(conn, day.Key, MEASUREMENT_TABLES[t, 0], day.Value);
                    }
                }
                InvokeStatusChanged(0, "");
            } catch (DBException ex) {
                AddSystemError(ex.Message);
            } finally {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// Deletes measurements that repeat another of the same instrument and time, keeping the
        /// first stored, and the values of the deleted ones.
        /// </summary>
        public void RemoveDuplicateMeasurements() {
            InvokeStatusChanged(0, Language.RemovingDuplicateMeasurements);
            DBConnection conn = MainDatabase;
            try {
                conn.Open();
                for (int t = 0; t < MEASUREMENT_TABLES.GetLength(0); t++) {
                    string table = MEASUREMENT_TABLES[t, 0];
                    conn.Execute(new DBCommand("DELETE FROM " + table + " WHERE ID NOT IN (SELECT MIN(ID) FROM " + table +
                                               " GROUP BY Instrument, " + MEASUREMENT_TABLES[t, 1] + ")"));
                }
                foreach (string table in new string[] { "Calibration", "Event", "Measurement" }) {
                    conn.Execute(new DBCommand("DELETE FROM " + table + "Value WHERE Measurement NOT IN (SELECT ID FROM " + table + ")"));
                }
                conn.Execute(new DBCommand("DELETE FROM TimeHistorySegment WHERE Event NOT IN (SELECT ID FROM Event)"));
                InvokeStatusChanged(0, "");
            } catch (DBException ex) {
                AddSystemError(ex.Message);
            } finally {
                conn.Close();
                conn.Dispose();
            }
        }

        #endregion

        #region Scheduled tasks

        /// <summary>
        /// Runs each scheduled task of the settings database that is due at the time and has not
        /// run since it fell due.
        /// </summary>
        private void RunDueTasks(DateTime now) {
            if (Interlocked.Exchange(ref schedulerBusy, 1) == 1) {
                return;
            }
            try {
                foreach (KeyValuePair<Schedule, DateTime?> task in LoadSchedules()) {
                    DateTime due;
                    if (IsDue(task.Key, task.Value, now, out due)) {
                        DateTime from = task.Value ?? (task.Key.ScheduleTime == ScheduleTimeType.Monthly ? due.AddMonths(-1) : due.AddDays(-1));
                        RunTask(task.Key, from, now);
                    }
                }
            } catch (DBException ex) {
                ErrorLogger.Log(ex, "cannot read scheduled tasks");
            } finally {
                schedulerBusy = 0;
            }
        }

        /// <summary>
        /// The scheduled tasks with the time each last ran; a row of unknown Type or ScheduleTime
        /// is logged and skipped.
        /// </summary>
        private List<KeyValuePair<Schedule, DateTime?>> LoadSchedules() {
            List<KeyValuePair<Schedule, DateTime?>> result = new List<KeyValuePair<Schedule, DateTime?>>();
            DBConnection conn = SettingsDatabase;
            try {
                conn.Open();
                DBRemoteReader reader = conn.ExecuteRemoteReader(new DBCommand("SELECT ID, Name, Type, Time, ScheduleTime, Monday, Tuesday, " +
                    "Wednesday, Thursday, Friday, Saturday, Sunday, Email, Results, RunProgram, Locked, LastRun FROM Schedule"));
                while (reader.Read()) {
                    ScheduleType type;
                    ScheduleTimeType scheduleTime;
                    if (!Enum.TryParse(reader.GetString(2), true, out type) || !Enum.TryParse(reader.GetString(4), true, out scheduleTime)) {
                        ErrorLogger.Log("scheduled task skipped, unknown Type or ScheduleTime: " + reader.GetString(1));
                        continue;
                    }
                    Schedule schedule = new Schedule(reader.GetString(1), reader.GetDateTime(3));
                    schedule.Id = reader.GetInt(0);
                    schedule.Type = type;
                    schedule.ScheduleTime = scheduleTime;
                    schedule.Monday = reader.GetInt(5) != 0;
                    schedule.Tuesday = reader.GetInt(6) != 0;
                    schedule.Wednesday = reader.GetInt(7) != 0;
                    schedule.Thursday = reader.GetInt(8) != 0;
                    schedule.Friday = reader.GetInt(9) != 0;
                    schedule.Saturday = reader.GetInt(10) != 0;
                    schedule.Sunday = reader.GetInt(11) != 0;
                    schedule.Email = reader.GetInt(12) != 0;
                    schedule.Results = reader.GetInt(13) != 0;
                    schedule.RunProgram = reader.GetString(14);
                    schedule.Locked = reader.GetInt(15) != 0;
                    DBCommand items = new DBCommand("SELECT Data FROM ScheduleItem WHERE Schedule = @Schedule ORDER BY ID");
                    items.AddParameter("@Schedule", schedule.Id);
                    DBRemoteReader itemReader = conn.ExecuteRemoteReader(items);
                    while (itemReader.Read()) {
                        schedule.Items.Add(new ScheduleItem(itemReader.GetString(0)));
                    }
                    result.Add(new KeyValuePair<Schedule, DateTime?>(schedule, reader[16] == null ? (DateTime?)null : reader.GetDateTime(16)));
                }
            } finally {
                conn.Close();
                conn.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Daily tasks fall due on their ticked days at their time of day, monthly ones on their
        /// day of the month at that time, and once-only ones at their date and time.
        /// </summary>
        private static bool IsDue(Schedule schedule, DateTime? lastRun, DateTime now, out DateTime due) {
            due = now.Date + schedule.Time.TimeOfDay;
            bool day;
            switch (schedule.ScheduleTime) {
            case ScheduleTimeType.Daily:
                bool[] days = { schedule.Sunday, schedule.Monday, schedule.Tuesday, schedule.Wednesday, schedule.Thursday, schedule.Friday, schedule.Saturday };
                day = days[(int)now.DayOfWeek];
                break;
            case ScheduleTimeType.Monthly:
                day = now.Day == schedule.Time.Day;
                break;
            default:
                due = schedule.Time;
                day = true;
                break;
            }
            return day && now >= due && (lastRun == null || lastRun.Value < due);
        }

        /// <summary>
        /// Runs a task, reporting its start and end as status, then starts its program when it
        /// succeeded and e-mails its result when it asks to.
        /// </summary>
        private void RunTask(Schedule schedule, DateTime from, DateTime now) {
            string task = schedule.Name + " (" + schedule.DisplayTime() + " " + schedule.DisplayDetails(this) + ")";
            InvokeStatusChanged(0, Language.ScheduledTasks + ": " + task);
            DBConnection conn = SettingsDatabase;
            try {
                conn.Open();
                DBCommand lastRun = new DBCommand("UPDATE Schedule SET LastRun = @LastRun WHERE ID = @ID");
                lastRun.AddParameter("@LastRun", now);
                lastRun.AddParameter("@ID", schedule.Id);
                conn.Execute(lastRun);
            } finally {
                conn.Close();
                conn.Dispose();
            }

            string result = Language.Completed;
            bool succeeded = true;
            try {
                switch (schedule.Type) {
                case ScheduleType.Import:
                case ScheduleType.Export:
                    foreach (ScheduleItem item in schedule.Items) {
                        RunImportExport(schedule.Type == ScheduleType.Import, item, from, now);
                    }
                    break;
                case ScheduleType.FlightCorr:
                    CorrelateFlights(schedule, from, now);
                    break;
                default:
                    succeeded = false;
                    result = schedule.Type + " " + Language.Skipped;
                    ErrorLogger.Log("scheduled task type not available: " + schedule.Type);
                    break;
                }
            } catch (Exception ex) {
                ErrorLogger.Log(ex, "scheduled task " + schedule.Name);
                succeeded = false;
                result = Language.Failed + ": " + ex.Message;
            }
            InvokeStatusChanged(0, Language.ScheduledTasks + ": " + task + " " + result);

            try {
                if (succeeded && !String.IsNullOrEmpty(schedule.RunProgram)) {
                    Process.Start(schedule.RunProgram);
                }
                if (schedule.Email && settings.EmailAddress.Length > 0) {
                    MailMessage mail = new MailMessage();
                    mail.To.Add(settings.EmailAddress);
                    mail.Subject = Language.ScheduledTaskReport + ": " + schedule.Name;
                    mail.Body = task + Environment.NewLine + result;
                    EMail.Send(mail, settings.SmtpServer, settings.SmtpUsername, settings.SmtpPassword);
                }
            } catch (Exception ex) {
                AddSystemError(Language.ScheduledTasks + ": " + schedule.Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Imports or exports one item with the format whose name or file extension is the
        /// item's type, set up with its settings and the data database (and for an export the
        /// period), and waits until it is done; a failure it reports in its Status is thrown.
        /// </summary>
        private void RunImportExport(bool import, ScheduleItem item, DateTime from, DateTime to) {
            Type format = dataFormats.Find(t => (import ? typeof(IDataImport) : typeof(IDataExport)).IsAssignableFrom(t)
                && Matches(Activator.CreateInstance(t), item.ImportExportType));
            if (format == null) {
                throw new CoreException("no " + (import ? "import" : "export") + " format " + item.ImportExportType);
            }
            Hashtable properties = new Hashtable();
            foreach (KeyValuePair<string, string> setting in item.ImportExportSettings) {
                properties[setting.Key] = setting.Value;
            }
            properties["Database"] = MainDatabase;
            ManualResetEvent done = new ManualResetEvent(false);
            IDataImport importer = null;
            IDataExport exporter = null;
            if (import) {
                importer = (IDataImport)Activator.CreateInstance(format);
                importer.SetupImport(properties);
                importer.DoImport(delegate { done.Set(); });
            } else {
                properties["Start"] = from;
                properties["End"] = to;
                exporter = (IDataExport)Activator.CreateInstance(format);
                exporter.SetupExport(properties);
                exporter.DoExport(delegate { done.Set(); });
            }
            done.WaitOne();
            string status = import ? importer.Status : exporter.Status;
            if (status != null) {
                throw new CoreException(status);
            }
        }

        private static bool Matches(object format, string type) {
            IDataImport importer = format as IDataImport;
            IDataExport exporter = format as IDataExport;
            string name = importer != null ? importer.Name : exporter.Name;
            string extension = importer != null ? importer.FileExtension : exporter.FileExtension;
            return String.Equals(name, type, StringComparison.OrdinalIgnoreCase) || String.Equals(extension, type, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Links the period's events of each item's instrument (all without items) to flights,
        /// then the sound gate pairs since the last correlation, and keeps the time.
        /// </summary>
        private void CorrelateFlights(Schedule schedule, DateTime from, DateTime to) {
            if (schedule.Items.Count == 0) {
                new FlightCorrelation(this).Correlate(from, to, 0);
            }
            foreach (ScheduleItem item in schedule.Items) {
                new FlightCorrelation(this).Correlate(from, to, item.Instrument);
            }
            try {
                new SoundGateFlightCorrelation(this).Correlate(settings.LastCorrelation ?? from);
            } catch (CoreException ex) {
                ErrorLogger.Log(ex, "sound gate correlation");
            }
            DBConnection conn = SettingsDatabase;
            try {
                conn.Open();
                DBCommand update = new DBCommand("UPDATE Settings SET Value = @Value WHERE Name = 'LastCorrelation'");
                update.AddParameter("@Value", to.ToString(CultureInfo.CurrentCulture));
                conn.Execute(update);
            } finally {
                conn.Close();
                conn.Dispose();
            }
            ReloadSettings();
        }

        #endregion

        #region Time histories

        /// <summary>
        /// Reads the stored time histories (Leq, one a second, "ushort*10") of an instrument that
        /// reach into the period from startDate to end. The levels start at the first of them, or
        /// at startDate when that is earlier (zero where nothing is stored), and startDate is moved
        /// to their start; the markers are given as offsets in those levels. Without any, no
        /// levels are returned and startDate is kept.
        /// </summary>
        public static float[] LoadTimeHistory(DBConnection connection, int instrument, ref Graph.Marker[] markers, ref DateTime startDate, DateTime end) {
            List<KeyValuePair<DateTime, byte[]>> parts = new List<KeyValuePair<DateTime, byte[]>>();
            List<Graph.Marker> found = new List<Graph.Marker>();
            float[] levels = new float[0];
            try {
                connection.Open();
                DBCommand command = new DBCommand("SELECT StartTime, EndTime, Data FROM TimeHistory WHERE Instrument = @Instrument " +
                    "AND Name = 'Leq' AND ParameterData = 'ushort*10' AND EndTime > @Start AND StartTime < @End ORDER BY StartTime");
                command.AddParameter("@Instrument", instrument);
                command.AddParameter("@Start", startDate);
                command.AddParameter("@End", end);
                DBRemoteReader reader = connection.ExecuteRemoteReader(command);
                DateTime last = DateTime.MinValue;
                while (reader.Read()) {
                    parts.Add(new KeyValuePair<DateTime, byte[]>(reader.GetDateTime(0), (byte[])reader[2]));
                    if (reader.GetDateTime(1) > last) {
                        last = reader.GetDateTime(1);
                    }
                }
                if (parts.Count == 0) {
                    return levels;
                }
                DateTime first = parts[0].Key < startDate ? parts[0].Key : startDate;
                levels = new float[(int)Math.Ceiling((last - first).TotalSeconds)];
                foreach (KeyValuePair<DateTime, byte[]> part in parts) {
                    int offset = (int)(part.Key - first).TotalSeconds;
                    for (int i = 0; i + 1 < part.Value.Length && offset + i / 2 < levels.Length; i += 2) {
                        levels[offset + i / 2] = BitConverter.ToUInt16(part.Value, i) / 10f;
                    }
                }

                command = new DBCommand("SELECT StartTime, EndTime FROM TimeHistoryMarker WHERE Instrument = @Instrument " +
                    "AND EndTime > @Start AND StartTime < @End ORDER BY StartTime");
                command.AddParameter("@Instrument", instrument);
                command.AddParameter("@Start", first);
                command.AddParameter("@End", last);
                reader = connection.ExecuteRemoteReader(command);
                while (reader.Read()) {
                    Graph.Marker marker = new Graph.Marker();
                    marker.Start = (int)(reader.GetDateTime(0) - first).TotalSeconds;
                    marker.End = (int)(reader.GetDateTime(1) - first).TotalSeconds;
                    found.Add(marker);
                }
                startDate = first;
                markers = found.ToArray();
            } finally {
                connection.Close();
                connection.Dispose();
            }
            return levels;
        }

        #endregion

        #region Files

        /// <summary>
        /// The file in the culture's sub-folder of its folder when there is one (help/de/tip.html
        /// for help/tip.html), else the file itself.
        /// </summary>
        public static string GetLocalisedFile(CultureInfo culture, string file) {
            string localised = Path.Combine(Path.Combine(Path.GetDirectoryName(file), culture.Name), Path.GetFileName(file));
            return culture.Name.Length > 0 && File.Exists(localised) ? localised : file;
        }

        #endregion
    }
}
