/*
 * Keeps a bounded queue of error records, each stamped with local time text when it is built. Add
 * enqueues first, then, under a lock, drops the oldest entries until the count is back within the
 * maximum. Enumeration walks the queue's current contents.
 */
using Daldaren.Shared.Logging;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Daldaren.UI.Logging
{
	internal class Error
	{
		public Error()
		{
			TimeStamp = DateTime.Now.ToString();
		}
		public ErrorLevel Severity { get; set; }
		public string CommandName { get; set; }
		public string JobName { get; set; }
		public string ErrorMessage { get; set; }
		public string Description { get; set; }
		public string TimeStamp { get ; set; }
	}

	internal class ErrorLogContainer : IEnumerable<Error>
	{
		private ConcurrentQueue<Error> _errorQueue;
		private int _maxErrors;
		private object _lock = new object();
		public ErrorLogContainer(int containerMax = 500)
		{
			_errorQueue = new ConcurrentQueue<Error>();
			_maxErrors = containerMax;
		}

		public void Add(ErrorLevel severity, string commandName, string jobName, string errorMessage, string errorDesc)
		{
			Add(new Error() { Severity = severity, CommandName = commandName, JobName = jobName, ErrorMessage = errorMessage, Description = errorDesc });
		}

		public void Add(Error error)
		{
			_errorQueue.Enqueue(error);
			lock (_lock)
			{
				Error popOffError;
				// With the default maximum of 500, adding a 501st entry removes only the oldest
				// one. The lock stops concurrent adders from trimming at the same time.
				while (_errorQueue.Count > _maxErrors && _errorQueue.TryDequeue(out popOffError))
				{
				}
			}
		}

		public void Clear()
		{
			// Replaces the queue rather than draining it, so enumerators already taken keep
			// reading the old queue.
			_errorQueue = new ConcurrentQueue<Error>();
		}

		public IEnumerator<Error> GetEnumerator()
		{
			return _errorQueue.GetEnumerator();
		}


		System.Collections.IEnumerator
			 System.Collections.IEnumerable.GetEnumerator()
		{
			return _errorQueue.GetEnumerator();
		}
	}
}
