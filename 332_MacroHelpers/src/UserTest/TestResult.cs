using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace MacroHelpers.UserTest
{
    /// <summary>
    /// A result from a running test or test step, holds extra information about the result, e.g. if the test failed, what the error was, test time, etc.
    /// </summary>
    public class TestResult
    {
        private readonly Stopwatch watch;
        private bool success;
        private string errorMessage;

        /// <summary>
        /// Private so every result is made through CreateAndStartTimer and starts timed.
        /// </summary>
        private TestResult()
        {
            watch = new Stopwatch();
        }
        /// <summary>
        /// Returns a test result with the timer started
        /// </summary>
        public static TestResult CreateAndStartTimer()
        {
            TestResult toRet = new TestResult();
            toRet.StartTimer();
            return toRet;
        }

        private void StartTimer()
        {
           watch.Start();
        }

        public void StopTimerAndSetResult(bool result, string errorMessage = null)
        {
            watch.Stop();
            this.Success = result;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// How long the script took to run.
        /// </summary>
        [XmlElement("ElapsedTime")]
        public double ElapsedTime
        {
            // Reading this while the timer runs throws, so a step whose timer is still running
            // cannot be serialized.
            get { if (watch.IsRunning) throw new InvalidOperationException("Called ElapsedTime while the watch is still running."); else return watch.ElapsedMilliseconds / 1000.0; }
            // The empty setter only exists so XmlSerializer will write the property; a loaded
            // value is thrown away.
            set {}
        }

        /// <summary>
        /// Was the test successful or not.
        /// </summary>
        [XmlElement("Success")]
        public bool Success
        {
            get { return success; }
            set { success = value; }
        }
        
        /// <summary>
        /// What was the error that caused the test to fail
        /// </summary>
        [XmlElement("Error")]
        public string ErrorMessage
        {
            get
            {
                // Null is turned into an empty string, so the Error element is always written.
                if (errorMessage == null)
                    errorMessage = string.Empty;
                return errorMessage;
            }
            set { errorMessage = value; }
        }

        /// <summary>
        /// Is the timer still running (implies that we don't have a result for the test [step] yet).
        /// </summary>
        public bool Running { get { return watch.IsRunning; } }
    }
}
