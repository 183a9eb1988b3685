using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    public static partial class InternalTokenHelper
    {
        /// <summary>
        /// An old file's template (its tokens in the user's form, e.g. &lt;Sequence&gt;) with each
        /// token of the map replaced by the internal constant it stands for, longest first.
        /// </summary>
        public static string ConvertToNewInternal(string oldTemplate, IDictionary<string, string> tokenMap)
        {
            if (string.IsNullOrEmpty(oldTemplate) || tokenMap == null)
                return oldTemplate;
            foreach (KeyValuePair<string, string> token in tokenMap.OrderByDescending(t => t.Key.Length))
            {
                oldTemplate = oldTemplate.Replace(token.Key, token.Value);
            }
            return oldTemplate;
        }
    }

    public abstract partial class LabelSettingsBase
    {
        /// <summary>
        /// The tokens of old files (ExternalLabelingConstants) with the internal constant of the
        /// same name each now stands for (InternalLabelingConstants).
        /// </summary>
        protected virtual IDictionary<string, string> InternalTokenMap
        {
            get
            {
                Dictionary<string, string> map = new Dictionary<string, string>();
                foreach (FieldInfo external in typeof(ExternalLabelingConstants).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    FieldInfo internalToken = typeof(InternalLabelingConstants).GetField(external.Name, BindingFlags.Public | BindingFlags.Static);
                    if (internalToken != null)
                        map[(string)external.GetValue(null)] = (string)internalToken.GetValue(null);
                }
                return map;
            }
        }

        /// <summary>
        /// When an old file is read: its template ("tmpt"), stored in the user's form, is converted
        /// to the internal form. A label setting with more templates converts those too.
        /// </summary>
        protected virtual void UpdateOldTemplate(SerializationInfo info, StreamingContext context)
        {
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == "tmpt" && entry.Value is string oldTemplate)
                    tmpt = InternalTokenHelper.ConvertToNewInternal(oldTemplate, InternalTokenMap);
            }
        }
    }
}
