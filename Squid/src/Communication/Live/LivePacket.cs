namespace SolvoZo.Squid.Communication.Live
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Binary live packet. The first byte is Id, and Size counts that Id byte.
    /// </summary>
    public abstract class LivePacket
    {
        protected void EncodeAdd(ref byte[] data, ref int idx, byte[] toAdd)
        {
            this.EncodeAdd(ref data, ref idx, toAdd, 0);
        }

        /// <summary>
        /// Advances by at least size so fixed-width fields stay aligned when toAdd is shorter. The
        /// padding bytes are left as they were. data must have room from idx.
        /// </summary>
        protected void EncodeAdd(ref byte[] data, ref int idx, byte[] toAdd, int size)
        {
            toAdd.CopyTo(data, idx);
            idx += Math.Max(toAdd.Length, size);
        }

        /// <summary>
        /// Drops whole characters from the end of text until its UTF-8 bytes fit a field of size
        /// bytes, so that EncodeAdd never writes past the field.
        /// </summary>
        protected static string FitField(string text, int size)
        {
            while (Encoding.UTF8.GetByteCount(text) > size)
            {
                text = text.Substring(0, text.Length - 1);
            }
            return text;
        }

        public abstract byte[] Encode();
        public abstract LivePacket Decode(byte[] data);
        /// <summary>
        /// Consumes the Id byte, then Size-1 payload bytes. On an Id mismatch only the Id byte is
        /// gone. If fewer bytes are queued, Dequeue throws, and the bytes already taken are not
        /// restored.
        /// </summary>
        public virtual LivePacket Decode(Queue<byte> buffer)
        {
            byte num = buffer.Dequeue();
            if (num == this.Id)
            {
                byte[] data = new byte[this.Size - 1];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = buffer.Dequeue();
                }
                return this.Decode(data);
            }
            throw new FormatException(string.Format("Incorrect Packet Id:{0} expected Id:{1}", num, this.Id));
        }

        protected T Decode<T>(byte[] data, ref int idx)
        {
            return this.Decode<T>(data, ref idx, 0);
        }

        /// <summary>
        /// Reads at idx with BitConverter in machine byte order and advances idx past the field.
        /// Types other than those listed throw NotImplementedException.
        /// </summary>
        protected T Decode<T>(byte[] data, ref int idx, int length)
        {
            if (typeof(T) == typeof(int))
            {
                T local = (T) (object) BitConverter.ToInt32(data, idx);
                idx += 4;
                return local;
            }
            if (typeof(T) == typeof(long))
            {
                T local2 = (T) (object) BitConverter.ToInt64(data, idx);
                idx += 8;
                return local2;
            }
            if (typeof(T) == typeof(uint))
            {
                T local3 = (T) (object) BitConverter.ToUInt32(data, idx);
                idx += 4;
                return local3;
            }
            if (typeof(T) == typeof(float))
            {
                T local4 = (T) (object) BitConverter.ToSingle(data, idx);
                idx += 4;
                return local4;
            }
            if (typeof(T) == typeof(bool))
            {
                T local5 = (T) (object) BitConverter.ToBoolean(data, idx);
                idx++;
                return local5;
            }
            if (!(typeof(T) == typeof(string)))
            {
                throw new NotImplementedException();
            }
            // length is required for strings; the default 0 yields an empty string. Trailing NUL
            // padding is trimmed after UTF-8 decoding.
            T local6 = (T) (object) Encoding.UTF8.GetString(data, idx, length).TrimEnd(new char[1]);
            idx += length;
            return local6;
        }

        public abstract byte Id { get; }

        public abstract int Size { get; }
    }
}
