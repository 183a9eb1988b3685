using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using LormeNix.Utilities;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A custom component's template: its background (the wall outline and core lines the members
    /// are linked to) and its members (single members, cripples, headers, rough openings,
    /// shoulders), built in the wall the component stands in. Written from its callers (part 204's
    /// custom component, its template members and background).
    /// </summary>
    [Serializable]
    public class ComponentTemplate : EntityParentBase, IEntityContainer, ISerializable
    {
        private JunctionSimulatorTemplateProperties properties;

        private EntityCollection entities = new EntityCollection();

        private float? firstPlacementLocation;

        [NonSerialized]
        private IEntity containingComponentEntity;

        public ComponentTemplate(JunctionSimulatorTemplateProperties properties)
        {
            this.properties = properties ?? new JunctionSimulatorTemplateProperties(string.Empty);
        }

        /// <summary>The template's settings (its name).</summary>
        public JunctionSimulatorTemplateProperties Properties
        {
            get { return properties; }
        }

        public override EntityCollection InternalEntities
        {
            get { return entities ?? (entities = new EntityCollection()); }
        }

        public override string EntityName
        {
            get { return Properties.TemplateName; }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.CustomComponentTemplate); }
        }

        /// <summary>The custom component the template is built for.</summary>
        public IEntity ContainingComponentEntity
        {
            get { return containingComponentEntity; }
            set { containingComponentEntity = value; }
        }

        /// <summary>
        /// Where along the wall the component's defining line stands (none: the middle of the wall).
        /// </summary>
        public float? FirstPlacementLocation
        {
            get { return firstPlacementLocation; }
        }

        /// <summary>
        /// Moves the defining line; the members are built again from their links.
        /// </summary>
        public void SetDefinedLineLocation(float? location)
        {
            if (firstPlacementLocation != location)
            {
                firstPlacementLocation = location;
                ResetMembers();
            }
        }

        public LormeNix.DisplayProperties.DisplayPropertiesBase DisplayProperties
        {
            get { return new DisplayJunctionSimulatorTemplateProperties(Properties); }
            set
            {
                JunctionSimulatorTemplateProperties newProperties = value == null ? null : value.GetBaseProperties() as JunctionSimulatorTemplateProperties;
                if (newProperties != null)
                {
                    properties = newProperties;
                }
            }
        }

        private IEnumerable<ComponentTemplateBaseMember> Members
        {
            get
            {
                foreach (IEntity entity in InternalEntities)
                {
                    ComponentTemplateBaseMember member = entity as ComponentTemplateBaseMember;
                    if (member != null)
                    {
                        yield return member;
                    }
                }
            }
        }

        private ComponentTemplateBackground Background
        {
            get
            {
                foreach (IEntity entity in InternalEntities)
                {
                    if (entity is ComponentTemplateBackground background)
                    {
                        return background;
                    }
                }
                return null;
            }
        }

        /// <summary>The pitch breaks of the wall under the template (none without a background).</summary>
        internal IEnumerable<ComponentTemplateBackground.PitchBreakInfo> PitchBreakLocations
        {
            get
            {
                ComponentTemplateBackground background = Background;
                return background == null ? new List<ComponentTemplateBackground.PitchBreakInfo>() : background.PitchBreakLocations;
            }
        }

        /// <summary>Whether the wall under the template is drawn from its right end.</summary>
        internal bool ParentWallStartsAtRightEnd
        {
            get
            {
                ComponentTemplateBackground background = Background;
                return background != null && background.StartsAtRightEnd;
            }
        }

        /// <summary>The background's lines of the core link (the wall's absolute bottom, its plates' faces, ...); none without a background.</summary>
        public IEnumerable<LineSeg> ResolveCoreLine(CustomComponentCoreLinks coreLink)
        {
            ComponentTemplateBackground background = Background;
            return background == null ? new List<LineSeg>() : new List<LineSeg>(background.CachedLines.GetValues(coreLink));
        }

        /// <summary>The thickness of the wall under the template.</summary>
        internal float WallThickness
        {
            get
            {
                ComponentTemplateBackground background = Background;
                return background == null ? 0f : background.WallThickness;
            }
        }

        /// <summary>
        /// Makes the template the parent of each entity of the collection (after a copy or a load).
        /// </summary>
        public void FixupParentFieldsForEntitiesInCollection(IEntityParent parent)
        {
            foreach (IEntity entity in InternalEntities)
            {
                entity.Parent = parent;
            }
        }

        /// <summary>
        /// Every member forgets what it was built into.
        /// </summary>
        public void ResetMembers()
        {
            foreach (ComponentTemplateBaseMember member in Members)
            {
                member.ResetMember();
            }
        }

        /// <summary>
        /// Builds the members in the wall: each member whose links lead to lines, in passes, so a
        /// member linked to another is built once that one is.
        /// </summary>
        public void FabricateSimulatorMembers(IEntity parentWall)
        {
            IJob job = (parentWall ?? this).ContainingJob;
            IFacilityAccessor facilityAccessor = job == null ? null : job.FacilityAccessor;
            List<ComponentTemplateBaseMember> toBuild = new List<ComponentTemplateBaseMember>(Members);
            bool built = true;
            while (built && toBuild.Count > 0)
            {
                built = false;
                for (int i = toBuild.Count - 1; i >= 0; i--)
                {
                    ComponentTemplateBaseMember member = toBuild[i];
                    member.Parent = this;
                    if (member.CanMemberBeResolved() && member.FabricateSimulatorMember(parentWall != null, facilityAccessor))
                    {
                        toBuild.RemoveAt(i);
                        built = true;
                    }
                }
            }
        }

        /// <summary>
        /// Whether no member of the template has the name yet.
        /// </summary>
        public bool CheckUniqueMemberName(string newName)
        {
            foreach (ComponentTemplateBaseMember member in Members)
            {
                if (member.ComponentProperties != null && string.Equals(member.ComponentProperties.ComponentName, newName, StringComparison.Ordinal))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether a member's name when the template is mirrored is free: no member of the
        /// template goes by it (a mirrored component then keeps its members' names apart).
        /// </summary>
        public bool CheckUniqueMemberMirroredName(string newMirroredName)
        {
            return CheckUniqueMemberName(newMirroredName);
        }

        #region ISerializable

        protected ComponentTemplate(SerializationInfo info, StreamingContext context)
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
