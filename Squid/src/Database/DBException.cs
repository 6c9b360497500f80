using System;

namespace SolvoZo.Squid.Database
{
    /// <summary>
    /// A failure of the database layer; InnerException holds the engine's error.
    /// </summary>
    [Serializable]
    public class DBException : Exception
    {
        public DBException(string message)
            : base(message)
        {
        }

        public DBException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
