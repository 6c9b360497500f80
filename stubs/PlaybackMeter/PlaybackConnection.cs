// Stand-in for a sound level meter's link (a device): plays back a text file of readings, one a
// line and one a second, over and over. The file is the connection's DeviceName.
using System;
using System.IO;
using System.Threading;
using SolvoZo.Squid;
using SolvoZo.Squid.Communication;

namespace Playback
{
    public class PlaybackConnection : Connection
    {
        public PlaybackConnection()
        {
            type = "Playback";
        }

        public PlaybackConnection(ConnectionInfo connInfo)
            : base(connInfo)
        {
            type = "Playback";
        }

        public override bool SupportsAutoDetect
        {
            get { return false; }
        }

        public override Connection Create(ConnectionInfo connInfo)
        {
            return new PlaybackConnection(connInfo);
        }

        /// <summary>
        /// Fails when the file of readings is missing.
        /// </summary>
        public override bool Connect()
        {
            return connInfo != null && File.Exists(connInfo.DeviceName) && base.Connect();
        }

        public override void Abort()
        {
            Disconnect();
        }

        public override string[] ListDevices()
        {
            return new string[0];
        }

        public override ConnectionInfo CreateCustomConnInfo(string value, ConnectionInfo original)
        {
            return new ConnectionInfo(value);
        }

        /// <summary>
        /// A played-back meter takes no commands.
        /// </summary>
        public override int Send(byte[] data)
        {
            return data.Length;
        }

        public override ConnectControl GetConnectControl(Core core)
        {
            return new ConnectControl();
        }

        protected override void Receive()
        {
            string[] lines = File.ReadAllLines(connInfo.DeviceName);
            while (lines.Length > 0)
            {
                foreach (string line in lines)
                {
                    lock (this)
                    {
                        buffer.Enqueue(line);
                    }
                    InvokeDataReceived();
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
