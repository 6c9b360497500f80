/*
 * Carries an instrument number, a float level and a short type text as one fixed-length packet.
 * Encode writes the id byte and then the three fields. Decode reads them back from an array that
 * begins at the instrument number, not at the id byte.
 */
using System;
using System.Text;

namespace SolvoZo.Squid.Communication.Live
{
	public class LiveLevelPacket : LivePacket
	{
		private const int TYPE_MAX_LENGTH = 10;
		private int instrument;
		private float level;
		private string type;

		public int Instrument
		{
			get { return instrument; }
			set { instrument = value; }
		}
		public float Level
		{
			get { return level; }
			set { level = value; }
		}
		public string Type
		{
			get { return type; }
			set
			{
				// Cuts the text to 10 characters first; for example, a 14-character value keeps
				// its first 10.
				if (value.Length > TYPE_MAX_LENGTH)
				{
					type = value.Substring(0, TYPE_MAX_LENGTH);
				}
				else
				{
					type = value;
				}
				// The field holds TYPE_MAX_LENGTH bytes of UTF-8.
				type = FitField(type, TYPE_MAX_LENGTH);
			}
		}

		public override byte Id
		{
			get { return 0x02; }
		}

		public override int Size
		{
			// 1 id byte + 4 bytes for the int + 4 for the float + TYPE_MAX_LENGTH (10) for the
			// type gives 19.
			get { return 19; }
		}

		public override LivePacket Decode(byte[] data)
		{
			LiveLevelPacket packet = new LiveLevelPacket();
			int offset = 0;
			packet.Instrument = this.Decode<int>(data, ref offset);
			packet.Level = this.Decode<float>(data, ref offset);
			packet.Type = this.Decode<string>(data, ref offset, TYPE_MAX_LENGTH);
			return packet;
		}

		public override byte[] Encode()
		{
			byte[] buffer = new byte[Size];
			buffer[0] = Id;
			int offset = 1;
			EncodeAdd(ref buffer, ref offset, BitConverter.GetBytes(Instrument));
			EncodeAdd(ref buffer, ref offset, BitConverter.GetBytes(Level));
			EncodeAdd(ref buffer, ref offset, Encoding.UTF8.GetBytes(Type), TYPE_MAX_LENGTH);
			return buffer;
		}
	}
}
