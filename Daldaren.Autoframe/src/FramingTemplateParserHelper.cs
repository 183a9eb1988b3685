using System;
using System.Collections.Generic;
using System.Reflection;
using Daldaren.Entity;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// The vocabulary of framing template, recognizer and roofscape expressions: the general maths and
    /// comparisons, "if(condition, then, else)", the names of the current items (ExpressionParser.Items: roof lines, variables,
    /// template entities and what they made; "ridge.FirstTruss" is an item of its own), a member of an
    /// item or of its value after a dot ("v1.end", "ridge.FirstTruss.Truss"), and the display names of
    /// the settings' kinds (justifications, end cuts, set-downs, beam ends, overlap resolutions, ...).
    /// </summary>
    public class FramingTemplateParserHelper : GeneralMathParserHelper
    {
        public override bool GetTertiaryFunction(string text, SimpleExpression s1, SimpleExpression s2, SimpleExpression s3, out object function)
        {
            if (string.Equals(text, IFExpression.Identifier, StringComparison.OrdinalIgnoreCase))
            {
                function = new IFExpression(s1, s2, s3);
                return true;
            }
            return base.GetTertiaryFunction(text, s1, s2, s3, out function);
        }

        /// <summary>
        /// The kinds whose values the template's settings read (part 088 casts their values to them).
        /// </summary>
        private static readonly List<Type> SettingKinds = new List<Type>
        {
            typeof(JustificationType),
            typeof(Daldaren.Shared.DisplayProperties.TrussProperties.TrussEndCut),
            typeof(TrussEndCut),
            typeof(BeamOverhang),
            typeof(BeamEndTermination),
            typeof(OverlapResolutionType),
            typeof(SetdownType),
            typeof(SetdownInfo.SetdownMethod),
            typeof(SetdownInfo.ChordExtension),
            typeof(OffsetMethods),
            typeof(LedgerOffsetDirection),
            typeof(LayinGableProfileMethods),
            typeof(InfillMethods),
            typeof(Daldaren.ServiceInterfaces.FabricatedType),
            typeof(RepeaterEndingType),
            typeof(EndpointCalculationType),
            typeof(RoofLineType)
        };

        public override bool GetPredefinedValue(string text, out object value)
        {
            if (base.GetPredefinedValue(text, out value))
                return true;

            // An item of the whole name ("ridge.FirstTruss"), else the longest leading item name and
            // the members after it ("v1.end": the item v1, its member end).
            if (ExpressionParser.Items.Find(text) != null)
            {
                value = new FramingTemplateItemExpression(text, new string[0]);
                return true;
            }
            int dot = text.LastIndexOf('.');
            while (dot > 0)
            {
                string itemName = text.Substring(0, dot);
                if (ExpressionParser.Items.Find(itemName) != null)
                {
                    value = new FramingTemplateItemExpression(itemName, text.Substring(dot + 1).Split('.'));
                    return true;
                }
                dot = itemName.LastIndexOf('.');
            }

            Enum enumValue;
            if (IsEnumValue(text, SettingKinds, out enumValue))
            {
                value = new FramingTemplateValueExpression(enumValue);
                return true;
            }
            value = null;
            return false;
        }
    }

    /// <summary>
    /// An expression of a fixed value (a kind's value the text named).
    /// </summary>
    [Serializable]
    public class FramingTemplateValueExpression : FramingTemplateExpressionBase
    {
        private readonly object value;

        public FramingTemplateValueExpression(object value)
        {
            this.value = value;
        }

        public override object Value
        {
            get { return value; }
        }

        public override string GetTraceLogString()
        {
            return value == null ? string.Empty : value.ToString();
        }
    }

    /// <summary>
    /// An expression naming an item, perhaps with members after it: the item is looked up when the
    /// expression is read (so it reads what the name stands for then), and each member is read of the
    /// item, else of the value reached so far.
    /// </summary>
    [Serializable]
    public class FramingTemplateItemExpression : FramingTemplateExpressionBase
    {
        public FramingTemplateItemExpression(string itemName, string[] members)
        {
            ItemName = itemName;
            Members = members;
        }

        public string ItemName { get; }

        public string[] Members { get; }

        public override object Value
        {
            get
            {
                BaseEntity item = ExpressionParser.Items.Find(ItemName);
                if (item == null)
                    return null;
                object holder = item;
                object current = ItemValue(item);
                foreach (string member in Members)
                {
                    object next;
                    if (!ReadMember(holder, member, out next) && !ReadMember(current, member, out next))
                        return null;
                    current = next is BaseEntity ? ItemValue((BaseEntity)next) : next;
                    holder = next;
                }
                return Normalize(current);
            }
        }

        public override string GetTraceLogString()
        {
            return Members.Length == 0 ? ItemName : ItemName + "." + string.Join(".", Members);
        }

        /// <summary>
        /// An item's value: a value item's own, a template entity's entity, else the item.
        /// </summary>
        private static object ItemValue(BaseEntity item)
        {
            if (item is CommonBaseEntity)
                return ((CommonBaseEntity)item).Value;
            if (item is FramingTemplateEntityEntity)
                return ((FramingTemplateEntityEntity)item).FramingTemplateEntity;
            return item;
        }

        /// <summary>
        /// A public property of the object of the name, whatever its case.
        /// </summary>
        private static bool ReadMember(object target, string member, out object value)
        {
            value = null;
            if (target == null || string.IsNullOrEmpty(member))
                return false;
            foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && string.Equals(property.Name, member, StringComparison.OrdinalIgnoreCase))
                {
                    value = property.GetValue(target, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whole numbers are read as numbers of the expressions (doubles), so they add and compare.
        /// </summary>
        private static object Normalize(object value)
        {
            if (value is int || value is long || value is short || value is decimal)
                return Convert.ToDouble(value);
            return value;
        }
    }

    /// <summary>
    /// Template expressions compare points and lines as well as numbers: two points are equal within
    /// the distance tolerance ("v1.end=h1.start"), two roof lines when their ends are, two kinds'
    /// values when they are the same value, two objects when they are one.
    /// </summary>
    [Serializable]
    public abstract class FramingTemplateExpressionBase : SimpleExpression
    {
        public override object IsEqual(object obj)
        {
            object mine = Value;
            object other = obj is SimpleExpression ? ((SimpleExpression)obj).Value : obj;
            Point3D p1 = AsPoint(mine);
            Point3D p2 = AsPoint(other);
            if (p1 != null && p2 != null)
                return p1.Distance(p2) < Tolerance;
            LineSeg3D s1 = AsSegment(mine);
            LineSeg3D s2 = AsSegment(other);
            if (s1 != null && s2 != null)
                return (s1[0].Distance(s2[0]) < Tolerance && s1[1].Distance(s2[1]) < Tolerance)
                    || (s1[0].Distance(s2[1]) < Tolerance && s1[1].Distance(s2[0]) < Tolerance);
            if (mine is Enum || other is Enum)
                return Equals(mine, other) || (mine != null && other != null && string.Equals(mine.ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase));
            if (mine != null && !(mine is float) && !(mine is double) && !(mine is bool) && !(mine is string))
                return ReferenceEquals(mine, other) || Equals(mine, other);
            return base.IsEqual(obj);
        }

        private static Point3D AsPoint(object value)
        {
            if (value is Point3D)
                return (Point3D)value;
            if (value is LineEndPoint)
            {
                LineEndPoint point = (LineEndPoint)value;
                return new Point3D(point.X, point.Y, point.Z);
            }
            return null;
        }

        private static LineSeg3D AsSegment(object value)
        {
            if (value is LineSeg3D)
                return (LineSeg3D)value;
            if (value is RoofLine)
                return ((RoofLine)value).Segment;
            return null;
        }
    }
}
