using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.Controls.HelpProvider
{
    /// <summary>
    /// Names the help topic of a window while it is open: from construction until Dispose the given
    /// topic is the current one, after which the topic before it is current again. Overrides nest
    /// (a dialog opened from a dialog), so they are kept as a stack.
    /// </summary>
    public sealed class TopicOverride : IDisposable
    {
        [ThreadStatic]
        private static Stack<string> _topics;

        private bool _disposed;

        public TopicOverride(string topic)
        {
            Topics.Push(topic);
        }

        /// <summary>The help topic of the innermost open override, or null when none is open.</summary>
        public static string CurrentTopic
        {
            get { return Topics.Count == 0 ? null : Topics.Peek(); }
        }

        private static Stack<string> Topics
        {
            get { return _topics ?? (_topics = new Stack<string>()); }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (Topics.Count > 0)
            {
                Topics.Pop();
            }
        }
    }
}
