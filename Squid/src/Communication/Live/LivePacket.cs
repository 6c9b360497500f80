/*
 * Base for fixed-size binary packets. Subclasses give an Id byte and a total Size, build their
 * bytes with EncodeAdd and FitField, and parse fields with the typed Decode<T> reader.
 * Decode(Queue<byte>) takes one whole packet off a receive buffer. It checks the leading id byte
 * and hands the remaining Size - 1 bytes to the subclass's Decode(byte[]). Encoding and decoding
 * must therefore walk the same fields in the same order.
 */
namespace SolvoZo.Squid.Communication.Live
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public abstract class LivePacket
    {
        protected void EncodeAdd(ref byte[] data, ref int idx, byte[] toAdd)
        {
            this.EncodeAdd(ref data, ref idx, toAdd, 0);
        }

        /// <summary>
        /// Copies toAdd at idx, then moves idx past the larger of its length and size, so a short
        /// value still takes its whole fixed field. For example, 3 bytes with size 16 advance idx
        /// by 16, and the last 13 bytes keep whatever data already held. A toAdd longer than the
        /// space left in data throws.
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
        public virtual LivePacket Decode(Queue<byte> buffer)
        {
            // The id byte is consumed even when it does not match. Dequeue throws if the buffer
            // holds fewer than Size bytes.
            byte id = buffer.Dequeue();
            if (id == this.Id)
            {
                // Size counts the id byte, so the body is one byte shorter.
                byte[] data = new byte[this.Size - 1];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = buffer.Dequeue();
                }
                return this.Decode(data);
            }
            throw new FormatException(string.Format("Incorrect Packet Id:{0} expected Id:{1}", id, this.Id));
        }

        protected T Decode<T>(byte[] data, ref int idx)
        {
            return this.Decode<T>(data, ref idx, 0);
        }

        /// <summary>
        /// Reads one value at idx in the machine's byte order and advances idx by its width: 4 for
        /// int, uint and float, 8 for long, 1 for bool. Strings take length bytes of UTF-8 with
        /// trailing NULs trimmed, which removes the zero padding a field gets when written by
        /// EncodeAdd into a fresh array. Any other type throws NotImplementedException.
        /// </summary>
        protected T Decode<T>(byte[] data, ref int idx, int length)
        {
            if (typeof(T) == typeof(int))
            {
                T value = (T) (object) BitConverter.ToInt32(data, idx);
                idx += 4;
                return value;
            }
            if (typeof(T) == typeof(long))
            {
                T value = (T) (object) BitConverter.ToInt64(data, idx);
                idx += 8;
                return value;
            }
            if (typeof(T) == typeof(uint))
            {
                T value = (T) (object) BitConverter.ToUInt32(data, idx);
                idx += 4;
                return value;
            }
            if (typeof(T) == typeof(float))
            {
                T value = (T) (object) BitConverter.ToSingle(data, idx);
                idx += 4;
                return value;
            }
            if (typeof(T) == typeof(bool))
            {
                T value = (T) (object) BitConverter.ToBoolean(data, idx);
                idx++;
                return value;
            }
            if (!(typeof(T) == typeof(string)))
            {
                throw new NotImplementedException();
            }
            T text = (T) (object) Encoding.UTF8.GetString(data, idx, length).TrimEnd('\0');
            idx += length;
            return text;
        }

        public abstract byte Id { get; }

        public abstract int Size { get; }
    }
}
