/*
 * Holds the console's command metadata. ConsoleCommandInfo keeps a name fixed at construction plus
 * editable summary, description and example text, and sorts by name. ConsoleCommandArgument pairs
 * a name with its values and matches that name against aliases without regard to case.
 */
using System;
using System.Windows.Forms;
using Daldaren.Geometry;
using Daldaren.LicenseSecurity;
using Daldaren.PropertyGridWindow;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.Shared.Structure;

using SwgStageTypes = Daldaren.ApplicationHub.StageTypes;
using Daldaren.Shared.Extrusions;
using Daldaren.Shared.Structure.Visitors;
using Daldaren.Shared.Graphics3D;
using Daldaren.Drawing;
using Daldaren.Common.Structure.ToolKit;
using Daldaren.Common.Materials;


namespace Daldaren.UI
{
    internal class ConsoleCommandInfo : IComparable<ConsoleCommandInfo>
    {
        string name;
        string summary;
        string description;
        string example;

        public string Name { get { return name; } }
        public string Summary { get { return summary; } set { summary = value; } }
        public string Description { get { return description; } set { description = value; } }
        public string Example { get { return example; } set { example = value; } }

        public ConsoleCommandInfo(string commandName)
        {
            this.name = commandName;
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", name, summary);
        }

        #region IComparable<ConsoleCommandInfo> Members
        /// <summary>
        /// string.Compare orders by culture and case, and it places a null name before any other
        /// name.
        /// </summary>
        public int CompareTo(ConsoleCommandInfo other)
        {
            return string.Compare(name, other.name);
        }
        #endregion
    }

    internal class ConsoleCommandArgument
    {
        string name;
        object[] values;

        public string Name { get { return name; } }
        public object[] Values { get { return values; } }

        public ConsoleCommandArgument(string argName, object[] argValues)
        {
            name = argName;
            values = argValues;
        }

        /// <summary>
        /// Returns true on the first alias equal to the name under invariant culture, ignoring
        /// case. Example: name "Verbose" matches MatchName("v", "verbose"). A null or empty name
        /// never matches, and an empty alias list returns false.
        /// </summary>
        public bool MatchName(params string[] matchText)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            for (int i = 0; i < matchText.Length; ++i)
            {
                if (name.Equals(matchText[i], StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }

            return false;
        }

        public override string ToString()
        {
            // A null values array is reported as −1, which keeps it apart from an empty array,
            // reported as 0.
            return string.Format("Name: \"{0}\" - Value Count: {1}", name, values != null ? values.Length : -1);
        }
    }
}
