/*
 * Base for a hardware link that turns Connect or Listen into two background threads. One thread
 * runs the overridable Receive method. The other turns a shared counter into DataReceived events.
 * Subclasses supply the transport through the abstract members, and the string and char Send
 * overloads convert their input and forward it to Send(byte[]). InvokeDataReceived adds to the
 * counter and Process removes one count per event, so listeners are raised as many times as it was
 * called. Received text waits in a queue that GetData drains one entry at a time, and Disconnect
 * clears the running flag before stopping both threads.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Threading;
using SolvoZo.Squid.Languages;

namespace SolvoZo.Squid.Communication
{
    public abstract class Connection
    {
        #region Fields
        /// <summary>
        /// Queue of received entries; GetData removes them oldest first while holding a lock on
        /// this object.
        /// </summary>
        protected volatile Queue<string> buffer;
        protected string type;
        protected string connectMessage;
        protected ConnectionInfo connInfo;
        private int maxReconnectionAttempts;
        private bool binaryMode;
        private bool enableBufferClear;
        private bool running;
        private Thread receiveThread;
        /// <summary>
        /// Count of pending data notifications, changed only through Interlocked calls; each unit
        /// becomes one DataReceived event in Process.
        /// </summary>
        private int dataReceived;
        private Thread processingThread;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Sets the defaults: an empty queue, not running, five reconnection attempts, buffer
        /// clearing enabled, and the localized connecting text as the connect message.
        /// </summary>
        protected Connection()
        {
            buffer = new Queue<string>();
            type = "";
            maxReconnectionAttempts = 5;
            binaryMode = false;
            enableBufferClear = true;
            running = false;
            dataReceived = 0;
            connectMessage = Language.Connecting;
        }


        /// <summary>
        /// Chains to the parameterless constructor so every default is in place before the
        /// connection settings are stored.
        /// </summary>
        protected Connection(ConnectionInfo connInfo)
            : this()
        {
            this.connInfo = connInfo;
        }

        #endregion Constructors

        #region Abstract Properties
        public abstract bool SupportsAutoDetect { get; }
        #endregion Abstract Properties

        #region Abstract Methods
        public abstract Connection Create(ConnectionInfo connInfo);
        public abstract void Abort();
        public abstract string[] ListDevices();
        public abstract ConnectionInfo CreateCustomConnInfo(string value, ConnectionInfo original);
        public abstract int Send(byte[] data);
        public abstract ConnectControl GetConnectControl(Core core);
        #endregion Abstract Methods

        #region Connect and Disconnect Methods
        /// <summary>
        /// Connects to the hardware, using the settings in the ConnInfo
        /// </summary>
        public virtual bool Connect() 
        {
            StartThreads();
            return true;
        }

        public virtual bool Listen()
        {
            StartThreads();
            return true;
        }

        private void StartThreads()
        {
            // The running flag stops a second Connect or Listen from starting a duplicate pair of
            // threads; such calls do nothing, yet Connect and Listen still return true.
            if (!running)
            {
                running = true;

                // Receive runs once on this thread, so with the empty base body the thread ends at
                // once; an override that must keep reading has to loop inside itself.
                receiveThread = new Thread(new ThreadStart(Receive));
                receiveThread.Name = Type + " Receive";
                receiveThread.Start();

                processingThread = new Thread(new ThreadStart(Process));
                processingThread.Name = Type + " Processing";
                processingThread.Start();
            }
        }

        public virtual void Disconnect()
        {
            // Cleared first so the Process loop condition fails and IsConnected reports false even
            // before the threads are stopped.
            running = false;

            if (receiveThread != null)
            {
                receiveThread.Abort();
            }
            // Nulling the references lets StartThreads create fresh threads on the next Connect.
            receiveThread = null;

            if (processingThread != null)
            {
                processingThread.Abort();
            }
            processingThread = null;
        }
        #endregion Methods
        public virtual ConnectionInfo GetConnInfo()
        {
            return connInfo;
        }
        #region Properties
        public bool EnableBufferClear 
        {
            get { return enableBufferClear; }
            set { enableBufferClear = value; }  
        }       
        #endregion Properties

        #region Accessors - Used to Convert and Forward to the Send method
        public virtual int Send(string data)
        {
            // Convert data to bytes
            char[] chArr = data.ToCharArray();
            // Each char becomes one byte through Convert.ToByte, which throws OverflowException
            // for any char above 255; for example "AB" gives {65, 66}.
            byte[] btArr = new byte[chArr.Length];
            
            for (int i = 0; i < chArr.Length; i++)
            {             
               btArr[i] = Convert.ToByte(chArr[i]);
            }
            return Send(btArr);
        }

        public int Send(char ch)
        {
            byte[] data = { Convert.ToByte(ch) };
            return Send(data);
        }
        #endregion Accessors

        #region Properties
        public string ConnectMessage 
        {
            get { return connectMessage; }
        }
        public string Type 
        {
            get { return type; }
        }

        public int ReconnectionAttempts 
        {
            get { return maxReconnectionAttempts; }
            set { maxReconnectionAttempts = value; } 
        }


        public virtual bool IsConnected 
        {
            get { return running; }
        }
        #endregion Properties

        #region Buffer and Data Properties
        public virtual bool HasData 
        {
            get { return buffer.Count > 0; }
        }

        public bool BinaryMode 
        {
            get {return binaryMode; }
            set 
            {
                binaryMode = value; 
            }
        }
        #endregion Buffer Properties

        #region GetData
        public virtual string GetData()
        {
            lock (this)
            {
                // Returns one entry per call; an empty queue and a null entry both yield an empty
                // string.
                if (HasData)
                {
                    string line = buffer.Dequeue();
                    if (line != null)
                    {
                        return line;
                    }
                }
                return "";
            }
        }



        #endregion GetData
        #region Threading
        /// <summary>
        /// Occurs when Data is received
        /// </summary>
        public event DataReceivedEventHandler DataReceived;
        public delegate void DataReceivedEventHandler(Connection sender);
        /// <summary>
        /// Only records that data arrived; the event itself is raised later on the processing
        /// thread, not on the caller's thread.
        /// </summary>
        protected void InvokeDataReceived() 
        {
            Interlocked.Increment(ref dataReceived);
        }

        protected virtual void Receive()
        {
        }

        private void Process()
        {
            while (running)
            {
                // The counter is changed with Interlocked calls, so an increment that happens at
                // the same moment as this decrement is not lost.
                if (Thread.VolatileRead(ref dataReceived) > 0)
                {
                    // One event per count: three InvokeDataReceived calls give three DataReceived
                    // raises, spaced about 1 ms apart.
                    Interlocked.Decrement(ref dataReceived);
                    // Launch an event if there is data received
                    if (DataReceived != null)
                    {
                        DataReceived(this);
                    }
                    Thread.Sleep(1);                        
                }
                else
                {
                    // Idle polling interval: with no pending count the loop checks again after
                    // about 10 ms, which bounds how quickly a new notification is noticed.
                    Thread.Sleep(10);
                }
            }
        }
        #endregion Threading

        #region Logging
        protected void LogComms(string message) 
        {
        }
        #endregion Logging

        public override string ToString()
        {
            return Type;
        }
    }
}
