using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Entity;
using Daldaren.Geometry;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// A roofscape: the kind of roof area a recognizer finds and templates frame. The entities only hold
    /// and hand it on.
    /// </summary>
    [Serializable]
    public partial class Roofscape : IContainRoofscapeImages, IComparable
    {
        public Roofscape()
        {
        }

        /// <summary>
        /// A copy with its own properties, variables, rules, recognizers and templates (the entities are shared).
        /// </summary>
        public Roofscape(Roofscape source)
        {
            Properties = new RoofscapeProperties(source.Properties);
            foreach (RoofscapeEntity entity in source.Entities)
                Entities.Add(entity);
            Variables = new CommonVariableCollection(source.Variables);
            Rules = new CommonRuleCollection(source.Rules);
            foreach (RoofscapeRecognizer recognizer in source.Recognizers)
                Recognizers.Add(new RoofscapeRecognizer(recognizer));
            foreach (FramingTemplate template in source.Templates)
                Templates.Add(new FramingTemplate(template));
            foreach (RoofscapeParameter parameter in source.Parameters)
                Parameters.Add(new RoofscapeParameter(parameter));
            CopyImage(source, this);
        }

        /// <summary>
        /// The roofscape's name, identity and whether the auto-frame takes it up.
        /// </summary>
        public RoofscapeProperties Properties { get; set; } = new RoofscapeProperties();

        public Guid ID
        {
            get { return Properties.ID; }
        }

        /// <summary>
        /// The rules the lines a recognizer found must keep for the roofscape.
        /// </summary>
        public CommonRuleCollection Rules { get; private set; } = new CommonRuleCollection();

        /// <summary>
        /// The recognizers that find the roofscape, and the templates that frame it.
        /// </summary>
        public List<RoofscapeRecognizer> Recognizers { get; } = new List<RoofscapeRecognizer>();

        public FramingTemplateCollection Templates { get; set; } = new FramingTemplateCollection();

        /// <summary>
        /// The roofscape's named entities (the recognizer's entities it takes up) and its variables.
        /// </summary>
        public RoofscapeEntityCollection Entities { get; } = new RoofscapeEntityCollection();

        public CommonVariableCollection Variables { get; private set; } = new CommonVariableCollection();

        public RoofscapeContainerCollection ImageObjects { get; } = new RoofscapeContainerCollection();

        public LineEndPoint ImageDepthPoint { get; set; }

        public RoofLine ImagePerspectiveLine { get; set; }

        public RectangleF ImageViewRectangle { get; set; }

        public TrussSetGeometricLineCollection ImageRoofLines { get; } = new TrussSetGeometricLineCollection();

        /// <summary>
        /// Roofscapes sort by name (whatever its case).
        /// </summary>
        public int CompareTo(object obj)
        {
            Roofscape other = obj as Roofscape;
            return other == null ? 1 : string.Compare(Properties.Name, other.Properties.Name, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// A roofscape's name, identity (a copy keeps it) and whether the auto-frame takes it up.
    /// </summary>
    [Serializable]
    public class RoofscapeProperties
    {
        public RoofscapeProperties()
        {
        }

        public RoofscapeProperties(RoofscapeProperties source)
        {
            ID = source.ID;
            Name = source.Name;
            IncludeInAutoframe = source.IncludeInAutoframe;
            SequenceNumber = source.SequenceNumber;
        }

        public Guid ID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Where the roofscape stands in its library's order.
        /// </summary>
        public int SequenceNumber { get; set; }

        public string Name { get; set; }

        public bool IncludeInAutoframe { get; set; } = true;
    }

    /// <summary>
    /// The recognizer that found a roofscape from the roof lines. The entities only hold and hand it on.
    /// </summary>
    [Serializable]
    public partial class RoofscapeRecognizer : IContainRoofscapeImages
    {
        public RoofscapeRecognizer()
        {
        }

        /// <summary>
        /// A copy with its own properties, entities, variables and rules.
        /// </summary>
        public RoofscapeRecognizer(RoofscapeRecognizer source)
        {
            Properties = new RoofscapeRecognizerProperties(source.Properties);
            foreach (RoofscapeRecognizerEntity entity in source.Entities)
                Entities.Add(new RoofscapeRecognizerEntity(entity));
            Variables = new CommonVariableCollection(source.Variables);
            Rules = new CommonRuleCollection(source.Rules);
            Roofscape.CopyImage(source, this);
        }

        /// <summary>
        /// The recognizer's name, whether it is its roofscape's default and whether the auto-frame
        /// takes it up.
        /// </summary>
        public RoofscapeRecognizerProperties Properties { get; set; } = new RoofscapeRecognizerProperties();

        /// <summary>
        /// The lines the recognizer looks for (by name and kind), its variables and the rules the lines
        /// found must keep.
        /// </summary>
        public RoofscapeRecognizerEntityCollection Entities { get; } = new RoofscapeRecognizerEntityCollection();

        public CommonVariableCollection Variables { get; private set; } = new CommonVariableCollection();

        public CommonRuleCollection Rules { get; private set; } = new CommonRuleCollection();

        public RoofscapeContainerCollection ImageObjects { get; } = new RoofscapeContainerCollection();

        public LineEndPoint ImageDepthPoint { get; set; }

        public RoofLine ImagePerspectiveLine { get; set; }

        public RectangleF ImageViewRectangle { get; set; }

        public TrussSetGeometricLineCollection ImageRoofLines { get; } = new TrussSetGeometricLineCollection();
    }

    [Serializable]
    public class RoofscapeRecognizerProperties
    {
        public RoofscapeRecognizerProperties()
        {
        }

        public RoofscapeRecognizerProperties(RoofscapeRecognizerProperties source)
        {
            Name = source.Name;
            DefaultRecognizer = source.DefaultRecognizer;
            IncludeInAutoframe = source.IncludeInAutoframe;
        }

        public string Name { get; set; }

        public bool DefaultRecognizer { get; set; }

        public bool IncludeInAutoframe { get; set; } = true;
    }

    /// <summary>
    /// What a roofscape or recognizer shows in its preview image: the objects its names resolve to, the
    /// point and line the image is seen from, the rectangle shown and the roof lines.
    /// </summary>
    public interface IContainRoofscapeImages
    {
        RoofscapeContainerCollection ImageObjects { get; }

        LineEndPoint ImageDepthPoint { get; set; }

        RoofLine ImagePerspectiveLine { get; set; }

        RectangleF ImageViewRectangle { get; set; }

        TrussSetGeometricLineCollection ImageRoofLines { get; }
    }

    /// <summary>
    /// The kinds of line a recognizer entity stands for. A roof line's kind is matched to them by number
    /// (part 088: "(int)line.LineType == (int)entity.EntityType", and the lines a recognizer looks for
    /// are made with its entities' kinds), so each has the number of the roof line kind of its name.
    /// </summary>
    public enum TrussEntityType
    {
        Vertex = RoofLineType.Vertex,
        Line = RoofLineType.Line,
        ConvexVertical = RoofLineType.ConvexVertical,
        ExplicitHorizontal = RoofLineType.ExplicitHorizontal,
        ConcaveSloped = RoofLineType.ConcaveSloped,
        EveEdge = RoofLineType.EveEdge,
        FlatRoof = RoofLineType.FlatRoof
    }

    /// <summary>
    /// A line a recognizer looks for: its name in the rules ("v1"), the name shown, its kind, and whether
    /// a line it found may be taken again by the auto-frame.
    /// </summary>
    [Serializable]
    public class RoofscapeRecognizerEntity
    {
        public RoofscapeRecognizerEntity()
        {
        }

        public RoofscapeRecognizerEntity(RoofscapeRecognizerEntity source)
        {
            Properties = new RoofscapeRecognizerEntityProperties
            {
                Name = source.Properties.Name,
                DisplayName = source.Properties.DisplayName,
                EntityType = source.Properties.EntityType,
                ReuseInAutoframe = source.Properties.ReuseInAutoframe
            };
        }

        public RoofscapeRecognizerEntityProperties Properties { get; set; } = new RoofscapeRecognizerEntityProperties();
    }

    [Serializable]
    public class RoofscapeRecognizerEntityProperties
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public TrussEntityType EntityType { get; set; }

        public bool ReuseInAutoframe { get; set; }
    }

    /// <summary>
    /// A recognizer's entities by name (names match whatever their case).
    /// </summary>
    [Serializable]
    public partial class RoofscapeRecognizerEntityCollection : CollectionBase
    {
        public RoofscapeRecognizerEntity this[int index]
        {
            get { return (RoofscapeRecognizerEntity)List[index]; }
        }

        public int Add(RoofscapeRecognizerEntity entity)
        {
            return List.Add(entity);
        }

        /// <summary>
        /// The entity of the name, or null.
        /// </summary>
        public RoofscapeRecognizerEntity Find(string name)
        {
            foreach (RoofscapeRecognizerEntity entity in List)
            {
                if (string.Equals(entity.Properties.Name, name, StringComparison.OrdinalIgnoreCase))
                    return entity;
            }
            return null;
        }

        /// <summary>
        /// The number of entities of the kind.
        /// </summary>
        public int TypeCount(TrussEntityType type)
        {
            return EntityNamesByType(type).Length;
        }

        /// <summary>
        /// The names of the entities of the kind, in order.
        /// </summary>
        public string[] EntityNamesByType(TrussEntityType type)
        {
            ArrayList names = new ArrayList();
            foreach (RoofscapeRecognizerEntity entity in List)
            {
                if (entity.Properties.EntityType == type)
                    names.Add(entity.Properties.Name);
            }
            return (string[])names.ToArray(typeof(string));
        }

        /// <summary>
        /// The first name of an entity of the kind that is not among those given out already, or null.
        /// </summary>
        public string GetUniqueNameByType(ArrayList usedNames, TrussEntityType type)
        {
            foreach (string name in EntityNamesByType(type))
            {
                if (!usedNames.Contains(name))
                    return name;
            }
            return null;
        }
    }

    /// <summary>
    /// An entity of a roofscape: the name of the recognizer entity it stands for.
    /// </summary>
    [Serializable]
    public class RoofscapeEntity
    {
        public RoofscapeEntityProperties Properties { get; set; } = new RoofscapeEntityProperties();
    }

    [Serializable]
    public class RoofscapeEntityProperties
    {
        public string Name { get; set; }
    }

    [Serializable]
    public class RoofscapeEntityCollection : CollectionBase
    {
        public RoofscapeEntity this[int index]
        {
            get { return (RoofscapeEntity)List[index]; }
        }

        public int Add(RoofscapeEntity entity)
        {
            return List.Add(entity);
        }
    }

    /// <summary>
    /// A point a variable names at the end of a roof line.
    /// </summary>
    [Serializable]
    public class LineEndPoint
    {
        public float X { get; set; }

        public float Y { get; set; }

        /// <summary>
        /// Its height (part 088 traces a point variable's three coordinates).
        /// </summary>
        public float Z { get; set; }
    }

    /// <summary>
    /// A roof line of the roofscape, in 3D.
    /// </summary>
    [Serializable]
    public class RoofLine
    {
        public RoofLine(LineSeg3D segment)
        {
            Segment = segment;
        }

        public LineSeg3D Segment { get; private set; }

        /// <summary>
        /// The line seen in plan.
        /// </summary>
        public LineSeg ToLineSeg2D
        {
            get { return new LineSeg(Segment.StartPoint.Point2D(), Segment.EndPoint.Point2D()); }
        }

        /// <summary>
        /// The line in 3D (a copy of its segment).
        /// </summary>
        public LineSeg3D ToLineSeg3D
        {
            get { return new LineSeg3D(Segment); }
        }
    }

    /// <summary>
    /// A line a variable names: a roof line of the roofscape.
    /// </summary>
    [Serializable]
    public class CommonLine
    {
        public CommonLine(RoofLine line)
        {
            Line = line;
        }

        public RoofLine Line { get; private set; }
    }
}
