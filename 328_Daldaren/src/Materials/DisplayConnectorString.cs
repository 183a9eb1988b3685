using System;

using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Materials
{
    /// <summary>
    /// Names the string that shows a metal connector application (MatCatHelper.ConnectorApplicationName).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class DisplayConnectorString : Attribute
    {
        public DisplayConnectorString(Strings.ID displayID)
        {
            DisplayID = displayID;
        }

        public Strings.ID DisplayID { get; private set; }
    }
}
