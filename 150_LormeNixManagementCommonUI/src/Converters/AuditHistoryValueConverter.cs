using System.Xml;
using System.Xml.Linq;

namespace LormeNix.Management.Common.UI.Converters
{
    /// <summary>
    /// Shows an audit record's old or new value. A value stored as a serialized business object
    /// (XML) shows as its text; any other value shows as stored, and none as an empty string.
    /// </summary>
    public static class AuditHistoryValueConverter
    {
        public static string FormatAuditValue(string auditValue)
        {
            if (string.IsNullOrWhiteSpace(auditValue))
            {
                return string.Empty;
            }

            if (auditValue.TrimStart().StartsWith("<"))
            {
                try
                {
                    return XElement.Parse(auditValue).Value;
                }
                catch (XmlException)
                {
                }
            }

            return auditValue;
        }
    }
}
