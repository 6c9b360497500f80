/*
 * Abstract base for instruments reached through a Connection. Subclasses supply the listing,
 * download and status operations, while the base supplies identity, the firmware and disconnect
 * events, and nested state objects. Two SLM objects are equal when their serial numbers match,
 * whatever their concrete type, and GetHashCode uses the same serial number. BatteryState,
 * MemoryState, ModemState and GPSState report device state, and their parameterless constructors
 * mark the feature as not supported. Choosing a noise system also sets whether the instrument is
 * stored automatically.
 */
using System;
using SolvoZo.Squid.Data;

namespace SolvoZo.Squid.Instrument
{
    public abstract class SLM : Instrument
    {
        public SLM() : this(null, null) { }
        /// <summary>
        /// Starts true. CurrentNoiseSystem can change it, and this setter can override that choice
        /// again afterwards.
        /// </summary>
        bool autoStoreInstrument = true;

        public SLM(SolvoZo.Squid.Communication.Connection conn, Core core)
            : base(conn, core)
        {
        }

        public bool AutoStoreInstrument
        {
            get { return autoStoreInstrument; }
            set { autoStoreInstrument = value; }
        }

        private NoiseSystem currentNoiseSystem;
        public NoiseSystem CurrentNoiseSystem
        {
            get { return currentNoiseSystem; }
            set
            {
                currentNoiseSystem = value;
                // NoiseHub turns automatic storing on, NoiseTools turns it off, and any other
                // value keeps the previous setting. An explicit AutoStoreInstrument choice
                // survives only if it is made after the noise system is set.
                switch (currentNoiseSystem)
                {
                    case NoiseSystem.NoiseHub:
                        AutoStoreInstrument = true;
                        break;
                    case NoiseSystem.NoiseTools:
                        AutoStoreInstrument = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Deletes all measurement locations on the instrument
        /// </summary>
        public abstract void ClearMemory();


        public override bool Equals(object obj)
        {
            // Only SerialNumber is compared, so two different SLM subclasses with the same serial
            // number are equal and count as the same key in hash-based collections.
            if (obj == null || !(obj is SLM)) return false;
            return this.SerialNumber == (obj as SLM).SerialNumber;
        }
        public override int GetHashCode()
        {
            // Hashes the same value that Equals compares, so equal instruments always hash alike.
            return this.SerialNumber.GetHashCode();
        }
        public string ConnectionType
        {
            get
            {
                // Throws NullReferenceException when connection is null.
                return connection.Type;
            }
        }
        public SolvoZo.Squid.Communication.Connection Connection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// Lists all instruments found on the connection
        /// </summary>
        /// <returns></returns>
        public abstract SLM[] ListInstruments(Core core, SolvoZo.Squid.Communication.Connection[] connectionPlugins);

        public abstract void ListMeasurements();
        public abstract void ListMoreMeasurements();
        public abstract void GetMeasurements(int[] measurementNumbers, string type);
        public abstract void GetMeasurements(int measurementNumber, int[] subNumbers, string type);
        public abstract bool GetMeasurement(int measurementNumber, DateTime startTime, DateTime endTime, string type);
        public abstract void MeasurementStatus(int measurementNumber, bool downloaded, bool deleted);
        public abstract bool SupportsMeasurementStatus { get; }

        public abstract Status CurrentStatus { get; set; }
        /// <summary>
        /// If the SLM is in the process of updating its firmware, abort and don't communicate further. 
        /// When the SLM is restarted and ready to communicate, the firmware version will update and the 
        /// instrument can commence functional operation.
        /// </summary>
        public virtual void StopCommunication()
        { }
        /// <summary>
        /// Sets the SLM in a state where it is ready to communicate. If this means a firmwareupdate, a "UpdateFirmware" event is sent.
        /// </summary>
        public virtual void StartCommunication()
        { }

        #region Firmware
        /// <summary>
        /// Explicit accessors over a private delegate let InvokeFirmwareUpdate raise the event;
        /// code outside the declaring class, derived classes included, cannot raise an event
        /// directly.
        /// </summary>
        private EventHandler firmwareUpdate;
        public event EventHandler UpdateFirmware
        {
            add { firmwareUpdate += value; }
            remove { firmwareUpdate -= value; }
        }
        public void InvokeFirmwareUpdate()
        {
            // With no subscribers the delegate is null and nothing is raised.
            if (firmwareUpdate != null)
                firmwareUpdate(this, EventArgs.Empty);
        }

        public abstract System.Version FirmwareVersion { get; }
        public abstract bool FirstRun { get; }
        #endregion

        #region InstrumentState
        public abstract BatteryState Battery { get; }
        public class BatteryState
        {
            /// <summary>
            /// Marks battery data as not supported and leaves level 0, voltage 0, not charging and
            /// source InternalBattery, so callers should check NotSupported before trusting those
            /// values.
            /// </summary>
            public BatteryState()
            {
                notSupported = true;
            }

            public BatteryState(int internalLevel, float externalVoltage,
                bool charging, PowerSource source)
            {
                this.internalLevel = internalLevel;
                this.externalVoltage = externalVoltage;
                this.charging = charging;
                this.source = source;

                notSupported = false;
            }

            bool notSupported;

            int internalLevel;
            public int InternalLevel
            {
                get { return internalLevel; }
            }

            float externalVoltage;
            public float ExternalVoltage
            {
                get { return externalVoltage; }
            }

            bool charging;
            public bool Charging
            {
                get { return charging; }
            }

            PowerSource source;
            public PowerSource Source
            {
                get { return source; }
                set { source = value; }
            }
            public bool External
            {
                // True only for ExternalPower; ExternalBattery does not count as external here.
                get { return source == PowerSource.ExternalPower; }
            }

            public bool NotSupported
            {
                get { return notSupported; }
            }

            public enum PowerSource
            {
                InternalBattery = 0,
                ExternalBattery = 1,
                ExternalPower = 2,
            }
        }

        public abstract MemoryState Memory { get; }
        public class MemoryState
        {
            public MemoryState()
            {
                notSupported = true;
            }

            public MemoryState(float usage, TimeSpan remaining)
            {
                this.usage = usage;
                this.timeRemaining = remaining;

                notSupported = false;
            }

            public MemoryState(float usage, TimeSpan remaining, float audioUsage, TimeSpan audioRemaining)
            {
                this.usage = usage;
                this.timeRemaining = remaining;
                this.audioUsage = audioUsage;
                this.audioTimeRemaining = audioRemaining;

                notSupported = false;
            }

            bool notSupported;

            float usage;
            public float Used
            {
                get { return usage; }
            }
            /// <summary>
            /// Usage is treated as a percentage, so usage 37.5 gives Free 62.5.
            /// </summary>
            public float Free
            {
                get { return 100 - usage; }
            }

            TimeSpan timeRemaining;
            public TimeSpan TimeRemaining
            {
                get { return timeRemaining; }
            }

            float audioUsage;
            public float AudioUsed
            {
                get { return audioUsage; }
            }
            /// <summary>
            /// The two-argument constructor leaves audio usage at 0, so AudioFree then reports 100
            /// even though no audio figure was given.
            /// </summary>
            public float AudioFree
            {
                get { return 100 - audioUsage; }
            }

            TimeSpan audioTimeRemaining;
            public TimeSpan AudioTimeRemaining
            {
                get { return audioTimeRemaining; }
            }

            public bool NotSupported
            {
                get { return notSupported; }
            }
        }

        public abstract ModemState Modem { get; }
        public class ModemState
        {
            /// <summary>
            /// Marks the modem as not supported, with a null connection type and signal strength 0.
            /// </summary>
            public ModemState()
            {
                notSupported = true;
            }
            public ModemState(string connectionType, int signalStrength)
            {
                this.connectionType = connectionType;
                this.signalStrength = signalStrength;

                notSupported = false;
            }

            bool notSupported;

            string connectionType;
            public string ConnectionType
            {
                get { return connectionType; }
            }

            int signalStrength;
            public int SignalStrength
            {
                get { return signalStrength; }
            }

            public bool NotSupported
            {
                get { return notSupported; }
            }
        }


        public abstract GPSState GPS { get; }
        public class GPSState
        {
            public GPSState()
            {
                notSupported = true;
            }

            public GPSState(GpsPosition position)
            {
                this.position = position;

                notSupported = false;
            }

            public SignalQualityEnum SignalQuality
            {
                get
                {
                    // Worked cases: DOP 0 gives None, 2.5 and 3 give Excellent, 7 gives Good and
                    // 12 gives Poor. A negative DOP passes the first test of at most 3 and also
                    // reads as Excellent.
                    if (position.DOP == 0)
                        return SignalQualityEnum.None;

                    if (position.DOP <= 3)
                        return SignalQualityEnum.Excellent;
                    else if (position.DOP <= 10)
                        return SignalQualityEnum.Good;
                    else
                        return SignalQualityEnum.Poor;
                }
            }

            bool notSupported;

            GpsPosition position;

            /// <summary>
            /// DOP value 0 (invalid) = None, up to 3 = Excellent, up to 10 = Good, above 10 = Poor
            /// </summary>
            public enum SignalQualityEnum
            {
                /// <summary>
                /// None is 0 and the other members rise with quality, so a larger numeric value
                /// means a better signal.
                /// </summary>
                None = 0,
                Poor,
                Good,
                Excellent,
            }


            public bool NotSupported
            {
                get { return notSupported; }
            }

            /// <summary>
            /// Current position
            /// </summary>
            public GpsPosition Position
            {
                get { return position; }
                set { position = value; }
            }

        }

        public enum Status
        {
            /// <summary>
            /// Running is 0, so a Status field that was never set reads as Running.
            /// </summary>
            Running = 0,
            Stopped = 1,
            Paused = 2,
        }

        #endregion


        public abstract bool SoftwareUpdateRequired { get; }
        public abstract String CachePath { get; }

        public abstract float RunDuration { get; }

        
        public event EventHandler Disconnected;
        public override void Disconnect()
        {
            // The base disconnect runs first, so Disconnected handlers are called only after
            // base.Disconnect has returned; with no handlers nothing is raised.
            base.Disconnect();
            if (Disconnected != null)
                Disconnected(this, EventArgs.Empty);
        }

        public abstract void MeasurementRestart();
        public abstract bool SupportsMeasurementRestart { get; }
    }
}
