using System.Collections.Generic;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The warning settings: whether warnings are suppressed, and the ids of the messages the user
    /// chose not to see again, by weight.
    /// </summary>
    public partial class WarningProperties
    {
        private static readonly WarningProperties current = new WarningProperties();

        private readonly MessageFilter filter = new MessageFilter();

        /// <summary>
        /// The settings in force.
        /// </summary>
        public static WarningProperties GetCurrentWarningSettings
        {
            get { return current; }
        }

        /// <summary>
        /// Whether no warning is shown at all.
        /// </summary>
        public static bool SuppressAllWarnings { get; set; }

        /// <summary>
        /// The hidden messages of the settings in force.
        /// </summary>
        public static MessageFilter FilteredMessages
        {
            get { return current.filter; }
        }

        /// <summary>
        /// Hides the message from now on in the given settings.
        /// </summary>
        public static void AddMessageID(PriorityLevel level, WarningProperties settings, string messageId)
        {
            List<string> ids = settings.filter.GetValues(level);
            if (!ids.Contains(messageId))
                ids.Add(messageId);
        }

        /// <summary>
        /// The ids of hidden messages, by weight.
        /// </summary>
        public class MessageFilter
        {
            private readonly Dictionary<PriorityLevel, List<string>> ids = new Dictionary<PriorityLevel, List<string>>();

            public List<string> GetValues(PriorityLevel level)
            {
                List<string> values;
                if (!ids.TryGetValue(level, out values))
                {
                    values = new List<string>();
                    ids.Add(level, values);
                }
                return values;
            }
        }
    }
}
