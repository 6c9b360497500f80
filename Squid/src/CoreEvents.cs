/*
 * Relays instrument and storage notifications from a caller to local subscribers. Each public bool
 * method on CoreEventHelper passes its arguments unchanged to a matching protected abstract hook
 * and then reports true. CoreEvents implements every hook by raising the matching .NET event.
 * Because the helper derives from MarshalByRefObject, remote callers can reach it through a proxy,
 * and the null lifetime lease keeps that proxy from expiring.
 */
using System;

namespace SolvoZo.Squid
{
    /// <summary>
    /// Pairs a helper instance with a delegate stored as object, so any delegate type fits; whoever
    /// reads Delegate must cast it back to the right type.
    /// </summary>
    internal class CoreEventData
    {
        public CoreEventHelper Client;
        public object Delegate;
    }

    public abstract class CoreEventHelper : MarshalByRefObject
    {
        /// <summary>
        /// Checks each element with a case-sensitive ordinal == comparison and returns true on the
        /// first match. For example, "Level" against {"Alarm", "Level"} matches the second element,
        /// but "level" does not. A null array makes the foreach throw NullReferenceException, which
        /// is caught so the result is false. A null type matches a null element.
        /// </summary>
        public static bool IsAttachedTo(string type, string[] types)
        {
            try
            {
                foreach (string s in types)
                {
                    if (s == type)
                        return true;
                }
            }
            catch (NullReferenceException)
            {
            }
            return false;
        }

        /// <summary>
        /// The true result does not depend on the hook. If the hook or a subscriber throws, the
        /// exception reaches the caller and nothing is returned.
        /// </summary>
        public bool StatusChanged(int instrument, string status)
        {
            OnStatusChanged(instrument, status);
            return true;
        }

        public bool LevelChanged(int instrument, float level, string type)
        {
            OnLevelChanged(instrument, level, type);
            return true;
        }

        public bool AlarmRaised(int instrument, string[] alarms)
        {
            OnAlarmRaised(instrument, alarms);
            return true;
        }

        public bool DownloadComplete(int instrument, string[] summary)
        {
            OnDownloadComplete(instrument, summary);
            return true;
        }

        public bool Alert(int instrument, DateTime time, float[] levels, float threshold1,
                          float threshold2, string levelType, bool complete)
        {
            OnAlert(instrument, time, levels, threshold1, threshold2, levelType, complete);
            return true;
        }

        public bool StorageStatusChanged(string status, int progress)
        {
            OnStorageStatusChanged(status, progress);
            return true;
        }

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so the object is never disconnected
        /// while proxies still point at it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Each hook receives exactly what the matching public method was given; subclasses decide
        /// how to deliver it.
        /// </summary>
        protected abstract void OnStatusChanged(int instrument, string status);
        protected abstract void OnLevelChanged(int instrument, float level, string type);
        protected abstract void OnAlarmRaised(int instrument, string[] alarms);
        protected abstract void OnDownloadComplete(int instrument, string[] summary);
        protected abstract void OnAlert(int instrument, DateTime time, float[] levels, float threshold1,
                                        float threshold2, string levelType, bool complete);
        protected abstract void OnStorageStatusChanged(string status, int progress);
    }

    /// <summary>
    /// This class allows events to be handled from remote instruments.
    /// </summary>
    public class CoreEvents : CoreEventHelper
    {
        public delegate void AlarmRaisedEventHandler(int instrument, string[] alarms);

        public delegate void StatusChangedEventHandler(int instrument, string status);

        public delegate void LevelChangedEventHandler(int instrument, float level, string levelType);

        public delegate void DownloadCompleteEventHandler(int instrument, string[] summary);

        public delegate void AlertEventHandler(int instrument, DateTime time, float[] levels, float threshold1,
                                               float threshold2, string levelType, bool complete);

        public delegate void StorageStatusChangedEventHandler(string status, int progress);

        /// <summary>
        /// Subscribers run synchronously on the thread that called the public base method, in the
        /// order they subscribed, so a slow handler delays the caller's return.
        /// </summary>
        public event AlarmRaisedEventHandler AlarmRaisedEvent;
        public event StatusChangedEventHandler StatusChangedEvent;
        public event LevelChangedEventHandler LevelChangedEvent;
        public event DownloadCompleteEventHandler DownloadCompleteEvent;
        public event AlertEventHandler AlertEvent;
        public event StorageStatusChangedEventHandler StorageStatusChangedEvent;

        protected override void OnStatusChanged(int instrument, string status)
        {
            // With no subscribers the event field is null; the check turns the call into a no-op
            // instead of a NullReferenceException, and the base method still returns true.
            if (StatusChangedEvent != null)
                StatusChangedEvent(instrument, status);
        }

        protected override void OnAlarmRaised(int instrument, string[] alarms)
        {
            if (AlarmRaisedEvent != null)
                AlarmRaisedEvent(instrument, alarms);
        }

        protected override void OnLevelChanged(int instrument, float level, string type)
        {
            if (LevelChangedEvent != null)
                LevelChangedEvent(instrument, level, type);
        }

        protected override void OnDownloadComplete(int instrument, string[] summary)
        {
            if (DownloadCompleteEvent != null)
                DownloadCompleteEvent(instrument, summary);
        }

        protected override void OnAlert(int instrument, DateTime time, float[] levels, float threshold1,
                                        float threshold2, string levelType, bool complete)
        {
            // The levels array and both thresholds go to handlers exactly as the caller supplied
            // them, with no range or null checks.
            if (AlertEvent != null)
                AlertEvent(instrument, time, levels, threshold1, threshold2, levelType, complete);
        }

        protected override void OnStorageStatusChanged(string status, int progress)
        {
            // Progress is forwarded as received; nothing here clamps it to a percentage range.
            if (StorageStatusChangedEvent != null)
                StorageStatusChangedEvent(status, progress);
        }
    }
}
