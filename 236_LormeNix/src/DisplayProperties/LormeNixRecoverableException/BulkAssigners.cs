/*
 * Provides an exception hierarchy built around one required wrapped exception, and the
 * per-property results used by the external property setters. LormeNixRecoverableException keeps
 * the wrapped exception and its innermost stack trace, and its ToString joins the wrapped log and
 * its own log. Results record a display name and an optional error. The collection nests results
 * in a queue, and DequeueResult flattens nested collections in first-in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.DisplayProperties;

namespace LormeNix.DisplayProperties.LormeNixRecoverableException{
    /// <summary>
    /// When an unrecoverable error such as an operating system error has occurred
    /// </summary>
    public class FatalApplicationException : LormeNixRecoverableException {

        /// <summary>
        /// Passes String.Empty as the message, so the text comes from the wrapped exception.
        /// </summary>
        public FatalApplicationException(System.Exception wrappedException)
            : this(String.Empty, wrappedException) {
        }

        public FatalApplicationException(string message, System.Exception wrappedException)
            : base(message, wrappedException) {
        }

    }

}
namespace LormeNix.DisplayProperties.LormeNixRecoverableException{

    /// <summary>
    /// When an object required for the current operation is in an invalid state or not yet instantiated
    /// </summary>
    public class InvalidObjectStateException : LormeNixRecoverableException {

        /// <summary>
        /// Keeps the object that was in a bad state so handlers can inspect it. It may be null.
        /// </summary>
        public object InvalidObject { get; }

        public InvalidObjectStateException(System.Exception wrappedException, object invalidObject)
            : this(String.Empty, wrappedException, invalidObject) {
        }

        public InvalidObjectStateException(string message, System.Exception wrappedException, object invalidObject)
            : base(message, wrappedException) {

            InvalidObject = invalidObject;
        }

    }

}
namespace LormeNix.DisplayProperties.LormeNixRecoverableException{
    using System;
    using System.Linq;
    using System.Diagnostics;
    using System.Linq.Expressions;
    using System.Text;

    /// <summary>
    /// Every constructor requires a wrapped exception. The base is built from the message alone, so
    /// the wrapped exception is not set as InnerException.
    /// </summary>
    public class LormeNixRecoverableException : System.Exception {

        public StackTrace OriginalStackTrace { get; }

        public Exception OriginalException { get; }

        public string AdditionalInfo { set; get; }

        public LormeNixRecoverableException(Exception wrappedException)
            : this(string.Empty, wrappedException) {
        }
 
        public LormeNixRecoverableException(string message, Exception wrappedException) : base(message) {

            // A null wrapped exception throws ArgumentNullException here, so OriginalException is
            // never null afterwards and ToString can use it freely.
            this.OriginalException = wrappedException ?? throw new ArgumentNullException("wrappedException");
            // The trace comes from the innermost exception of the wrapped chain, not from the
            // wrapper itself.
            this.OriginalStackTrace = new StackTrace(wrappedException.GetBaseException());
        }

        public override string ToString() {
            
            // Splitting on each newline character with RemoveEmptyEntries keeps a "\r\n" pair from
            // producing blank lines in either log.
            var lineTerminators = Environment.NewLine.ToCharArray();
            var fullLog = base.ToString();
            string[] fullLogLines = fullLog.Split(lineTerminators, StringSplitOptions.RemoveEmptyEntries);
            string[] startWorkerLog = this.OriginalException.ToString().Split(lineTerminators, StringSplitOptions.RemoveEmptyEntries);
            var processedLog = new StringBuilder(fullLogLines.Length);

            // The wrapped exception's full log is written first, unchanged.
            for (var i = 0; i < startWorkerLog.Length; i++) {
                processedLog.AppendLine(startWorkerLog[i]);
            }

            // Get the originating method from the worker exception log
            var lastLine = startWorkerLog.LastOrDefault();
            int skipCount = 0;

            if (!String.IsNullOrEmpty(lastLine)) {

                // Identify the method where the exception originated
                var match = System.Text.RegularExpressions.Regex.Match(lastLine, @"at\s+(.*?)(?:\s+in\b|$)");
        
                if (match.Success) {
                    string methodName = match.Groups[1].Value.Trim();

                    for (int i = 0; i < fullLogLines.Length; i++) {

                        if (fullLogLines[i].Contains(methodName)) {
                            skipCount = i + 1;
                            break;
                        }

                    }

                }
            }

            // Appends the rest of this exception's own log after the wrapped log.
            for (int i = skipCount; i < fullLogLines.Length; i++) {

                var line = fullLogLines[i];
                processedLog.AppendLine(line);

            }

            return processedLog.ToString();

        }

    }

}
namespace LormeNix.DisplayProperties.Utilities {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    public class ExternalIntegratedPropertiesAssignmentResult {

        public string PropertyDisplayName { get; private set; }
        /// <summary>
        /// Success is computed from Error rather than stored, so any result built without an
        /// exception counts as successful.
        /// </summary>
        public bool Success { get { return Error == null; } }
        public Exception Error { get; private set; }

        public ExternalIntegratedPropertiesAssignmentResult()
            : this(ex: default(Exception), propertyDisplayName: string.Empty)
        {}

        public ExternalIntegratedPropertiesAssignmentResult(Exception ex)
            : this(ex: ex, propertyDisplayName: string.Empty)
        {}

        public ExternalIntegratedPropertiesAssignmentResult(string propertyDisplayName)
            : this(ex: default(Exception), propertyDisplayName: propertyDisplayName)
        {}

        public ExternalIntegratedPropertiesAssignmentResult(Exception ex, string propertyDisplayName) {

            this.Error = ex;
            this.PropertyDisplayName = propertyDisplayName;

        }

        /// <summary>
        /// Lets a bare display name stand for a successful result, for example when enqueueing.
        /// </summary>
        public static implicit operator ExternalIntegratedPropertiesAssignmentResult(string propertyDisplayName) {
            return new ExternalIntegratedPropertiesAssignmentResult(propertyDisplayName: propertyDisplayName);
        }

        /// <summary>
        /// Lets an exception stand for a failed result with an empty display name.
        /// </summary>
        public static implicit operator ExternalIntegratedPropertiesAssignmentResult(Exception ex) {
            return new ExternalIntegratedPropertiesAssignmentResult(ex: ex);
        }

    }

	/// <summary>
	/// Is itself a result with no error, so its own Success is always true whatever the queued
	/// entries hold. It can be enqueued inside another collection to nest batches.
	/// </summary>
	public class ExternalIntegratedPropertiesAssignmentResultCollection : ExternalIntegratedPropertiesAssignmentResult, IEnumerable<ExternalIntegratedPropertiesAssignmentResult> {

        private Queue<ExternalIntegratedPropertiesAssignmentResult> Results;

		public ExternalIntegratedPropertiesAssignmentResultCollection()
            : base() {

            Results = new Queue<ExternalIntegratedPropertiesAssignmentResult>();

        }

        public void EnqueueResult(ExternalIntegratedPropertiesAssignmentResult result) {
            Results.Enqueue(result);
        }

        public ExternalIntegratedPropertiesAssignmentResult DequeueResult() {

            ExternalIntegratedPropertiesAssignmentResult result = null;

            // An empty queue returns null rather than throwing.
            if (Results.Count() == 0) {
                return result;
            }

            // For a queue [collection{r1}, r2], the first call takes r1 from the nested collection
            // and removes it once it is drained. The next call returns r2.
            var firstResult = Results.First() as ExternalIntegratedPropertiesAssignmentResultCollection;

            if (firstResult != null) {

                result = firstResult.DequeueResult();

                if (firstResult.Results.Count() == 0) {
                    Results.Dequeue();
                }

                // A nested collection that yields nothing is skipped by recursing into the rest of
                // the queue, so null means nothing remains to be taken from the front.
                if (result == null && Results.Count > 0) {
                    result = DequeueResult();
                }

            } else if (Results.First() != null) {
                result = Results.Dequeue();
            }

            return result;

        }

        /// <summary>
        /// Enumerates only the top-level entries, so nested collections show up as single items
        /// instead of being flattened. The enumerator reads the live queue, so dequeuing during
        /// enumeration invalidates it.
        /// </summary>
        public IEnumerator<ExternalIntegratedPropertiesAssignmentResult> GetEnumerator() {
            return Results.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }

}
