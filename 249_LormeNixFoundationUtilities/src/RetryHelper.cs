using System;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>Contains helper functions to repeatedly perform retries.</summary>
	public sealed class RetryHelper
	{
		#region Fields
		/// <summary>The delegate that handles what happens if an exception occurs.</summary>
		private readonly Func<Exception, bool> _handleException;

		/// <summary>The maximum number of tries.</summary>
		private readonly int _maxTryCount;
		#endregion

		#region Constructors
		/// <summary>Initializes a new instance of a <see cref="RetryHelper"/>.</summary>
		/// <param name="handleException">Specifies the method to handle an exception when an exception occurs.</param>
		/// <param name="maxTryCount">Specifies the maximum number of tries.</param>
		public RetryHelper(Func<Exception, bool> handleException, int maxTryCount)
		{
			// The handler decides per exception whether a retry is allowed; returning false
			// rethrows immediately.
			if (handleException == null)
			{
				throw new ArgumentNullException("handleException");
			}
			// At least one attempt is required; a count of 1 means no retries.
			if (maxTryCount < 1)
			{
				throw new ArgumentOutOfRangeException("maxTryCount", maxTryCount, "Must be positive.");
			}
			_handleException = handleException;
			_maxTryCount = maxTryCount;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Executes an action.
		/// When this method succeeds, it returns.
		/// When this method fails (i.e. throws an exception), it is retried.
		/// If this method fails too many times, it throws the most recent exception.
		/// </summary>
		/// <param name="action">The action to take.</param>
		public void Try(Action action)
		{
			// Convert the action delegate to a function whose result we ignore.
			Func<object> function = () =>
			{
				action();
				return null;
			};

			Try(function);
		}

		/// <summary>
		/// Executes a function.
		/// When this method succeeds, it returns.
		/// When this method fails (i.e. throws an exception), it is retried.
		/// If this method fails too many times, it throws the most recent exception.
		/// </summary>
		/// <typeparam name="TResult">Specifies the type which the function returns.</typeparam>
		/// <param name="function">Specifies the function to try and execute.</param>
		/// <returns>Returns a value of type <typeparamref name="TResult"/> as a result of executing the function.</returns>
		public TResult Try<TResult>(Func<TResult> function)
		{
			// Counts total attempts: a count of 3 allows the first call plus two retries.
			int tryCount = _maxTryCount;
			// With each failure, decrement the tryCount.  We swallow the exceptions, but if tryCount <= 0, we rethrow the most recent exception.
			// This method will also throw any non-recoverable exceptions.
			while (true)
			{
				try
				{
					TResult result = function();
					return result;
				}
				catch(Exception e)
				{
					--tryCount;
					// This loop body always throws, so it acts as an if; the handler is not
					// consulted once attempts run out.
					while (tryCount <= 0 || !_handleException(e))
					{
						// A bare throw keeps the original stack trace.
						throw;
					}
				}
			}
		}
		#endregion 
	}
}
