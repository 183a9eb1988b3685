using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// A wood wall member's sides, ends, extents and the parts of the wall that hold it, as the
    /// wall's components, dimensions, notching and interference checks read them. The outline is
    /// made (Create) as start-left, end-left, end-right, start-right in the wall's elevation frame,
    /// left being to the left of the member's direction from its start to its end; moving it into
    /// another wall's frame keeps that order.
    /// </summary>
    public partial class WoodWallMember
    {
        /// <summary>The component that holds the member (a plate row, a stud component, an opening, ...).</summary>
        public WoodWallComponentEntity ParentComponent
        {
            get { return Parent as WoodWallComponentEntity; }
        }

        /// <summary>The wall the member stands in.</summary>
        public IWall ParentWall
        {
            get { return FindParent<IWall>(); }
        }

        /// <summary>The kind of member its settings make it.</summary>
        public MemberType GetMemberType()
        {
            return Type;
        }


        /// <summary>The member's start cut, from its left side to its right side.</summary>
        public LineSeg StartSegment
        {
            get { return new LineSeg(LeftSegment.StartPoint, RightSegment.StartPoint); }
        }

        /// <summary>The member's end cut, from its left side to its right side.</summary>
        public LineSeg EndSegment
        {
            get { return new LineSeg(LeftSegment.EndPoint, RightSegment.EndPoint); }
        }


        /// <summary>The line through the member's middle along its length.</summary>
        public LineEq CenterLine
        {
            get { return new LineEq(CenterSegment); }
        }

        /// <summary>The height of the outline's highest point.</summary>
        public float TopHeight
        {
            get { return Poly.Top(); }
        }

        /// <summary>The member's outline as elevation regions (the interference checks and trims work on these).</summary>
        public Region2DCollection Regions
        {
            get { return new Region2DCollection(Poly); }
        }

        /// <summary>The outline in the wall's own elevation frame.</summary>
        public PolygonN PolyLocal
        {
            get { return Poly; }
        }

        /// <summary>How far along the wall the member starts and ends.</summary>
        public void Extents(out float start, out float end)
        {
            XExtents(out start, out end);
        }


        /// <summary>The member's width in elevation: its fabrication width.</summary>
        public float Width
        {
            get { return FabricationWidth; }
        }

        /// <summary>The member's length for estimating: its longest side.</summary>
        public float EstimatedLength
        {
            get { return LongestLength(); }
        }

        /// <summary>A member left loose is not fastened to the framing (a strap also when on a ledger board).</summary>
        public bool IsLooseMember
        {
            get { return Properties != null && Properties.Attachment == Attachment.Loose; }
        }

        /// <summary>The label that tags the member with its design (its material list callout), when the wall made one.</summary>
        [System.NonSerialized]
        private ILabel designTagLabel;

        public ILabel DesignTagLabel
        {
            get { return designTagLabel; }
            set { designTagLabel = value; }
        }

        /// <summary>Whether the member reaches the wall's primary face, and its secondary face: it is set in
        /// from its fabrication side by its offset and is as deep as its fabrication depth.</summary>
        public bool TouchesPrimarySide
        {
            get { return Properties.FabricateFromPrimarySide ? TouchesFabricationSide : TouchesFarSide; }
        }

        public bool TouchesSecondarySide
        {
            get { return Properties.FabricateFromPrimarySide ? TouchesFarSide : TouchesFabricationSide; }
        }

        private bool TouchesFabricationSide
        {
            get { return Properties.OffsetFromFabricationSide <= Units.ToleranceDistance; }
        }

        /// <summary>The member in the wall's plan: its span along the wall, and across the wall from its
        /// offset off its fabrication face as deep as it is fabricated (y runs from the primary face,
        /// at 0, to the secondary one, at the wall's thickness).</summary>
        public PolygonN LocalPlanPolygon
        {
            get
            {
                if (givenPlanPolygon != null)
                {
                    return givenPlanPolygon;
                }
                float near = Properties.OffsetFromFabricationSide;
                if (!Properties.FabricateFromPrimarySide)
                {
                    float thickness = ParentWall != null ? ParentWall.Thickness : near + FabricationDepth;
                    near = thickness - near - FabricationDepth;
                }
                float far = near + FabricationDepth;
                return new PolygonN(new FPoint(SmallestX, near), new FPoint(GreatestX, near), new FPoint(GreatestX, far), new FPoint(SmallestX, far));
            }
        }

        /// <summary>The member's plan outline in the wall's own frame (LocalPlanPolygon); the wall's
        /// plan view transformer places it in the plan.</summary>
        public override PolygonN GetPlanPoly()
        {
            return LocalPlanPolygon;
        }

        private bool TouchesFarSide
        {
            get
            {
                CommonWall wall = ParentWall as CommonWall;
                return wall != null && Properties.OffsetFromFabricationSide + FabricationDepth >= wall.Thickness - Units.ToleranceDistance;
            }
        }

        /// <summary>Cuts the member's start (or its end) to the line, its outline sliding along it.</summary>
        public bool TrimToLine(LineEq line, bool trimStart)
        {
            return ExtendToLine(line, trimStart ? HitTestDetail.End.Beginning : HitTestDetail.End.End);
        }

        /// <summary>Takes the member out of the component that holds it; false when nothing holds it.</summary>
        public override bool Delete()
        {
            return RemoveFromParentContainer();
        }

    }
}
