using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ExpressionParsing;
using Daldaren.Security;

namespace Daldaren.Autoframe
{
    public partial class Roofscape
    {
        /// <summary>
        /// The roofscape's parameters: conditions on the lines found, each naming the template to take
        /// by default and variable defaults (part 088 takes the first, in their order, whose condition
        /// holds).
        /// </summary>
        public RoofscapeParameterCollection Parameters { get; private set; } = new RoofscapeParameterCollection();

        /// <summary>
        /// The templates the licence allows: those whose licensed options the licence holds all of.
        /// </summary>
        public FramingTemplateCollection LicensedTemplates
        {
            get
            {
                FramingTemplateCollection licensed = new FramingTemplateCollection();
                licensed.AddRange(Templates.Where(template => template.Properties.IsLicensed));
                return licensed;
            }
        }

        /// <summary>
        /// Gives the target the source's preview image (its objects are shared).
        /// </summary>
        internal static void CopyImage(IContainRoofscapeImages source, IContainRoofscapeImages target)
        {
            target.ImageObjects.Clear();
            foreach (RoofscapeContainerBase item in source.ImageObjects)
                target.ImageObjects.Add(item);
            target.ImageDepthPoint = source.ImageDepthPoint;
            target.ImagePerspectiveLine = source.ImagePerspectiveLine;
            target.ImageViewRectangle = source.ImageViewRectangle;
            target.ImageRoofLines.Clear();
            target.ImageRoofLines.AddRange(source.ImageRoofLines);
        }
    }

    public partial class FramingTemplate : IComparable
    {
        /// <summary>
        /// Templates sort by name (whatever its case), as a roofscape lists them.
        /// </summary>
        public int CompareTo(object obj)
        {
            FramingTemplate other = obj as FramingTemplate;
            return other == null ? 1 : string.Compare(Properties.Name, other.Properties.Name, StringComparison.OrdinalIgnoreCase);
        }
    }

    public partial class FramingTemplateProperties
    {
        /// <summary>
        /// The licensed options the template needs (none: a template of the auto-frame itself, whose
        /// commands its own licence gates).
        /// </summary>
        public List<LicenseCategory> RequiredLicenses { get; private set; } = new List<LicenseCategory>();

        /// <summary>
        /// Whether the licence holds every option the template needs.
        /// </summary>
        public bool IsLicensed
        {
            get { return RequiredLicenses.All(SecurityChecker.IsOptionSelected); }
        }
    }

    /// <summary>
    /// A roofscape parameter: a condition (an expression of the parser's items) and, where it holds, the
    /// name of the template to take by default and defaults of the roofscape's and the framing set's
    /// variables. Parameters sort by their sequence number.
    /// </summary>
    [Serializable]
    public class RoofscapeParameter : IComparable<RoofscapeParameter>
    {
        public RoofscapeParameter()
        {
        }

        public RoofscapeParameter(RoofscapeParameter source)
        {
            Properties = new RoofscapeParameterProperties(source.Properties);
        }

        public RoofscapeParameterProperties Properties { get; set; } = new RoofscapeParameterProperties();

        /// <summary>
        /// Whether the condition reads true now (an empty condition, or one that reads no yes/no or
        /// cannot be read, does not).
        /// </summary>
        public bool Condition
        {
            get
            {
                if (string.IsNullOrEmpty(Properties.ConditionText))
                    return false;
                try
                {
                    SimpleExpression expression = ExpressionParser.CreateExpression(Properties.ConditionText);
                    object value = expression == null ? null : expression.Value;
                    return value is bool && (bool)value;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public int CompareTo(RoofscapeParameter other)
        {
            return other == null ? 1 : Properties.SequenceNumber.CompareTo(other.Properties.SequenceNumber);
        }
    }

    [Serializable]
    public class RoofscapeParameterProperties
    {
        public RoofscapeParameterProperties()
        {
        }

        public RoofscapeParameterProperties(RoofscapeParameterProperties source)
        {
            Name = source.Name;
            SequenceNumber = source.SequenceNumber;
            ConditionText = source.ConditionText;
            ChosenTemplate = source.ChosenTemplate;
            foreach (RoofscapeParameterDefault item in source.RoofscapeVariableDefaults)
                RoofscapeVariableDefaults.Add(new RoofscapeParameterDefault(item));
            foreach (RoofscapeParameterDefault item in source.FramingSetVariableDefaults)
                FramingSetVariableDefaults.Add(new RoofscapeParameterDefault(item));
        }

        public string Name { get; set; }

        /// <summary>
        /// Where the parameter stands in its roofscape's order.
        /// </summary>
        public int SequenceNumber { get; set; }

        /// <summary>
        /// The condition's expression text.
        /// </summary>
        public string ConditionText { get; set; }

        /// <summary>
        /// The name of the template taken by default where the condition holds.
        /// </summary>
        public string ChosenTemplate { get; set; }

        public List<RoofscapeParameterDefault> RoofscapeVariableDefaults { get; private set; } = new List<RoofscapeParameterDefault>();

        public List<RoofscapeParameterDefault> FramingSetVariableDefaults { get; private set; } = new List<RoofscapeParameterDefault>();
    }

    /// <summary>
    /// A variable's default that a roofscape parameter gives: the variable's settings with the value.
    /// </summary>
    [Serializable]
    public class RoofscapeParameterDefault
    {
        public RoofscapeParameterDefault()
        {
        }

        public RoofscapeParameterDefault(RoofscapeParameterDefault source)
        {
            Properties = new RoofscapeParameterDefaultProperties
            {
                ContainedVariableProps = new CommonVariableProperties(source.Properties.ContainedVariableProps)
            };
        }

        public RoofscapeParameterDefaultProperties Properties { get; set; } = new RoofscapeParameterDefaultProperties();
    }

    [Serializable]
    public class RoofscapeParameterDefaultProperties
    {
        public CommonVariableProperties ContainedVariableProps { get; set; } = new CommonVariableProperties();
    }

    /// <summary>
    /// A roofscape's parameters, in order.
    /// </summary>
    [Serializable]
    public class RoofscapeParameterCollection : List<RoofscapeParameter>
    {
    }
}
