using System;
using System.Text;

namespace SolvoZo.Squid.Communication.Live {
	/// <summary>
	/// Packet that specifies the progress of a storage operation.
	/// </summary>
	public class LiveStoragePacket : LivePacket {
		private const int STATUS_MAX_LENGTH = 200;

		private int progress;
		private string status;

		/// <summary>
		/// Integer specifying the progress of the current operation.
		/// </summary>
		public int Progress {
			get { return this.progress; }
			set { this.progress = value; }
		}

		/// <summary>
		/// String specifying a description of the current operation.
		/// </summary>
		public string Status {
			get { return this.status; }
			set {
				// Null is not accepted here, because value.Length is read before any check.
				if (value.Length > STATUS_MAX_LENGTH) {
					// Longer text is cut to 200 characters, and then whole characters are dropped
					// until its UTF-8 bytes fit the fixed field that Encode writes.
					this.status = value.Substring(0, STATUS_MAX_LENGTH);
				} else {
					this.status = value;
				}
				this.status = FitField(this.status, STATUS_MAX_LENGTH);
			}
		}

		/// <summary>
		/// <see cref="Communication.Live.LivePacket.Id"/>
		/// </summary>
		public override byte Id {
			get { return 6; }
		}

		/// <summary>
		/// <see cref="SolvoZo.Squid.Communication.Live.LivePacket.Size"/>
		/// </summary>
		public override int Size {
			// This is 1 id byte + 4 bytes of Progress + 200 bytes of Status = 205.
			get { return 205; }
		}

		/// <summary>
		/// <see cref="SolvoZo.Squid.Communication.Live.LivePacket.Decode(byte[])"/>
		/// </summary>
		public override LivePacket Decode(byte[] data) {
			LiveStoragePacket p = new LiveStoragePacket();
			int offset = 0;

			// Decode reads in the same order that Encode writes, but it starts at offset 0, so
			// data is expected to arrive without the id byte.
			p.Progress = this.Decode<int>(data, ref offset);
			p.Status = this.Decode<string>(data, ref offset, STATUS_MAX_LENGTH);

			return p;
		}

		/// <summary>
		/// <see cref="SolvoZo.Squid.Communication.Live.LivePacket.Encode()"/>
		/// </summary>
		public override byte[] Encode() {
			byte[] data = new byte[Size];

			// The first byte carries the packet id. The fields start at offset 1.
			data[0] = Id;
			int offset = 1;

			EncodeAdd(ref data, ref offset, BitConverter.GetBytes(Progress));
			// The status is written into a field of STATUS_MAX_LENGTH bytes, which the setter keeps
			// its UTF-8 bytes within.
			EncodeAdd(ref data, ref offset, Encoding.UTF8.GetBytes(Status), STATUS_MAX_LENGTH);

			return data;
		}
	}
}
