using System;

namespace SolvoZo.Squid
{
    /// <summary>
    /// A failure of a task Core runs, such as a correlation.
    /// </summary>
    [Serializable]
    public class CoreException : Exception
    {
        public CoreException(string message)
            : base(message)
        {
        }

        public CoreException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
