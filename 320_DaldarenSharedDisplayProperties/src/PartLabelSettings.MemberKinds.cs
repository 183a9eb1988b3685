using System.Collections.Generic;
using Daldaren.Member;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The per-kind member label settings of a wall's part labels: a member kind is labelled in
    /// the elevation (part 204's material list labels) only when it has its own settings.
    /// </summary>
    public partial class PartLabelSettings
    {
        private Dictionary<MemberType, MemberTypeLabelProperties> memberLabelProperties;

        /// <summary>The label settings of the member kind, or null when the kind is not labelled.</summary>
        public MemberTypeLabelProperties GetMbrLabelProperties(MemberType type)
        {
            MemberTypeLabelProperties properties = null;
            if (memberLabelProperties != null)
            {
                memberLabelProperties.TryGetValue(type, out properties);
            }
            return properties;
        }

        /// <summary>Gives the member kind its label settings (null: the kind is not labelled).</summary>
        public void SetMbrLabelProperties(MemberType type, MemberTypeLabelProperties properties)
        {
            if (memberLabelProperties == null)
            {
                memberLabelProperties = new Dictionary<MemberType, MemberTypeLabelProperties>();
            }
            if (properties == null)
            {
                memberLabelProperties.Remove(type);
            }
            else
            {
                memberLabelProperties[type] = properties;
            }
        }
    }
}
