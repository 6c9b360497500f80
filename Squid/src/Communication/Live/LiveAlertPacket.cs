using System;
using System.Text;

namespace SolvoZo.Squid.Communication.Live {
	/// <summary>
	/// Packet that sends alert level events.
	/// </summary>
	public class LiveAlertPacket : LivePacket {
		private const int LEVELS_MAX_COUNT = 300;
		private const int TYPE_MAX_LENGTH = 10;

		private int instrument;
		private long time;
		private float[] levels;
		private int levelsCount;
		private float threshold1;
		private float threshold2;
		private string levelType;
		private bool complete;

		/// <summary>
		/// Instrument ID
		/// </summary>
		public int Instrument {
			get { return this.instrument; }
			set { this.instrument = value; }
		}

		/// <summary>
		/// Time when these alert levels were measured.
		/// </summary>
		public DateTime Time {
			get { return DateTime.FromBinary(this.time); }
			set { this.time = value.ToBinary(); }
		}

		/// <summary>
		/// <see cref="SolvoZo.Squid.Communication.Live.LivePacket.Id"/>
		/// </summary>
		public override byte Id {
			get { return 8; }
		}

		/// <summary>
		/// <see cref="SolvoZo.Squid.Communication.Live.LivePacket.Size"/>
		/// </summary>
		public override int Size {
			// This is 1 id byte + 4 + 8 + 300*4 levels + 4 count + 4 + 4 thresholds + 10 type + 1
			// bool = 1236.
			get { return 1236; }
		}

		/// <summary>
		/// Alert levels as floats.
		/// </summary>
		public float[] Levels {
			get { return this.levels; }
			set {
				// The levels are always stored in a 300-slot buffer so that Encode can write a
				// fixed-size block. Entries past 300 are dropped, but levelsCount still keeps the
				// original length.
				this.levels = new float[LEVELS_MAX_COUNT];
				this.levelsCount = value.Length;
				for (int i = 0; i < LEVELS_MAX_COUNT && i < value.Length; i++) {
					this.levels[i] = value[i];
				}
			}
		}

		/// <summary>
		/// First threshold level.
		/// </summary>
		public float Threshold1 {
			get { return this.threshold1; }
			set { this.threshold1 = value; }
		}

		/// <summary>
		/// Second threshold level.
		/// </summary>
		public float Threshold2 {
			get { return this.threshold2; }
			set { this.threshold2 = value; }
		}

		/// <summary>
		/// String containing the type of level measurement represented.
		/// </summary>
		public string Type {
			get { return this.levelType; }
			set {
				if (value.Length > TYPE_MAX_LENGTH) {
					this.levelType = value.Substring(0, TYPE_MAX_LENGTH);
				} else {
					this.levelType = value;
				}
				// The field holds TYPE_MAX_LENGTH bytes of UTF-8.
				this.levelType = FitField(this.levelType, TYPE_MAX_LENGTH);
			}
		}

		/// <summary>
		/// Whether the event is complete (i.e. whether more events are expected to follow.
		/// </summary>
		public bool Complete {
			get { return this.complete; }
			set { this.complete = value; }
		}

		/// <summary>
		/// <see cref="SolvoZo.Squid.Communication.Live.LivePacket.Decode(byte[])"/>
		/// </summary>
		public override LivePacket Decode(byte[] data) {
			LiveAlertPacket p = new LiveAlertPacket();
			int offset = 0;

			p.Instrument = this.Decode<int>(data, ref offset);
			// The time travels as the long from DateTime.ToBinary, so the Kind of the DateTime
			// survives the round trip.
			p.time = this.Decode<long>(data, ref offset);
			// All 300 slots are always read, whatever the count, to keep the offset in step with
			// the fixed layout.
			p.levels = new float[LEVELS_MAX_COUNT];
			for (int i = 0; i < LEVELS_MAX_COUNT; i++) {
				p.levels[i] = this.Decode<float>(data, ref offset);
			}
			p.levelsCount = this.Decode<int>(data, ref offset);
			p.Threshold1 = this.Decode<float>(data, ref offset);
			p.Threshold2 = this.Decode<float>(data, ref offset);
			p.Type = this.Decode<string>(data, ref offset, TYPE_MAX_LENGTH);
			p.Complete = this.Decode<bool>(data, ref offset);

			try {
				// The buffer is trimmed to the count that was sent. A count below 0 or above 300
				// leaves the full 300-slot buffer in place.
				if (p.levelsCount >= 0 && p.levelsCount <= LEVELS_MAX_COUNT) {
					float[] levels = new float[p.levelsCount];
					for (int i = 0; i < levels.Length; i++) {
						levels[i] = p.Levels[i];
					}
					p.levels = levels;
				}
			} catch (IndexOutOfRangeException) {
				//Ignore this
			}

			return p;
		}

		/// <summary>
		/// <see cref="SolvoZo.Squid.Communication.Live.LivePacket.Encode()"/>
		/// </summary>
		public override byte[] Encode() {
			byte[] data = new byte[Size];

			data[0] = Id;
			int offset = 1;

			EncodeAdd(ref data, ref offset, BitConverter.GetBytes(this.Instrument));
			EncodeAdd(ref data, ref offset, BitConverter.GetBytes(this.time));
			for (int i = 0; i < LEVELS_MAX_COUNT; i++) {
				// Levels must have been set before encoding. A decoded packet holds only the levels
				// that were sent, so the slots past them are written as 0.
				EncodeAdd(ref data, ref offset, BitConverter.GetBytes(i < this.Levels.Length ? this.Levels[i] : 0f));
			}
			EncodeAdd(ref data, ref offset, BitConverter.GetBytes(this.levelsCount));
			EncodeAdd(ref data, ref offset, BitConverter.GetBytes(this.Threshold1));
			EncodeAdd(ref data, ref offset, BitConverter.GetBytes(this.Threshold2));
			EncodeAdd(ref data, ref offset, Encoding.UTF8.GetBytes(this.Type), TYPE_MAX_LENGTH);
			EncodeAdd(ref data, ref offset, BitConverter.GetBytes(this.Complete));

			return data;
		}

	}
}
