using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A junction template as the simulator shows it and the junction frames from it: its library
    /// settings (name, place, kind), its background (the butted wall's plates, ladder studs and the
    /// butting wall) and its members linked to the background's lines and to each other. The members
    /// are built in the template's own coordinates, moved along the wall by the template's shift;
    /// mirrored, the wall's coordinates are negated. Written from its callers (part 204's junction,
    /// its fabrication template and helper, and the simulator background).
    /// </summary>
    [Serializable]
    public class JunctionSimulatorTemplate : EntityParentBase, IJunctionTemplate, IDisplayInSimulatorContainer, IBaseLinkInSimulator, ISerializable
    {
        private JunctionSimulatorTemplateProperties properties;

        private EntityCollection entities = new EntityCollection();

        private float shift;

        private bool membersMirrored;

        [NonSerialized]
        private List<IEntity> temporaryEntities = new List<IEntity>();

        [NonSerialized]
        private IEntity containingComponentEntity;

        [NonSerialized]
        private HighlightInSimulator currentHighlight;

        public JunctionSimulatorTemplate(JunctionSimulatorTemplateProperties properties)
        {
            this.properties = properties ?? new JunctionSimulatorTemplateProperties(string.Empty);
        }

        /// <summary>A deep copy: the same settings, a copy of the background and of each member, linked alike.</summary>
        public JunctionSimulatorTemplate(JunctionSimulatorTemplate toCopy)
            : base(toCopy)
        {
            properties = toCopy.properties;
            shift = toCopy.shift;
            membersMirrored = toCopy.membersMirrored;
            Dictionary<IEntity, IEntity> copies = new Dictionary<IEntity, IEntity>();
            copies[toCopy] = this;
            foreach (IEntity entity in toCopy.InternalEntities)
            {
                if (toCopy.TemporaryEntities.Contains(entity))
                {
                    continue;
                }
                IEntity copy = null;
                if (entity is JunctionSimulatorBackground)
                {
                    copy = new JunctionSimulatorBackground((JunctionSimulatorBackground)entity);
                }
                else if (entity is JunctionSimulatorTemplateMember)
                {
                    copy = new JunctionSimulatorTemplateMember((JunctionSimulatorTemplateMember)entity);
                }
                if (copy != null)
                {
                    copies[entity] = copy;
                    AddEntity(copy);
                }
            }
            // The copied links point at the copies of the entities they were made to.
            foreach (JunctionSimulatorTemplateMember member in Members)
            {
                foreach (SimulatorLink link in member.Links.Values)
                {
                    IEntity copy;
                    if (link != null && link.LinkedEntity != null && copies.TryGetValue(link.LinkedEntity, out copy))
                    {
                        link.LinkedEntity = copy;
                    }
                }
            }
        }

        #region Settings

        public JunctionSimulatorTemplateProperties JunctionProperties
        {
            get { return properties; }
        }

        public string Name
        {
            get { return properties.TemplateName; }
        }

        public override string EntityName
        {
            get { return properties.TemplateName ?? string.Empty; }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.kSimulatorRootBackground); }
        }

        public override EntityCollection InternalEntities
        {
            get { return entities ?? (entities = new EntityCollection()); }
        }

        public bool IsLadder
        {
            get { return properties.JunctionType == JunctionFabricationType.LadderLocation || properties.JunctionType == JunctionFabricationType.FixedLadder; }
        }

        public bool IsFixedLadder
        {
            get { return properties.JunctionType == JunctionFabricationType.FixedLadder; }
        }

        /// <summary>A ladder whose rungs run through to the top plate.</summary>
        public bool IsOddLadder
        {
            get { return IsLadder && properties.LadderType == LadderTypes.TopPlateIntersect; }
        }

        public bool IsFloating
        {
            get { return properties.JunctionType == JunctionFabricationType.Floating; }
        }

        /// <summary>The junction (or component) the template frames.</summary>
        public IEntity ContainingComponentEntity
        {
            get { return containingComponentEntity; }
            set { containingComponentEntity = value; }
        }

        public LormeNix.DisplayProperties.DisplayPropertiesBase DisplayProperties
        {
            get { return new DisplayJunctionSimulatorTemplateProperties(properties); }
            set
            {
                JunctionSimulatorTemplateProperties newProperties = value == null ? null : value.GetBaseProperties() as JunctionSimulatorTemplateProperties;
                if (newProperties != null)
                {
                    properties = newProperties;
                }
            }
        }

        private JunctionSimulatorBackground Background
        {
            get
            {
                foreach (IEntity entity in InternalEntities)
                {
                    if (entity is JunctionSimulatorBackground background)
                    {
                        return background;
                    }
                }
                return null;
            }
        }

        /// <summary>Whether a member that stands (no rung) is turned flat.</summary>
        public bool ContainsFlatStuds
        {
            get
            {
                foreach (JunctionSimulatorTemplateMember member in Members)
                {
                    if (member.IsFlat && !member.IsHorizontal)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private IEnumerable<JunctionSimulatorTemplateMember> Members
        {
            get
            {
                foreach (IEntity entity in InternalEntities)
                {
                    if (entity is JunctionSimulatorTemplateMember member)
                    {
                        yield return member;
                    }
                }
            }
        }

        private List<IEntity> TemporaryEntities
        {
            get { return temporaryEntities ?? (temporaryEntities = new List<IEntity>()); }
        }

        #endregion

        #region The wall under the template

        /// <summary>
        /// Puts the template against the wall the junction frames: a new background from the butted
        /// wall, the studs next to the junction and where the butting wall meets it. The members are
        /// built again from it.
        /// </summary>
        public void SetCoreLinkWall(IWoodWall buttedWall, IWoodWallMember startStud, IWoodWallMember endStud, float buttingWallStart, float buttingWallEnd)
        {
            JunctionSimulatorBackground old = Background;
            JunctionSimulatorBackground background = new JunctionSimulatorBackground(buttedWall, startStud, endStud, buttingWallStart, buttingWallEnd);
            if (old != null)
            {
                background.ID = old.ID;
                RemoveEntity(old);
                // Links to the old background now follow the new one.
                foreach (JunctionSimulatorTemplateMember member in Members)
                {
                    foreach (SimulatorLink link in member.Links.Values)
                    {
                        if (link != null && link.LinkedEntity == old)
                        {
                            link.LinkedEntity = background;
                        }
                    }
                }
            }
            AddEntity(background);
            ResetTemplate();
        }

        /// <summary>Moves the background's ladder studs to the studs given.</summary>
        public void SetCoreStudMembers(IWoodWallMember startStud, IWoodWallMember endStud)
        {
            JunctionSimulatorBackground background = Background;
            if (background != null)
            {
                background.SetLadderStuds(startStud, endStud);
            }
            ResetTemplate();
        }

        public bool ParentWallStartsAtRightEnd
        {
            get
            {
                JunctionSimulatorBackground background = Background;
                return background != null && background.ButtedWall != null && background.ButtedWall.StartsAtRightEnd;
            }
        }

        /// <summary>The background's lines of the core link (none without a background).</summary>
        public List<LineSeg> ResolveLink(Enum linkType)
        {
            JunctionSimulatorBackground background = Background;
            if (background == null || !(linkType is JunctionCoreLinks))
            {
                return new List<LineSeg>();
            }
            return new List<LineSeg>(background.CachedLines.GetValues((JunctionCoreLinks)linkType));
        }

        #endregion

        #region Building the members

        /// <summary>
        /// Builds the members from their links, in passes, so a member linked to another is built
        /// once that one is.
        /// </summary>
        public void FabricateSimulatorMembers()
        {
            List<JunctionSimulatorTemplateMember> toBuild = new List<JunctionSimulatorTemplateMember>(Members);
            foreach (JunctionSimulatorTemplateMember member in toBuild)
            {
                member.FabricatedSimulatorPolys.Clear();
            }
            bool built = true;
            while (built && toBuild.Count > 0)
            {
                built = false;
                for (int i = toBuild.Count - 1; i >= 0; i--)
                {
                    if (toBuild[i].FabricateSimulatorMember())
                    {
                        toBuild.RemoveAt(i);
                        built = true;
                    }
                }
            }
        }

        /// <summary>Every member forgets what it was built into.</summary>
        public void ResetTemplate()
        {
            foreach (JunctionSimulatorTemplateMember member in Members)
            {
                member.ResetMember();
            }
        }

        public void ResetMembers()
        {
            ResetTemplate();
        }

        public void PsuedoFabricate()
        {
            FabricateSimulatorMembers();
        }

        public void UnFabricate()
        {
            ResetTemplate();
        }

        /// <summary>Adds a member for this fabrication only (a copy made by the fabrication helper).</summary>
        public void AddTemporaryEntity(IEntity entity)
        {
            if (entity != null && AddEntity(entity))
            {
                TemporaryEntities.Add(entity);
            }
        }

        public void RemoveTemporaryEntities()
        {
            foreach (IEntity entity in TemporaryEntities)
            {
                RemoveEntity(entity);
            }
            TemporaryEntities.Clear();
        }

        #endregion

        #region Extents

        private IEnumerable<JunctionSimulatorTemplateMember> MeasuredMembers(List<JunctionSimulatorTemplateMember> members)
        {
            return members == null || members.Count == 0 ? Members : members;
        }

        /// <summary>
        /// The leftmost point of the built members given (all when none are given), in the wall's
        /// coordinates (negated when mirrored); 0 when none is built.
        /// </summary>
        public float StartMostX(List<JunctionSimulatorTemplateMember> members)
        {
            float start, end;
            return Extents(members, out start, out end) ? start : 0f;
        }

        /// <summary>The rightmost point of the built members given (all when none are given).</summary>
        public float EndMostX(List<JunctionSimulatorTemplateMember> members)
        {
            float start, end;
            return Extents(members, out start, out end) ? end : 0f;
        }

        private bool Extents(List<JunctionSimulatorTemplateMember> members, out float start, out float end)
        {
            start = float.MaxValue;
            end = float.MinValue;
            foreach (JunctionSimulatorTemplateMember member in MeasuredMembers(members))
            {
                foreach (Polygon4 poly in member.FabricatedSimulatorPolys)
                {
                    float left = membersMirrored ? -poly.Right() : poly.Left();
                    float right = membersMirrored ? -poly.Left() : poly.Right();
                    start = Math.Min(start, left);
                    end = Math.Max(end, right);
                }
            }
            return start <= end;
        }

        /// <summary>From the leftmost to the rightmost point of the built members.</summary>
        public float TotalFabricatedLength()
        {
            float start, end;
            return Extents(null, out start, out end) ? end - start : 0f;
        }

        float IJunctionTemplate.StartMostX
        {
            get { return StartMostX(null); }
        }

        float IJunctionTemplate.EndMostX
        {
            get { return EndMostX(null); }
        }

        public float Start
        {
            get
            {
                FabricateSimulatorMembers();
                float start = StartMostX(null);
                ResetTemplate();
                return start;
            }
        }

        public float End
        {
            get
            {
                FabricateSimulatorMembers();
                float end = EndMostX(null);
                ResetTemplate();
                return end;
            }
        }

        public float TotalHorizontalCoverage()
        {
            FabricateSimulatorMembers();
            float length = TotalFabricatedLength();
            ResetTemplate();
            return length;
        }

        /// <summary>
        /// Whether the built members cover the template's extent along the wall without a gap.
        /// </summary>
        public bool IsHorizontallyContinuous()
        {
            FabricateSimulatorMembers();
            List<KeyValuePair<float, float>> spans = new List<KeyValuePair<float, float>>();
            foreach (JunctionSimulatorTemplateMember member in Members)
            {
                foreach (Polygon4 poly in member.FabricatedSimulatorPolys)
                {
                    spans.Add(new KeyValuePair<float, float>(poly.Left(), poly.Right()));
                }
            }
            ResetTemplate();
            spans.Sort((a, b) => a.Key.CompareTo(b.Key));
            for (int i = 1; i < spans.Count; i++)
            {
                float reached = float.MinValue;
                for (int j = 0; j < i; j++)
                {
                    reached = Math.Max(reached, spans[j].Value);
                }
                if (spans[i].Key > reached + Units.ToleranceDistance)
                {
                    return false;
                }
            }
            return true;
        }

        public float Shift
        {
            get { return shift; }
            set { shift = value; }
        }

        public void ShiftMembers(float distance)
        {
            shift += distance;
        }

        public bool MembersMirrored
        {
            get { return membersMirrored; }
            set { membersMirrored = value; }
        }

        public void SetMirroredOrientation(bool mirrored)
        {
            membersMirrored = mirrored;
        }

        public IJunctionTemplate CreateClone()
        {
            return new JunctionSimulatorTemplate(this);
        }

        #endregion

        #region IDisplayInSimulatorContainer

        /// <summary>The background's lines and the built members' sides that a member may link to.</summary>
        public List<HighlightInSimulator> PossibleHighlight
        {
            get
            {
                List<HighlightInSimulator> possible = new List<HighlightInSimulator>();
                JunctionSimulatorBackground background = Background;
                if (background != null)
                {
                    possible.AddRange(background.HighlightSegments);
                }
                foreach (JunctionSimulatorTemplateMember member in Members)
                {
                    possible.AddRange(member.PossibleHighlight);
                }
                return possible;
            }
        }

        /// <summary>The line the cursor is at (none: null).</summary>
        public HighlightInSimulator CurrentHighlight
        {
            get { return currentHighlight; }
        }

        public void SetHighlight(HighlightInSimulator highlight)
        {
            currentHighlight = highlight;
        }

        /// <summary>The member's name, or its kind numbered past the template's members of that name.</summary>
        public string GetDefaultMemberName(PropertiesBase propertiesToApplyNameTo)
        {
            JunctionSimulatorTemplateMemberProperties memberProperties = propertiesToApplyNameTo as JunctionSimulatorTemplateMemberProperties;
            string baseName = memberProperties == null ? EntityTypeName : memberProperties.MemberType.ToString();
            HashSet<string> names = new HashSet<string>();
            foreach (JunctionSimulatorTemplateMember member in Members)
            {
                names.Add(member.EntityName);
            }
            int number = 1;
            while (names.Contains(baseName + " " + number))
            {
                number++;
            }
            return baseName + " " + number;
        }

        /// <summary>Whether the other template holds as many members, each with an equivalent one here.</summary>
        public bool EquivalentContainer(IDisplayInSimulatorContainer other)
        {
            JunctionSimulatorTemplate template = other as JunctionSimulatorTemplate;
            if (template == null)
            {
                return false;
            }
            List<JunctionSimulatorTemplateMember> mine = new List<JunctionSimulatorTemplateMember>(Members);
            List<JunctionSimulatorTemplateMember> theirs = new List<JunctionSimulatorTemplateMember>(template.Members);
            if (mine.Count != theirs.Count)
            {
                return false;
            }
            foreach (JunctionSimulatorTemplateMember member in mine)
            {
                if (!theirs.Exists(m => m.EquivalentMember(member)))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region ISerializable

        protected JunctionSimulatorTemplate(SerializationInfo info, StreamingContext context)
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
