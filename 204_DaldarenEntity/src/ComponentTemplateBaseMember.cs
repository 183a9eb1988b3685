using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A member of a custom component template (a single member, cripple, header or rough
    /// opening): the links that place it on its template's lines and on the other members, and the
    /// polygons it is built into from them. Each kind says how its links resolve, mirror and are
    /// redefined, and builds its polygons. Written from its callers (the template members and the
    /// custom component pieces built from them).
    /// </summary>
    [Serializable]
    public abstract class ComponentTemplateBaseMember : EntityBase, ICustomComponentTemplateMember, ISerializable
    {
        private Dictionary<Enum, SimulatorLink> links = new Dictionary<Enum, SimulatorLink>();

        [NonSerialized]
        private List<Polygon4> fabricatedSimulatorPolys = new List<Polygon4>();

        [NonSerialized]
        private bool preventDrawing;

        protected ComponentTemplateBaseMember()
        {
        }

        /// <summary>
        /// A copy of another member as an entity; each kind copies its own settings and links
        /// (the header and rough opening members do).
        /// </summary>
        protected ComponentTemplateBaseMember(ComponentTemplateBaseMember memToCopy)
            : base(memToCopy)
        {
        }

        #region Links and build state

        /// <summary>
        /// The member's links, by the line of the member each one places.
        /// </summary>
        public Dictionary<Enum, SimulatorLink> Links
        {
            get { return links ?? (links = new Dictionary<Enum, SimulatorLink>()); }
        }

        /// <summary>
        /// The polygons the member was last built into (none before it is built).
        /// </summary>
        public List<Polygon4> FabricatedSimulatorPolys
        {
            get { return fabricatedSimulatorPolys ?? (fabricatedSimulatorPolys = new List<Polygon4>()); }
        }

        /// <summary>
        /// The member's built polygons, as the component pieces read them.
        /// </summary>
        public List<Polygon4> FabricatedPolys
        {
            get { return FabricatedSimulatorPolys; }
        }

        /// <summary>
        /// Whether the member has been built.
        /// </summary>
        public bool HasBuildInformation
        {
            get { return FabricatedSimulatorPolys.Count > 0; }
        }

        /// <summary>
        /// Set while a member's links are being redefined, so it is not drawn half made.
        /// </summary>
        public bool PreventDrawing
        {
            get { return preventDrawing; }
            set { preventDrawing = value; }
        }

        /// <summary>
        /// The template holding the member.
        /// </summary>
        protected ComponentTemplate ParentTemplate
        {
            get { return Parent as ComponentTemplate; }
        }

        /// <summary>
        /// Whether every link of the member leads to lines.
        /// </summary>
        public bool CanMemberBeResolved()
        {
            foreach (SimulatorLink link in Links.Values)
            {
                if (link == null || !link.CanLinkBeResolved)
                {
                    return false;
                }
            }
            return Links.Count > 0;
        }

        /// <summary>
        /// Forgets what the member was built into, so the next build starts again from its links.
        /// </summary>
        public void ResetMember()
        {
            FabricatedSimulatorPolys.Clear();
        }

        /// <summary>
        /// Finds where the line crosses the link's lines: the segment the crossing lies on, or,
        /// when it lies on none, the segment nearest to it. False when the line is parallel to
        /// every segment.
        /// </summary>
        protected static bool FindEqIntersect(List<LineSeg> linkLines, LineEq line, out LineSeg segment, out FPoint intersect)
        {
            segment = null;
            intersect = null;
            float nearest = float.MaxValue;
            if (linkLines == null || line == null)
            {
                return false;
            }
            foreach (LineSeg candidate in linkLines)
            {
                FPoint point;
                if (candidate == null || !new LineEq(candidate).Intersect(line, out point))
                {
                    continue;
                }
                float distance = DistanceToSegment(candidate, point);
                if (distance < nearest)
                {
                    nearest = distance;
                    segment = candidate;
                    intersect = point;
                    if (distance <= Units.ToleranceDistance)
                    {
                        break;
                    }
                }
            }
            return segment != null;
        }

        private static float DistanceToSegment(LineSeg segment, FPoint point)
        {
            float dx = segment[1].X - segment[0].X;
            float dy = segment[1].Y - segment[0].Y;
            float lengthSq = dx * dx + dy * dy;
            float t = lengthSq <= 0f ? 0f : ((point.X - segment[0].X) * dx + (point.Y - segment[0].Y) * dy) / lengthSq;
            t = Math.Max(0f, Math.Min(1f, t));
            float x = segment[0].X + t * dx - point.X;
            float y = segment[0].Y + t * dy - point.Y;
            return (float)Math.Sqrt(x * x + y * y);
        }

        #endregion

        #region What each kind of member says

        public abstract ICustomComponentMemberProperties ComponentProperties { get; internal set; }

        /// <summary>
        /// The builder line category the member is drawn in.
        /// </summary>
        public abstract BuilderLineID ColorLineID { get; }

        /// <summary>
        /// The builder line category whose switch shows or hides the member.
        /// </summary>
        protected virtual BuilderLineID MaskLineID
        {
            get { return ColorLineID; }
        }

        public abstract Dictionary<Enum, FPoint> RedefineCenterPoints { get; }

        public abstract bool FabricateSimulatorMember(bool inWall, LormeNix.Utilities.IFacilityAccessor facilityAccessor);

        public abstract IDisplayInSimulatorMember CloneMember();

        public abstract DisplayPropertiesBase DisplayProperties { get; set; }

        /// <summary>
        /// The lines of the member a link of the qualifier is made to.
        /// </summary>
        public abstract List<LineSeg> ResolveLink(Enum linkType);

        /// <summary>
        /// The qualifier a link becomes when the member is mirrored across; false when it stays.
        /// </summary>
        public abstract bool HorizontalMirroredLink(Enum originalLink, out Enum newLink);

        public abstract List<HighlightInSimulator> PossibleHighlight { get; }

        public abstract bool SwitchOffsetDirection(Enum linkType);

        internal abstract bool ApplyProperties(ICustomComponentMemberProperties props);

        protected abstract bool EquivalentProperties(ComponentTemplateBaseMember memToCheck);

        /// <summary>
        /// Whether the link's line must stay vertical while it is dragged.
        /// </summary>
        public virtual bool LineConstraintIsVertical(Enum linkChecking)
        {
            return false;
        }

        public abstract bool RedefineLine(Enum linkToDefine, SimulatorLink newLine);

        public abstract SimulatorLink GetCurrentLink(Enum linkToGet);

        public abstract List<SimulatorLink> GetUnlinkableLines(Enum linkGetting);

        /// <summary>
        /// Whether the user may delete the member from its template (a defined opening may not).
        /// </summary>
        public virtual bool CanDelete
        {
            get { return true; }
        }

        /// <summary>
        /// The text of the member's label in the plan view: its name.
        /// </summary>
        public virtual string GetPlanViewLabelString()
        {
            return EntityName;
        }

        /// <summary>
        /// The label settings the member's label takes in the view (none: a kind with a label names
        /// its own).
        /// </summary>
        public virtual Type LabelTypeSettings(ViewType view)
        {
            return null;
        }

        /// <summary>
        /// The switch that shows or hides the member's label in the view: the member's own line.
        /// </summary>
        public virtual Mask GetLabelSwitchMask(ViewType view, IWoodWall parentWall)
        {
            return Types.MaskDetail(FamilyType.Custom, MaskLineID);
        }

        /// <summary>
        /// Takes the text and lock of the label's new settings where they differ.
        /// </summary>
        public virtual void LabelPropertyChanged(ILabel currentLabel, ILabelProperties newLabelProperties)
        {
            if (currentLabel.Text != newLabelProperties.Text)
            {
                currentLabel.Text = newLabelProperties.Text;
            }
            if (currentLabel.LockedFlag != newLabelProperties.LockedFlag)
            {
                currentLabel.LockedFlag = newLabelProperties.LockedFlag;
            }
        }

        /// <summary>
        /// Mirrors the member across: it forgets its polygons and is built again from its links,
        /// whose lines the template has mirrored.
        /// </summary>
        public virtual void MirrorMember()
        {
            ResetMember();
        }

        #endregion

        #region ICustomComponentTemplateMember, IDisplayInSimulatorMember

        /// <summary>
        /// Whether the other is a member of the same kind with settings that make the same member.
        /// </summary>
        public bool EquivalentMember(IDisplayInSimulatorMember memToCompare)
        {
            ComponentTemplateBaseMember other = memToCompare as ComponentTemplateBaseMember;
            return other != null && other.GetType() == GetType() && EquivalentProperties(other);
        }

        /// <summary>
        /// Whether one of the member's links is to the entity.
        /// </summary>
        public bool DependsOn(IEntity entity)
        {
            foreach (SimulatorLink link in Links.Values)
            {
                if (link != null && link.LinkedEntity == entity)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Two members may clash unless one is placed on the other.
        /// </summary>
        public bool CanMembersInterfere(IDisplayInSimulatorMember other)
        {
            return other != null && other != this && !DependsOn(other) && !other.DependsOn(this);
        }

        public List<PolygonN> InterferenceDetectionPolys
        {
            get
            {
                List<PolygonN> polys = new List<PolygonN>();
                foreach (Polygon4 poly in FabricatedSimulatorPolys)
                {
                    polys.Add(new PolygonN(poly));
                }
                return polys;
            }
        }

        #endregion

        #region ISerializable

        protected ComponentTemplateBaseMember(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
