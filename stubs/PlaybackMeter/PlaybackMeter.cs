// Stand-in for a sound level meter's driver (a device): each line its connection receives is a
// level with an optional type ("72.5" or "72.5 LAeq"; LAeq when none is given).
using System;
using System.Globalization;
using SolvoZo.Squid;
using SolvoZo.Squid.Communication;

namespace Playback
{
    public class PlaybackMeter : SolvoZo.Squid.Instrument.Instrument
    {
        public PlaybackMeter(Connection conn, Core core)
            : base(conn, core)
        {
            conn.DataReceived += Connection_DataReceived;
        }

        private void Connection_DataReceived(Connection sender)
        {
            string[] fields = sender.GetData().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            float level;
            if (fields.Length > 0 && Single.TryParse(fields[0], NumberStyles.Float, CultureInfo.InvariantCulture, out level))
            {
                Level = new float[] { level };
                LevelType = new string[] { fields.Length > 1 ? fields[1] : "LAeq" };
                InvokeLevelChanged();
            }
        }

        public override void Disconnect()
        {
            connection.DataReceived -= Connection_DataReceived;
            base.Disconnect();
        }
    }
}
