using System;

namespace Daldaren.Entity
{
    /// <summary>
    /// A truss (or a framing member made like one) that cannot be built from what it was given; part
    /// 088's auto-frame catches it and leaves the member out.
    /// </summary>
    [Serializable]
    public class InvalidTrussBuildException : Exception
    {
        public InvalidTrussBuildException()
        {
        }

        public InvalidTrussBuildException(string message)
            : base(message)
        {
        }

        public InvalidTrussBuildException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
