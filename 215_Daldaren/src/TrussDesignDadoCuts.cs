using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.TrussDesignEngine.Commands;

// What part 324's dado cut commands and handlers read of the truss design entities and the cut's
// properties, with only the members they call.
namespace Daldaren.Entity
{
    public partial class TrussDesignMember
    {
        /// <summary>
        /// The member's bottom (left on a vertical member) and top (right) edges in the elevation:
        /// its outline's edges, moved by the offset (the truss's place in the structure).
        /// </summary>
        public static void GetMemberLines(ITrussMember member, FPoint offset, out LineSeg bottomLineSeg, out LineSeg topLineSeg)
        {
            ChordDadoCuts.EdgeLine(member, false, out Point2D bottomStart, out Point2D bottomEnd);
            ChordDadoCuts.EdgeLine(member, true, out Point2D topStart, out Point2D topEnd);
            bottomLineSeg = new LineSeg(bottomStart.ToStructurePoint(FPoint.NewInstance, offset), bottomEnd.ToStructurePoint(FPoint.NewInstance, offset));
            topLineSeg = new LineSeg(topStart.ToStructurePoint(FPoint.NewInstance, offset), topEnd.ToStructurePoint(FPoint.NewInstance, offset));
        }
    }

    /// <summary>
    /// A joint of a truss design's analog, as an entity of its truss (part 324's dado cut handler
    /// finds the chords a hip member meets through it).
    /// </summary>
    [Serializable]
    public partial class TrussDesignJoint : EntityBase
    {
        public TrussDesignJoint(LormeNix.Analogs.IJoint2 joint)
        {
            Joint = joint;
        }

        public override string EntityName => nameof(TrussDesignJoint);

        public override string EntityTypeName => nameof(TrussDesignJoint);

        public LormeNix.Analogs.IJoint2 Joint { get; }
    }

    /// <summary>
    /// A component of a truss design (a ply, a piece of a girder), holding its members.
    /// </summary>
    [Serializable]
    public class TrussDesignComponent : EntityBase, IEntityParent
    {
        private readonly EntityCollection members = new EntityCollection();

        public override string EntityName => nameof(TrussDesignComponent);

        public override string EntityTypeName => nameof(TrussDesignComponent);

        public override IEnumerable<IEntity> Entities => members;

        public void AddMember(TrussDesignMember member)
        {
            member.Parent = this;
            members.Add(member);
        }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A dado cut's values as the property grid edits them (the cut's proposed values before it
    /// is placed).
    /// </summary>
    public class DadoCutProperties : IDadoCut
    {
        public IList<Point2D> Polygon { get; } = new List<Point2D>();

        public DadoCutEdgePlacement CutEdgePlacement { get; set; }

        public Point2D CutCenter { get; set; }

        public float CutLength { get; set; }

        public float CutDepth { get; set; }

        public float CutOffsetDistance { get; set; }

        public DadoCutOffsetDirection CutOffsetDirection { get; set; }

        /// <summary>Whether the cut's member stands vertical (its edges are then left and right).</summary>
        public bool IsMemberVertical { get; set; }
    }

    /// <summary>
    /// The property grid's dado cut: a new cut's values, or a placed cut's.
    /// </summary>
    public class DisplayDadoCutProperties : DisplayPropertiesBase
    {
        public DisplayDadoCutProperties()
        {
            ContainedProperties = new DadoCutProperties();
        }

        /// <summary>
        /// The values of a placed cut on its member.
        /// </summary>
        public DisplayDadoCutProperties(IDadoCut dadoCut, bool isMemberVertical, ITrussMember member)
        {
            ContainedProperties = new DadoCutProperties
            {
                CutEdgePlacement = dadoCut.CutEdgePlacement,
                CutCenter = dadoCut.CutCenter,
                CutLength = dadoCut.CutLength,
                CutDepth = dadoCut.CutDepth,
                CutOffsetDistance = dadoCut.CutOffsetDistance,
                CutOffsetDirection = dadoCut.CutOffsetDirection,
                IsMemberVertical = isMemberVertical,
            };
            Member = member;
        }

        public DadoCutProperties ContainedProperties { get; }

        /// <summary>The member of a placed cut (none for a new one).</summary>
        public ITrussMember Member { get; }

        /// <summary>Whether the values are those of a cut not yet placed on a chord.</summary>
        public bool CutNotPlaced { get; set; }

        public override string DisplayPropertyName => Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DADO_CUT_NAME);

        public override string DisplayPropertyTypeName => Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DADO_CUT);

        /// <summary>
        /// The deepest cut (inches) a member of the material allows: half the dressed depth of the
        /// nominal lumber size its name gives ("2x4": 3.5 in, so 1.75 in; 8 in and deeper lose
        /// 3/4 in when dressed, smaller sizes 1/2 in); no limit where the name gives no size.
        /// </summary>
        public static float GetMaxDadoDepthBasedOnMember(string materialName)
        {
            Match size = Regex.Match(materialName ?? string.Empty, @"(\d+)\s*[xX]\s*(\d+)");
            if (!size.Success)
            {
                return float.MaxValue;
            }
            float nominal = float.Parse(size.Groups[2].Value);
            return (nominal - (nominal >= 8 ? 0.75f : 0.5f)) / 2f;
        }
    }
}
