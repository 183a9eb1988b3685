using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This class supports the processing of the FilterValues placed on the dataset.  FilterValue elements may be dynamic expressions like "=Parameters!Param.Value"
    /// </summary>
    [Serializable]
    public class SettingSelectFromValuesDictionary : Dictionary<string, string>
    {
        #region LocalHelpers
        /// <summary>
        /// Gives the generic names for the filter parameters
        /// </summary>
        public IList<string> Names
        {
            // Returns a snapshot copy of the keys, so changing the list does not change the
            // dictionary.
            get { return new List<string>(Keys); }
        }

        /// <summary>
        /// Generates text that represents only Key=Value in a comma separated list.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Entries are joined as "a=1, b=2" in the dictionary's enumeration order, with no
            // escaping of commas or equals signs.
            bool first = true;
            StringBuilder sb = new StringBuilder();
            foreach(var entry in this)
            {
                if (!first)
                    sb.Append(", ");
                sb.AppendFormat("{0}={1}", entry.Key, entry.Value);
                first = false;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Creates an empty dictionary.
        /// </summary>
        public SettingSelectFromValuesDictionary()
            : base()
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SettingSelectFromValuesDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
