/*
 * Packs an instrument number and up to ten alarm texts into a fixed-size live packet with id 5,
 * and unpacks them again. The Alarms setter trims each text and fits it to its 100-byte slot
 * before Encode writes it. Size stays 1005 bytes: 1 id byte, 4 bytes for the Int32 instrument
 * number and 10 slots of 100.
 */
using System;
using System.Text;

namespace SolvoZo.Squid.Communication.Live
{
    public class LiveAlarmPacket : LivePacket
    {
        private const int ALARM_MAX_COUNT = 10;
        private const int ALARM_MAX_LENGTH = 100;

        private int instrument; // Instrument number
        private String[] alarms;

        public int Instrument
        {
            get { return instrument; }
            set { instrument = value; }
        }

        public string[] Alarms
        {
            get { return alarms; }
            set 
            { 
                // The array is always rebuilt with ten slots. A shorter input leaves the trailing
                // slots null, and entries past the tenth are dropped. A null array or a null entry
                // throws NullReferenceException at the Length check. For example, a 150-character
                // alarm is first cut to its first 100 characters.
                alarms = new String[ALARM_MAX_COUNT];
                for (int i = 0; i < ALARM_MAX_COUNT && i < value.Length; i++)
                {
                    if (value[i].Length > ALARM_MAX_LENGTH)
                        alarms[i] = value[i].Substring(0, ALARM_MAX_LENGTH);
                    else
                        alarms[i] = value[i];
                    // the slot holds 100 bytes of UTF-8
                    alarms[i] = FitField(alarms[i], ALARM_MAX_LENGTH);
                }
            }
        }

        public override byte Id
        {
            get { return 5; }
        }

        public override int Size
        {
            get 
            {
                return 1005;
            }
        }

        public override LivePacket Decode(byte[] data)
        {
            LiveAlarmPacket packet = new LiveAlarmPacket();
            int offset = 0;

            // Reads the instrument number starting at offset 0, then reads all ten slots in order,
            // passing ALARM_MAX_LENGTH for each string.
            packet.Instrument = Decode<Int32>(data, ref offset);
            packet.alarms = new string[ALARM_MAX_COUNT];
            for(int i = 0; i < ALARM_MAX_COUNT; i++)
            {
                packet.alarms[i] = Decode<string>(data, ref offset, ALARM_MAX_LENGTH);
            }

            return packet;
        }

        public override byte[] Encode()
        {
            byte[] data = new byte[Size];
            // Byte 0 carries the packet id, so the instrument number and alarms are written
            // starting at offset 1.
            data[0] = Id;

            int offset = 1;

            EncodeAdd(ref data, ref offset, BitConverter.GetBytes(Instrument));
            for (int i = 0; i < ALARM_MAX_COUNT; i++)
            {
                // Slots that the Alarms setter left null are not passed to EncodeAdd.
                if (Alarms[i] != null)
                    EncodeAdd(ref data, ref offset, Encoding.UTF8.GetBytes(Alarms[i]), ALARM_MAX_LENGTH);
            }

            return data;
        }
    }
}
