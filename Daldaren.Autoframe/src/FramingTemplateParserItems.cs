using System;
using Daldaren.Entity;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// An item of the framing template's expressions (ExpressionParser.Items) that stands for a value:
    /// a roof line, a variable, or what a template entity made. An expression naming the item reads its
    /// value, and "name.Member" reads a member of the item or of its value.
    /// </summary>
    public abstract class CommonBaseEntity : BaseEntity
    {
        protected CommonBaseEntity(string name)
            : base(name)
        {
        }

        /// <summary>
        /// The value an expression naming the item reads.
        /// </summary>
        public abstract object Value { get; }
    }

    /// <summary>
    /// A roof line a recognizer found, under the name its recognizer entity gives it ("v1"): its ends,
    /// its kind and the planes on each side of it. Its value is the line in 3D; "v1.start", "v1.end",
    /// "v1.length", "v1.planeref1" read its members.
    /// </summary>
    public class RoofscapeLine : CommonBaseEntity
    {
        public RoofscapeLine(string name)
            : base(name)
        {
        }

        /// <summary>
        /// The item of a named roof line of a truss set (its ends, kind and planes).
        /// </summary>
        public RoofscapeLine(string name, TrussSetGeometricLine line)
            : base(name)
        {
            Start = line.Segment[0];
            End = line.Segment[1];
            Type = line.LineType;
            PlaneRef1 = line.PlaneRef1;
            PlaneRef2 = line.PlaneRef2;
        }

        public Point3D Start { get; set; }

        public Point3D End { get; set; }

        public RoofLineType Type { get; set; }

        public IPlane PlaneRef1 { get; set; }

        public IPlane PlaneRef2 { get; set; }

        public float Length
        {
            get { return Start == null || End == null ? 0f : Start.Distance(End); }
        }

        public override object Value
        {
            get
            {
                if (Start == null || End == null)
                    return null;
                return new RoofLine(new LineSeg3D(Start, End));
            }
        }
    }

    /// <summary>
    /// A roofscape, recognizer or template variable under its name: its value is its expression's
    /// value, read when the expression naming it is evaluated.
    /// </summary>
    public class CommonVariableEntity : CommonBaseEntity
    {
        public CommonVariableEntity(CommonVariable variable)
            : base(variable.Properties.Name ?? string.Empty)
        {
            Variable = variable;
        }

        public CommonVariable Variable { get; }

        public override object Value
        {
            get
            {
                SimpleExpression expression = Variable.Properties.Value;
                return expression == null ? null : expression.Value;
            }
        }
    }

    /// <summary>
    /// A roofscape entity name resolved against the current items (a name such as "v1.planeref1" that
    /// is no item itself): the value it read.
    /// </summary>
    public class ResolvedRoofscapeEntity : CommonBaseEntity
    {
        private readonly object value;

        public ResolvedRoofscapeEntity(string name, object value)
            : base(name)
        {
            this.value = value;
        }

        public override object Value
        {
            get { return value; }
        }
    }

    /// <summary>
    /// What a template entity made, under the name later template expressions read it by (a
    /// fascia, ledger, work line, work point, hip infill or beam); its value is the entity made.
    /// </summary>
    public abstract class FramingTemplateMadeEntity : CommonBaseEntity
    {
        protected FramingTemplateMadeEntity(string name, IEntity entity)
            : base(name)
        {
            Entity = entity;
        }

        public IEntity Entity { get; }

        public override object Value
        {
            get { return Entity; }
        }
    }

    /// <summary>
    /// A truss a template entity made, under "name.FirstTruss", "name.LastTruss" or "name.Truss";
    /// its value is the item itself (part 088 takes its truss from it).
    /// </summary>
    public class FramingTemplateTruss : CommonBaseEntity
    {
        public FramingTemplateTruss(string name, ITruss truss)
            : base(name)
        {
            Truss = truss;
        }

        public ITruss Truss { get; }

        public override object Value
        {
            get { return this; }
        }
    }

    public class FramingTemplateFascia : FramingTemplateMadeEntity
    {
        public FramingTemplateFascia(string name, IEntity fascia)
            : base(name, fascia)
        {
        }
    }

    public class FramingTemplateLedger : FramingTemplateMadeEntity
    {
        public FramingTemplateLedger(string name, IEntity ledger)
            : base(name, ledger)
        {
        }
    }

    public class FramingTemplateWorkLine : FramingTemplateMadeEntity
    {
        public FramingTemplateWorkLine(string name, IEntity workLine)
            : base(name, workLine)
        {
        }
    }

    public class FramingTemplateWorkPoint : FramingTemplateMadeEntity
    {
        public FramingTemplateWorkPoint(string name, IEntity workPoint)
            : base(name, workPoint)
        {
        }
    }

    public class FramingTemplateHipInfill : FramingTemplateMadeEntity
    {
        public FramingTemplateHipInfill(string name, IEntity hipInfill)
            : base(name, hipInfill)
        {
        }
    }

    public class FramingTemplateBeam : FramingTemplateMadeEntity
    {
        public FramingTemplateBeam(string name, IEntity beam)
            : base(name, beam)
        {
        }
    }
}
