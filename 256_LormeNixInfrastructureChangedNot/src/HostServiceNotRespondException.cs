using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace LormeNix.Infrastructure.ChangedNotificationComponent
{
    /// <summary>
    /// Exception thrown when unable to start a service or host service
    /// </summary>
	[Serializable]
    public class HostServiceNotRespondException : Exception
	{
        /// <summary>
        /// Create HostServiceNotRespondException
        /// </summary>
		public HostServiceNotRespondException() 
            : base(string.Empty) 
		{ }

        /// <summary>
        /// Create HostServiceNotRespondException
        /// </summary>
        /// <param name="message">Error Message</param>
		public HostServiceNotRespondException(string message) 
            : base(message) 
		{ }

        /// <summary>
        /// Create HostServiceNotRespondException
        /// </summary>
        /// <param name="message">Error Message</param>
        /// <param name="innerException">Inner Reasone for error</param>
		public HostServiceNotRespondException(string message, Exception innerException)
            : base(message, innerException) 
		{}

        /// <summary>
        /// Create HostServiceNotRespondException
        /// </summary>
        /// <param name="info">Info</param>
        /// <param name="context">Context</param>
        protected HostServiceNotRespondException(SerializationInfo info,  StreamingContext context) 
            : base(info, context) 
		{}
    }

}
