using System;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// The clock that time stamps are read from: the system clock unless another provider is set,
	/// so that a test can control the time.
	/// </summary>
	public abstract class TimeProvider
	{
		private static TimeProvider _current = new SystemTimeProvider();

		public static TimeProvider Current
		{
			get { return _current; }
			set { _current = value ?? throw new ArgumentNullException(nameof(value)); }
		}

		/// <summary>The current time, in UTC.</summary>
		public abstract DateTime UtcNow { get; }

		private sealed class SystemTimeProvider : TimeProvider
		{
			public override DateTime UtcNow
			{
				get { return DateTime.UtcNow; }
			}
		}
	}
}
