using System;
using System.Collections.Generic;
using Daldaren.ExpressionParsing;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// A named roofscape or template variable. Its value is the expression its text parses to.
    /// </summary>
    [Serializable]
    public class CommonVariable
    {
        public CommonVariable()
        {
            Properties = new CommonVariableProperties();
        }

        public CommonVariable(CommonVariable source)
        {
            Properties = new CommonVariableProperties(source.Properties);
        }

        public CommonVariableProperties Properties { get; set; }
    }

    [Serializable]
    public class CommonVariableProperties
    {
        public CommonVariableProperties()
        {
        }

        public CommonVariableProperties(CommonVariableProperties source)
        {
            Name = source.Name;
            ValueText = source.ValueText;
        }

        public string Name { get; set; }

        public string ValueText { get; set; }

        /// <summary>
        /// The expression of <see cref="ValueText"/> (parsed again on each read, so it follows the text).
        /// </summary>
        public SimpleExpression Value
        {
            get { return ExpressionParser.CreateExpression(ValueText); }
        }
    }

    /// <summary>
    /// Variables by name. Names match whatever their case ("depthpoint" finds "DepthPoint"); a copy holds
    /// copies of the variables.
    /// </summary>
    [Serializable]
    public class CommonVariableCollection : List<CommonVariable>
    {
        public CommonVariableCollection()
        {
        }

        public CommonVariableCollection(CommonVariableCollection source)
        {
            foreach (CommonVariable variable in source)
                Add(new CommonVariable(variable));
        }

        /// <summary>
        /// The first variable of the name, or null.
        /// </summary>
        public CommonVariable Find(string name)
        {
            return base.Find(v => string.Equals(v.Properties.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
