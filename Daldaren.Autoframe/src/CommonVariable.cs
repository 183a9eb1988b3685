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

        /// <summary>
        /// A variable of a copy of the settings given (a roofscape parameter's default).
        /// </summary>
        public CommonVariable(CommonVariableProperties properties)
        {
            Properties = new CommonVariableProperties(properties);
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
            ID = source.ID;
            Name = source.Name;
            Type = source.Type;
            defaultValueText = source.defaultValueText;
            ValueText = source.ValueText;
            fixedValueText = source.fixedValueText;
            IsFixed = source.IsFixed;
            RecalculateAfterUserChange = source.RecalculateAfterUserChange;
        }

        /// <summary>
        /// The variable's identity: a copy keeps it, so a template's copy of a roofscape variable is
        /// found again by it when the two share a name.
        /// </summary>
        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        /// <summary>
        /// What the variable's value is: a line, a point, a number, a length, an angle, text, a
        /// yes/no, a plane, or a collection of recognizer entities (its text names them).
        /// </summary>
        public VariableType Type { get; set; }

        /// <summary>
        /// The variable's expression text. The first text it is given is its default, to which a
        /// reset returns it.
        /// </summary>
        public string ValueText
        {
            get { return valueText; }
            set
            {
                if (defaultValueText == null)
                    defaultValueText = value;
                valueText = value;
            }
        }

        private string valueText;

        private string defaultValueText;

        private string fixedValueText;

        /// <summary>
        /// Whether a value the user changed is kept (fixed) through resets.
        /// </summary>
        public bool IsFixed { get; private set; }

        /// <summary>
        /// Whether the variable takes a value the user enters (for an auto-frame's framing set) and is
        /// worked out again from it.
        /// </summary>
        public bool RecalculateAfterUserChange { get; set; }

        /// <summary>
        /// Keeps the present text as the variable's fixed value.
        /// </summary>
        public void FixChangedValue()
        {
            fixedValueText = ValueText;
            IsFixed = true;
        }

        /// <summary>
        /// Back to the default text, or to the fixed value while the variable is fixed; unfixing first
        /// drops the fixed value, and a forced reset takes the default whether fixed or not.
        /// </summary>
        public void ResetExpression(bool unFix, bool forceReset)
        {
            if (unFix)
            {
                IsFixed = false;
                fixedValueText = null;
            }
            valueText = IsFixed && !forceReset ? fixedValueText : defaultValueText;
        }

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

        /// <summary>
        /// The variable of the identity, or null.
        /// </summary>
        public CommonVariable Find(Guid id)
        {
            return base.Find(v => v.Properties.ID == id);
        }

        /// <summary>
        /// Part 088 reads the variables as a CollectionBase (as the collection was where it was written):
        /// a read view of them as they are at the cast.
        /// </summary>
        public static explicit operator System.Collections.CollectionBase(CommonVariableCollection variables)
        {
            return variables == null ? null : new VariableView(variables);
        }

        private sealed class VariableView : System.Collections.CollectionBase
        {
            public VariableView(IEnumerable<CommonVariable> variables)
            {
                foreach (CommonVariable variable in variables)
                {
                    List.Add(variable);
                }
            }
        }
    }

    /// <summary>
    /// The kinds of value a roofscape or template variable holds.
    /// </summary>
    public enum VariableType
    {
        Numeric,
        Length,
        Angle,
        Text,
        Boolean,
        Point,
        Line,
        Plane,
        Collection
    }
}
