namespace SolvoZo.Squid.Communication.Live
{
    /// <summary>
    /// An empty packet used only to confirm if the remote user is still connected.
    /// </summary>
    public class LiveNOPPacket : LivePacket
    {
        /// <summary>
        /// The ID byte of this packet, used for identifying the packet.
        /// </summary>
        public override byte Id
        {
            get { return 0; }
        }
        /// <summary>
        /// Number of bytes used.
        /// </summary>
        public override int Size
        {
            get { return 1; }
        }
        /// <summary>
        /// Decodes the given bytes into a new instance of the LivePacket
        /// </summary>
        /// <param name="data">Data to be decoded</param>
        /// <returns>The new class</returns>
        public override LivePacket Decode(byte[] data)
        {
            // The packet carries no fields, so the given bytes are never read and a fresh instance
            // is returned whatever their content.
            return new LiveNOPPacket();
        }
        /// <summary>
        /// Encodes the properties of the class into an array of bytes
        /// </summary>
        /// <returns>A byte array</returns>
        public override byte[] Encode()
        {
            // With Size 1, the encoded packet is just the Id byte, 0.
            byte[] data = new byte[Size];
            data[0] = Id;
            return data;
        }
    }
}
