using System;
using System.Security;

namespace LormeNix.Infrastructure.LogonComponent
{
	/// <summary> Denotes a logon failure, which is for example an incorrect
	/// password or locked account.</summary>
	[Serializable]
	public class LogonException : SecurityException
	{
		private bool _isWindowAD;

		/// <summary>Gets if the user is Window-AD</summary>
		public bool IsWindowAD
		{
			get
			{
				return _isWindowAD;
			}
		}

	    /// <summary>Initializes a new instance of the <see cref="LogonException"/> class.</summary>
	    public LogonException()
	    {
	    }

        /// <summary>Initializes a new instance of the <see cref="LogonException"/> class with a message and isWindow-Ad.</summary>
        /// <param name="message">The <see cref="String"/> describing the reason for the exception.</param>
        /// <param name="isWindowAD">The <see cref="Boolean"/> tell if user is Window-AD</param>
        public LogonException(string message, bool isWindowAD) : base(message)
        {
            // Records whether the failing account is an Active Directory one, so handlers can tell
            // that case apart. The parameterless constructor leaves it false.
            _isWindowAD = isWindowAD;
        }
	}
}
