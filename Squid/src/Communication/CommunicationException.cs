using System;

namespace SolvoZo.Squid.Communication
{
    /// <summary>
    /// A failure to reach or talk to an instrument; the message says why.
    /// </summary>
    [Serializable]
    public class CommunicationException : Exception
    {
        public CommunicationException(string message)
            : base(message)
        {
        }

        public CommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
