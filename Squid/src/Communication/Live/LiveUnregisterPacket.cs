/*
 * Inherits everything from LiveRegisterPacket and overrides only the id byte, 0x03.
 */
namespace SolvoZo.Squid.Communication.Live
{
    public class LiveUnregisterPacket : LiveRegisterPacket
    {
        public override byte Id
        {
            get { return 0x03; }
        }
    }
}
