using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

// The MBA attributes the job report (JobQuery) adds as columns when its "IncludeMBAAttributes"
// parameter is set: read by part 323's MBAAttributes, which part 185's model extraction reads too.
namespace LormeNix.Structure.Reporting.Utils
{
    /// <summary>
    /// The MBA attribute definitions and a job folder's attribute values (see MBAAttributes).
    /// </summary>
    public static class MBAAttributeHelper
    {
        /// <summary>
        /// The ids of the defined attributes, in the order the definitions file lists them.
        /// </summary>
        public static IEnumerable<int> AttributeIDs
        {
            get { return MBAAttributes.AttributeIDs; }
        }

        /// <summary>
        /// The attribute's name; its id as text when it is not defined.
        /// </summary>
        public static string GetAttributeName(int attributeID)
        {
            return MBAAttributes.GetAttributeName(attributeID);
        }

        /// <summary>
        /// The attribute's value for the job in the folder; empty when the folder gives none.
        /// </summary>
        public static string GetAttributeValue(string jobFolder, int attributeID)
        {
            return MBAAttributes.GetAttributeValue(jobFolder, attributeID);
        }
    }
}
