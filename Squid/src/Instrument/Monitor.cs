/*
 * Watches the instruments it is given and turns each level reading into alert and notification
 * tracking. The constructor calls LoadSettings, which reads the alert thresholds and the
 * notification rules from the settings database. Each LevelChanged event goes to ProcessAlerts,
 * when core.Settings.EnableAlerts is set, and always to ProcessNotifications. An alert builds up
 * per instrument while the level stays at or above threshold1, and core.InvokeAlert reports it
 * live. When the level drops, StoreAlert writes the alert to the Alert table on a thread-pool
 * thread. Notifications count consecutive readings above a rule's threshold and call
 * core.SendNotification when that count reaches the rule's duration.
 */
using System;
using System.Data;

using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Threading;



using SolvoZo.Squid.Database;
using SolvoZo.Squid.Data.Measurement;
using SolvoZo.Squid.Extra;

namespace SolvoZo.Squid.Instrument {
    class Monitor {
        private List<Instrument>              monitoredInstruments;
        /// <summary>
        /// Holds the open alert for each instrument id. An entry exists only while readings stay at
        /// or above threshold1 and one-second alerts are off.
        /// </summary>
        private Dictionary<int, Alert>         currentAlerts;
        /// <summary>
        /// Holds the run of consecutive above-threshold readings for each instrument id. The first
        /// reading at or below the threshold, or any reading taken while calibrating, deletes the
        /// entry.
        /// </summary>
        private Dictionary<int, List<float>>   currentLevels;
        private List<Notification>             notificationList;

        private Core                           core;

        private DBConnection                   measConnection;

        /// <summary>
        /// These defaults stay in force when the Settings table lacks a row or holds a value that
        /// cannot be parsed.
        /// </summary>
        private float  threshold1    = 70.0f;
        private float  threshold2    = 80.0f;
        /// <summary>
        /// When true, each breaching reading is stored at once as a single-reading alert, and
        /// currentAlerts is bypassed.
        /// </summary>
        private bool   oneSecondAlerts = false;

        public Monitor(Core core) {
            this.core = core;
            this.monitoredInstruments = new List<Instrument>();
            this.currentAlerts        = new Dictionary<int, Alert>();
            this.currentLevels        = new Dictionary<int, List<float>>();
            this.notificationList     = new List<Notification>();

            // LoadSettings runs before measConnection is set, which is fine because it touches
            // only the settings database.
            this.LoadSettings();

            // Every StoreAlert work item uses this one connection and locks on it, so stores run
            // one at a time.
            measConnection = core.MainDatabase;
        }

        /// <summary>
        /// Unknown setting names are ignored. If a value fails to parse, the earlier value stays,
        /// because the catches below skip only that row. A DBException is logged and ends the load.
        /// If the failure comes after notificationList.Clear, the list is left partly filled.
        /// </summary>
        public void LoadSettings() {
            DBConnection conn = core.SettingsDatabase;
            DBReader reader = null;
            try {
                conn.Open();

                DBCommand comm = new DBCommand("SELECT Name, Value FROM Settings");

                reader = conn.ExecuteReader(comm);
                
                while (reader.Read()) {
                    try {
                        switch (reader.GetString(0)) {
                            case "Threshold1":
                                // The value is parsed with Converter.INTERNAL_CULTURE rather than
                                // the thread's current culture.
                                this.threshold1 = Single.Parse(reader.GetString(1), Converter.INTERNAL_CULTURE);
                                break;
                            case "Threshold2":
                                this.threshold2 = Single.Parse(reader.GetString(1), Converter.INTERNAL_CULTURE);
                                break;
                            case "OneSecondAlerts":
                                // Boolean.Parse accepts only true or false, in any case. Anything
                                // else throws FormatException, and a null value throws
                                // ArgumentNullException, which the ArgumentException catch
                                // handles.
                                this.oneSecondAlerts = Boolean.Parse(reader.GetString(1));
                                break;
                        }
                    } catch (FormatException) {
                    } catch (ArgumentException) {
                    }
                }
                reader.Close();
                reader.Dispose();

                comm = new DBCommand();
                comm.CommandText = "SELECT Instrument, Threshold, MinDuration, Email, Sms, EmailAddresses, PhoneNumbers, SendAsHtml, EmailTemplate, SmsTemplate FROM Notification";

                reader = conn.ExecuteReader(comm);
                // The list is cleared only after the query has returned a reader. If ExecuteReader
                // throws, the previous rules stay in place.
                notificationList.Clear();
                while (reader.Read()) {
                    Notification n          = new Notification();
                    n.instrument            = reader.GetInt(0);
                    n.threshold             = reader.GetFloat(1);
                    n.duration              = reader.GetInt(2);
                    n.email                 = reader.GetBool(3);
                    n.sms                   = reader.GetBool(4);
                    n.emailAddresses        = Split(reader.GetString(5));
                    n.phoneNumbers          = Split(reader.GetString(6));
                    n.sendAsHtml            = reader.GetBool(7);
                    n.emailTemplateName     = reader.GetString(8);
                    n.smsTemplateName       = reader.GetString(9);
                    notificationList.Add(n);
                }
                reader.Close();
                reader.Dispose();
            } catch (DBException ex) {
                ErrorLogger.Log(ex);
            } finally {
                // also on the error path; disposing a reader twice is harmless
                if (reader != null) reader.Dispose();
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// Turns a semicolon-separated list into an array and drops empty entries, so "a;;b;" gives
        /// ["a","b"]. Null or empty input gives an empty array. Spaces are not trimmed, so "a; b"
        /// gives " b".
        /// </summary>
        private string[] Split(string p) {
            if (p != null && p.Length > 0)
                return p.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            else
                return new string[0];
        }

        public void Add(Instrument inst) {
            this.monitoredInstruments.Add(inst);
            // Duplicates are not checked. Adding the same instrument twice subscribes twice, and
            // each level change is then processed twice.
            inst.LevelChanged += new Instrument.LevelChangedEventHandler(this.inst_LevelChanged);
        }

        public void Remove(Instrument inst) {
            this.monitoredInstruments.Remove(inst);
            // Unsubscribing with a new delegate instance works because delegates compare equal
            // when their target and method match.
            inst.LevelChanged -= new Instrument.LevelChangedEventHandler(this.inst_LevelChanged);
        }

        public bool IsMonitoring(Instrument inst) {
            return this.monitoredInstruments.Contains(inst);
        }

        private void inst_LevelChanged(Instrument sender) {
            int    instrument   = sender.UniqueIdentifier;
            // Only the first channel of Level and LevelType is monitored.
            float  level        = sender.Level[0];
            String levelType    = sender.LevelType[0];
            bool   calibrating  = sender.IsCalibrating;

            if (core.Settings.EnableAlerts) {
                this.ProcessAlerts(instrument, level, levelType, calibrating);
            }

            this.ProcessNotifications(instrument, level, levelType, calibrating);
        }

        /// <summary>
        /// Uses the first rule in notificationList that matches the instrument. Any later rules for
        /// the same instrument are never used.
        /// </summary>
        private void ProcessNotifications(int instrument, float level, String levelType, bool calibrating) {
            Notification n = null;
            foreach (Notification x in notificationList) {
                if (x.instrument == instrument) {
                    n = x;
                    break;
                }
            }

            if (n != null) {
                // A level equal to the threshold counts as not exceeding it and resets the run.
                // Calibrating readings also reset it.
                if (level > n.threshold && !calibrating) {
                    if (!currentLevels.ContainsKey(n.instrument))
                        currentLevels.Add(n.instrument, new List<float>());
                    currentLevels[n.instrument].Add(level);

                    float[] levels = currentLevels[n.instrument].ToArray();
                    // Sends only when the count equals the duration exactly, so a sustained
                    // exceedance sends once. With duration 5 and threshold 70, readings 71, 72,
                    // 73, 74, 75 send on the fifth, and a sixth reading makes the count 6, so
                    // nothing more is sent. A duration of zero or less never sends.
                    if (levels.Length == n.duration) {
                        core.SendNotification(n, levels, levelType);
                    }
                } else {
                    if (currentLevels.ContainsKey(n.instrument))
                        currentLevels.Remove(n.instrument);
                }
            }
        }
        
        private void ProcessAlerts(int instrument, float level, String levelType, bool calibrating) {
            // Alerts use >= threshold1, while notifications use >. A calibrating reading counts as
            // below the threshold and closes any open alert.
            if (level >= this.threshold1 && !calibrating) {
                // Threshold 1 is definitely breached
                if (this.oneSecondAlerts) {
                    Alert alert = new Alert();
                    // This single-reading alert goes straight to storage and leaves currentAlerts
                    // untouched.
                    alert.time = System.DateTime.Now;
                    alert.levelType = levelType;
                    alert.levels.Add(level);
                    this.StoreAlert(instrument, alert);
                    return;
                }

                Alert a;
                if (this.currentAlerts.ContainsKey(instrument)) {
                    a = (Alert)this.currentAlerts[instrument];
                } else {
                    a = new Alert();
                    // The alert keeps the time and level type of its first breaching reading.
                    a.time = System.DateTime.Now;
                    a.levelType = levelType;
                    try {
                        this.currentAlerts.Add(instrument, a);
                    } catch (NullReferenceException) {
                        return;
                    }
                }

                a.levels.Add(level);
                // Passes every level collected so far with final set to false. For example, the
                // third breaching reading in a row sends three values.
                core.InvokeAlert(instrument, a.time, a.levels.ToArray(), this.threshold1, this.threshold2, a.levelType, false);
            } else {
                // Level definitely hasn't breached threshold 1 for 1 second,
                //  so if there is a current alert, we'll have to finish it.
                if (this.currentAlerts.ContainsKey(instrument)) {
                    Alert a = (Alert)this.currentAlerts[instrument];
                    // The entry is removed before storing, so the next breach starts a new alert.
                    // Nothing here touches the handed-off Alert after this point.
                    this.currentAlerts.Remove(instrument);

                    this.StoreAlert(instrument, a);
                }
            }
        }

        private void StoreAlert(int instrument, Alert alert) {
            // The work runs later on a pool thread, so storing and the final InvokeAlert happen
            // after ProcessAlerts returns and may overlap other stores.
            ThreadPool.QueueUserWorkItem((state) => {
                // Packs each float as 4 bytes in the byte order BitConverter gives, so three
                // levels make 12 bytes.
                byte[] dataRaw = new byte[alert.levels.Count * 4];
                for (int i = 0; i < alert.levels.Count; i++) {
                    byte[] b = BitConverter.GetBytes(alert.levels[i]);
                    dataRaw[i * 4 + 0] = b[0];
                    dataRaw[i * 4 + 1] = b[1];
                    dataRaw[i * 4 + 2] = b[2];
                    dataRaw[i * 4 + 3] = b[3];
                }

                // avg stays 0 unless the level type contains "LAeq", and the Leq column is then 0.
                float avg = 0;
                if (alert.levelType.Contains("LAeq")) {
                    avg = Converter.RecalculateLeq(alert.levels, alert.levels.Count, 0, alert.levels.Count, false)[0];
                }

                // max starts at 0, so when every level is negative MaxLeq is stored as 0.
                float max = 0;
                foreach (float level in alert.levels) {
                    if (level > max) {
                        max = level;
                    }
                }

                Measurement m = new Measurement();
                m.TableName = "Alert";
                m.InstrumentID = instrument;
                m.AddMeasurementValue("Time", alert.time);
                // The thresholds are read when the work item runs, so a LoadSettings call in
                // between records the new values.
                m.AddMeasurementValue("Threshold1", this.threshold1);
                m.AddMeasurementValue("Threshold2", this.threshold2);
                m.AddMeasurementValue("Data", dataRaw);
                m.AddMeasurementValue("Units", alert.levelType);
                m.AddMeasurementValue("Source", "");
                // Rounded to one decimal place, so 72.46 is stored as 72.5.
                m.AddMeasurementValue("Leq", (float)Math.Round(avg, 1));
                m.AddMeasurementValue("MaxLeq", max);

                try {
                    lock (measConnection) {
                        m.Store(measConnection, false);
                    }
                    // The index is keyed by the date part of the alert's start time. It is skipped
                    // if Store throws.
                    core.UpdateMeasurementIndex(instrument, "Alert", alert.time.Date);
                } catch (Exception x) {
                    // A failed store is only logged, and the final alert below is still raised.
                    ErrorLogger.Log(x, "cannot store alert");
                }

                // The final report passes true where the live updates pass false.
                core.InvokeAlert(instrument, alert.time, alert.levels.ToArray(), this.threshold1, this.threshold2, alert.levelType, true);
            });
        }

        /// <summary>
        /// One exceedance in progress, holding one entry in levels per reading.
        /// </summary>
        private class Alert {
            public DateTime time;
            public string levelType;
            public List<float> levels;

            public Alert() {
                levels = new List<float>();
            }
        }

        public class Notification {
            public int instrument;
            public float threshold;
            public int duration;

            public bool email;
            public string[] emailAddresses;
            public string emailTemplateName;
            public bool sendAsHtml;

            public bool sms;
            public string[] phoneNumbers;
            public string smsTemplateName;

            /// <summary>
            /// LoadSettings overwrites every field of each rule it reads, so these defaults apply
            /// only to rules built elsewhere.
            /// </summary>
            public Notification() {
                this.instrument = 0;
                this.threshold = 70;
                this.duration = 5;
                this.emailAddresses = new string[0];
                this.phoneNumbers = new string[0];
                this.emailTemplateName = "";
                this.smsTemplateName = "";
            }
        }
    }
}
