/*
 * Keeps a TCP session open to a live-data server for one instrument and turns the bytes the server
 * sends into events. The constructor connects first, then sends one registration packet per
 * requested type, then starts a named reading thread, and finally starts a 30-second timer that
 * sends no-op packets. The socket and the running flag are shared by the constructor, the reading
 * thread, the timer callback and callers of Register, Unregister and Disconnect. A caught send or
 * receive failure on any of these paths ends in Disconnect, which closes the socket and stops the
 * timer. Event handlers run on the reading thread.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using SolvoZo.Squid.Extra;
using System.Timers;

namespace SolvoZo.Squid.Communication.Live
{
    public class LiveClient
    {
        /// <summary>
        /// Prototype packets shared by every client. The reading loop uses each one's Id and Size
        /// to recognise a packet at the head of the byte queue, and its Decode to build that
        /// packet; within one pass they are tried in this order.
        /// </summary>
        private static LivePacket[] supportedLivePackets = new LivePacket[] { new LiveLevelPacket(), new LiveNOPPacket(), new LiveStatusPacket(), new LiveAlarmPacket(), new LiveStoragePacket(), new LiveDownloadPacket(), new LiveAlertPacket() };
        /// <summary>
        /// Numbers the reading threads of all clients in this process, so the first one started is
        /// named Live Client Thread 1.
        /// </summary>
        private static int COUNT = 1;

        private Socket socket;
        /// <summary>
        /// Set true by the reading thread when it starts and false by Disconnect; IsConnected
        /// reports it and the read loop runs only while it holds.
        /// </summary>
        private bool running;
        private System.Timers.Timer nop;

        /// <summary>
        /// Instrument number written into every register and unregister packet.
        /// </summary>
        private int instrument;

        public LiveClient(string ipAddress, int port, int instrument, LiveRegisterPacket.RegistrationType[] regTypes)
        {
            this.instrument = instrument;

            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // A Receive that gets no data for 60 seconds throws a SocketException that is neither
            // a reset nor an abort, so the reading thread logs it and disconnects; server traffic,
            // including its no-ops, must arrive at least that often.
            socket.ReceiveTimeout = 60000;
            socket.SendTimeout = 60000;

            // Both connect paths sit inside this try, so a SocketException from the
            // literal-address connect, the name lookup or the lookup's connect is rethrown to the
            // caller.
            try
            {
                try
                {
                    //try to see if this is an IP Address, if it is, talk directly to it
                    IPAddress addr = IPAddress.Parse(ipAddress);
                    socket.Connect(new IPEndPoint(addr, port));
                }
                catch (FormatException)
                {
                    //otherwise, lookup the hostname
                    //select ipv4 over ipv6

                    IPAddress[] addresses = System.Net.Dns.GetHostAddresses(ipAddress);
                    IPAddress ipv4 = Array.Find(addresses, a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                    if (ipv4 != null && addresses[0].AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                    {
                        socket.Connect(new IPEndPoint(ipv4, port));
                    }
                    else
                    {
                        socket.Connect(new IPEndPoint(addresses[0], port));
                    }
                }
            }
            // a refused connection or a failed lookup leaves no socket open
            catch (SocketException)
            {
                socket.Close();
                throw;
            }

            // Registration runs on the constructing thread before the reading thread exists; a
            // failed send here calls Disconnect while the timer is still null.
            foreach (LiveRegisterPacket.RegistrationType type in regTypes)
            {
                Register(type);
            }

            // running only becomes true once this thread actually runs, so IsConnected can read
            // false briefly right after construction.
            Thread thread = new Thread(new ThreadStart(LiveInThread));
            thread.Name = "Live Client Thread " + LiveClient.COUNT++;
            thread.Start();

            //No op thread has got collision with Auto Record plans (20 secs test)
            //must be greater than 15 seconds
            nop = new System.Timers.Timer(30000);
            nop.Elapsed += new ElapsedEventHandler(nop_Elapsed);
            nop.Start();
        }

        /// <summary>
        /// Reports the flag set by the reading thread and cleared by Disconnect; it does not probe
        /// the socket.
        /// </summary>
        public bool IsConnected
        {
            get { return running; }
        }

        #region Outbound Communication

        /// <summary>
        /// Sends one register packet for this instrument and type. A failed send disconnects the
        /// client; resets and aborts are expected on a closing link and are not logged, while other
        /// socket errors and sends on a closed socket are.
        /// </summary>
        public void Register(LiveRegisterPacket.RegistrationType registrationType)
        {
            try
            {
                LiveRegisterPacket packet = new LiveRegisterPacket();
                packet.Instrument = instrument;
                packet.Type = registrationType;

                socket.Send(packet.Encode());
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode != SocketError.ConnectionReset && e.SocketErrorCode != SocketError.ConnectionAborted)
                {
                    ErrorLogger.Log(e);
                }
                Disconnect();
            }
            catch (ObjectDisposedException e)
            {
                ErrorLogger.Log(e);
                Disconnect();
            }
        }

        /// <summary>
        /// Sends an unregister packet and then disconnects whether the send succeeded or failed
        /// with a caught error, so unregistering any one type ends the whole session.
        /// </summary>
        public void Unregister(LiveRegisterPacket.RegistrationType registrationType)
        {
            try
            {
                LiveUnregisterPacket packet = new LiveUnregisterPacket();
                packet.Instrument = instrument;
                packet.Type = registrationType;

                socket.Send(packet.Encode());
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode != SocketError.ConnectionReset && e.SocketErrorCode != SocketError.ConnectionAborted)
                {
                    ErrorLogger.Log(e);
                }
            }
            catch (ObjectDisposedException e)
            {
                ErrorLogger.Log(e);
            }

            Disconnect();
        }
        #endregion

        #region Inbound Communication

        /// <summary>
        /// Runs on the reading thread until the peer closes, running is cleared or the socket
        /// fails. Received bytes go into a queue that persists across reads, so a packet split over
        /// two Receive calls is decoded once its remaining bytes arrive.
        /// </summary>
        private void LiveInThread()
        {
            running = true;

            Queue<byte> bytesRemaining = new Queue<byte>();

            try
            {
                while (running && socket.Connected)
                {
                    int count;
                    byte[] input = new byte[1024];
                    count = this.socket.Receive(input);
                    // the peer has closed the connection
                    if (count == 0) break;

                    for (int i = 0; i < count; i++)
                    {
                        bytesRemaining.Enqueue(input[i]);
                    }

                    bool process = true;
                    // Each pass tries every prototype once, and a pass that decoded something
                    // triggers another, so several packets from one read are all handled. When the
                    // head byte is a known Id but fewer than that packet's Size bytes are queued,
                    // no pass decodes and the loop waits; for example, 3 queued bytes of a 5-byte
                    // packet stay until the next Receive.
                    while (process)
                    {
                        process = false;

                        foreach (LivePacket pckt in supportedLivePackets)
                        {
                            if (bytesRemaining.Count >= pckt.Size)
                            {
                                if (bytesRemaining.Peek() == pckt.Id)
                                {
                                    // Decode is handed the shared queue, whose head byte equals
                                    // this prototype's Id and which holds at least Size bytes; the
                                    // concrete type of the result selects the event raised below.
                                    LivePacket packet = pckt.Decode(bytesRemaining);

                                    if (packet is LiveLevelPacket)
                                    {
                                        LiveLevelPacket levelPacket = (LiveLevelPacket)packet;
                                        OnLevelChanged(levelPacket.Instrument, levelPacket.Level, levelPacket.Type);
                                    }
                                    else if (packet is LiveNOPPacket)
                                    {
                                        //do nothing, peer is still connected
                                    }
                                    else if (packet is LiveStatusPacket)
                                    {
                                        LiveStatusPacket statusPacket = (LiveStatusPacket)packet;
                                        OnStatusChanged(statusPacket.Instrument, statusPacket.Status);
                                    }
                                    else if (packet is LiveAlarmPacket)
                                    {
                                        LiveAlarmPacket alarmPacket = (LiveAlarmPacket)packet;
                                        OnAlarmRaised(alarmPacket.Instrument, alarmPacket.Alarms);
                                    }
                                    else if (packet is LiveStoragePacket)
                                    {
                                        LiveStoragePacket storagePacket = (LiveStoragePacket)packet;
                                        OnStorageStatusChanged(storagePacket.Status, storagePacket.Progress);
                                    }
                                    else if (packet is LiveDownloadPacket)
                                    {
                                        LiveDownloadPacket downloadPacket = (LiveDownloadPacket)packet;
                                        OnDownloadComplete(downloadPacket.Instrument, downloadPacket.Summary);
                                    }
                                    else if (packet is LiveAlertPacket)
                                    {
                                        LiveAlertPacket alertPacket = (LiveAlertPacket)packet;
                                        OnAlert(alertPacket.Instrument, alertPacket.Time, alertPacket.Levels, alertPacket.Threshold1, alertPacket.Threshold2, alertPacket.Type, alertPacket.Complete);
                                    }
                                    // Marks this pass as productive so the queue is examined
                                    // again.
                                    process = true;
                                }
                            }
                        }
                        // a head byte that no packet starts with is dropped, so the packets after it can be read
                        if (!process && bytesRemaining.Count > 0 && !Array.Exists(supportedLivePackets, p => p.Id == bytesRemaining.Peek()))
                        {
                            bytesRemaining.Dequeue();
                            process = true;
                        }
                    }
                }
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode != SocketError.ConnectionReset && e.SocketErrorCode != SocketError.ConnectionAborted)
                {
                    ErrorLogger.Log(e);
                }
            }
            catch (ObjectDisposedException e)
            {
                ErrorLogger.Log(e);
            }

            // Every exit from the loop, including an orderly close by the peer, ends in
            // Disconnect.
            Disconnect();
        }

        /// <summary>
        /// Can run on several threads and more than once, for example from Unregister and then from
        /// the reading thread's own exit. Closing the socket makes a Receive blocked on the reading
        /// thread fail, which ends that thread.
        /// </summary>
        public void Disconnect()
        {
            running = false;
            socket.Close();
            // the timer is made last in the constructor, so a disconnect before then has none
            if (nop != null)
            {
                nop.Stop();
                // Removal with a new delegate instance works because delegates for the same method
                // on the same object compare equal.
                nop.Elapsed -= new ElapsedEventHandler(nop_Elapsed);
            }
        }
        #endregion

        #region NOP
        /// <summary>
        /// Runs on a thread-pool thread each time the 30-second interval elapses. The timer is
        /// stopped during the send and restarted only after the send succeeds, so a slow send does
        /// not overlap the next tick and a failed send leaves the timer stopped.
        /// </summary>
        private void nop_Elapsed(object sender, ElapsedEventArgs e)
        {
            nop.Stop();
            try
            {
                socket.Send(new LiveNOPPacket().Encode());
                nop.Start();
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode != SocketError.ConnectionReset && ex.SocketErrorCode != SocketError.ConnectionAborted)
                {
                    ErrorLogger.Log(ex);
                }
                Disconnect();
            }
            catch (ObjectDisposedException ex)
            {
                ErrorLogger.Log(ex);
                Disconnect();
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// All of these events are raised on the reading thread in packet order, so a slow handler
        /// delays the decoding of later packets.
        /// </summary>
        public delegate void StatusChangedEventHandler(int instrument, string status);
        public event StatusChangedEventHandler StatusChangedEvent;

        public delegate void AlarmRaisedEventHandler(int instrument, string[] alarms);
        public event AlarmRaisedEventHandler AlarmRaisedEvent;

        public delegate void LevelChangedEventHandler(int instrument, float level, string levelType);
        public event LevelChangedEventHandler LevelChangedEvent;

        public delegate void DownloadCompleteEventHandler(int instrument, string[] summary);
        public event DownloadCompleteEventHandler DownloadCompleteEvent;

        public delegate void AlertEventHandler(int instrument, DateTime time, float[] levels, float threshold1, float threshold2, string levelType, bool complete);
        public event AlertEventHandler AlertEvent;

        public delegate void StorageStatusChangedEventHandler(string status, int progress);
        public event StorageStatusChangedEventHandler StorageStatusChangedEvent;

        /// <summary>
        /// Each On method raises its event only when a handler is attached; with none attached, the
        /// decoded packet is simply dropped.
        /// </summary>
        protected void OnStatusChanged(int instrument, string status)
        {
            if (StatusChangedEvent != null)
            {
                StatusChangedEvent(instrument, status);
            }

            return;
        }

        protected void OnAlarmRaised(int instrument, string[] alarms)
        {
            if (AlarmRaisedEvent != null)
            {
                AlarmRaisedEvent(instrument, alarms);
            }

            return;
        }

        protected void OnLevelChanged(int instrument, float level, string type)
        {
            if (LevelChangedEvent != null)
            {
                LevelChangedEvent(instrument, level, type);
            }

            return;
        }

        protected void OnDownloadComplete(int instrument, string[] summary)
        {
            if (DownloadCompleteEvent != null)
            {
                DownloadCompleteEvent(instrument, summary);
            }

            return;
        }

        protected void OnAlert(int instrument, DateTime time, float[] levels, float threshold1, float threshold2, string levelType, bool complete)
        {
            if (AlertEvent != null)
            {
                AlertEvent(instrument, time, levels, threshold1, threshold2, levelType, complete);
            }

            return;
        }

        protected void OnStorageStatusChanged(string status, int progress)
        {
            if (StorageStatusChangedEvent != null)
            {
                StorageStatusChangedEvent(status, progress);
            }

            return;
        }
        #endregion
    }
}
