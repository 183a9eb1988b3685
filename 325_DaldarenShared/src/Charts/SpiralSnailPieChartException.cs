using System;

namespace Daldaren.Shared.Charts
{
    /// <summary>
    /// Exception thrown when Spiral Snail Pie Chart operations encounter errors.
    /// </summary>
    [Serializable]
    public class SpiralSnailPieChartException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpiralSnailPieChartException"/> class.
        /// </summary>
        public SpiralSnailPieChartException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpiralSnailPieChartException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public SpiralSnailPieChartException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpiralSnailPieChartException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that caused the current exception.</param>
        public SpiralSnailPieChartException(string message, Exception inner) : base(message, inner)
        {
        }

        #endregion
    }
}
