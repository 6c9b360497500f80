using System;

using SolvoZo.Squid.Communication;

namespace SolvoZo.Squid.Instrument
{
    /// <summary>
    /// Base of the instrument drivers. A driver reads its connection, sets Level and LevelType
    /// from each reading and raises LevelChanged; Core creates the driver named by the
    /// instrument's Type over the instrument's connection.
    /// </summary>
    public abstract class Instrument
    {
        protected Connection connection;
        private float[] level = new float[0];
        private string[] levelType = new string[0];

        protected Instrument(Connection conn, Core core)
        {
            this.connection = conn;
        }

        public delegate void LevelChangedEventHandler(Instrument sender);

        /// <summary>
        /// Raised after each reading, on the connection's processing thread.
        /// </summary>
        public event LevelChangedEventHandler LevelChanged;

        /// <summary>
        /// The instrument's id in the data database.
        /// </summary>
        public int UniqueIdentifier { get; internal set; }

        public string SerialNumber { get; protected internal set; }

        /// <summary>
        /// The latest reading of each channel.
        /// </summary>
        public float[] Level
        {
            get { return level; }
            protected set { level = value; }
        }

        /// <summary>
        /// The type of each channel's reading, e.g. LAeq.
        /// </summary>
        public string[] LevelType
        {
            get { return levelType; }
            protected set { levelType = value; }
        }

        public bool IsCalibrating { get; protected set; }

        protected void InvokeLevelChanged()
        {
            LevelChangedEventHandler handler = LevelChanged;
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public virtual void Disconnect()
        {
            if (connection != null)
            {
                connection.Disconnect();
            }
        }
    }
}
