using System;

namespace LormeNix.DatabaseBuilderAPI
{
    /// <summary>
    /// Carries one value with an event, such as a line of the builder's log.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    /// <summary>
    /// A stage of the builder's work and how far the work has come.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(string progressText, int percentComplete)
        {
            ProgressText = progressText;
            PercentComplete = percentComplete;
        }

        public string ProgressText { get; }

        public int PercentComplete { get; }
    }
}
