using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.DrawingPrimitives;

// One option of a job (an elevation, an option or sub-option; OptionCombo derives from it): no part
// held it; written from OptionCombo's and the option review grid command's calls.
namespace Daldaren.ServiceManager.Options
{
    /// <summary>
    /// An option of the job: its settings, the entities it adds to the job and takes out of it when
    /// it is made active, and its sub-options (its entities). An option needs its parent option and
    /// its elevation active before it.
    /// </summary>
    [Serializable]
    public class Option : EntityParentBase, IOption, ISerializable
    {
        /// <summary>
        /// The form the option was saved in: before ChangedElevationStorage a combo kept its
        /// elevation and combined options as objects, since then by their IDs.
        /// </summary>
        protected enum FileVersion
        {
            Initial,
            ChangedElevationStorage
        }

        protected FileVersion fileVersion = FileVersion.ChangedElevationStorage;

        private EntityCollection options = new EntityCollection();

        private List<IEntity> includedEntities = new List<IEntity>();

        private List<IEntity> excludedEntities = new List<IEntity>();

        private List<IEntity> modifiedEntities = new List<IEntity>();

        private List<IOptionInstruction> instructions = new List<IOptionInstruction>();

        [NonSerialized]
        private DrawingBuffer optionDrawingBuffer;

        public Option()
        {
        }

        /// <summary>
        /// An option of the settings; it takes their ID (or gives them its own when they have none).
        /// </summary>
        public Option(OptionProperties optionProperties)
        {
            Properties = optionProperties;
            if (optionProperties.ID == Guid.Empty)
                optionProperties.ID = ID;
            else
                ID = optionProperties.ID;
        }

        public OptionProperties Properties { get; set; }

        public override string EntityName => Properties?.Name;

        public override string EntityTypeName => Strings.Text(Strings.ID.OPTION);

        /// <summary>The option's sub-options.</summary>
        public override EntityCollection InternalEntities => options ?? (options = new EntityCollection());

        /// <summary>The option the option is a sub-option of; null for a top-level one.</summary>
        protected IOption ParentOption => Parent as IOption;

        /// <summary>The entities the option adds to the job when it is made active.</summary>
        protected internal List<IEntity> IncludedEntities => includedEntities;

        /// <summary>The job's entities the option takes out of the job when it is made active.</summary>
        protected internal List<IEntity> ExcludedEntities => excludedEntities;

        /// <summary>The job's entities the option changes.</summary>
        protected internal List<IEntity> ModifiedEntities => modifiedEntities;

        /// <summary>
        /// The container that holds the option (through its parent options).
        /// </summary>
        public IOptionContainer OptionContainer
        {
            get
            {
                for (IEntityParent parent = Parent; parent != null; parent = (parent as IEntity)?.Parent)
                {
                    if (parent is IOptionContainer container)
                        return container;
                }
                return null;
            }
        }

        /// <summary>
        /// The elevation the option belongs to: an elevation option, or the container itself (the
        /// primary elevation); null without one.
        /// </summary>
        public IEntity Elevation
        {
            get
            {
                IOptionContainer container = OptionContainer;
                if (container == null || Properties == null || Properties.ElevationID == Guid.Empty)
                    return null;
                if (Properties.ElevationID == container.ID)
                    return container;
                return EntityEnumerableUtilities.FindChildEntity((IEntityParent)container, Properties.ElevationID, true);
            }
        }

        public string ElevationName
        {
            get
            {
                if (Elevation is IOption elevation)
                    return elevation.Properties.Name;
                return (Elevation as IOptionContainer)?.Properties?.PrimaryElevationName;
            }
        }

        public List<IOptionInstruction> Instructions => instructions ?? (instructions = new List<IOptionInstruction>());

        public IEnumerable<IEntity> AssociatedEntities => IncludedEntities;

        public DrawingBuffer OptionDrawingBuffer
        {
            get { return optionDrawingBuffer; }
            set { optionDrawingBuffer = value; }
        }

        /// <summary>Whether the option holds sub-options.</summary>
        public bool AcceptsChildren => InternalEntities.OfType<IOption>().Any();

        /// <summary>
        /// The parent option first, then the elevation, then the option itself, each once.
        /// </summary>
        public virtual void AssembleActivationList(List<IOption> activationList)
        {
            ParentOption?.AssembleActivationList(activationList);
            if (Elevation is IOption elevation && !ReferenceEquals(elevation, this))
                elevation.AssembleActivationList(activationList);
            if (!activationList.Contains(this))
                activationList.Add(this);
        }

        /// <summary>
        /// The reverse of the activation: the option itself, then its elevation, then its parent.
        /// </summary>
        public virtual void AssembleDeactivationList(List<IOption> deactivationList)
        {
            if (!deactivationList.Contains(this))
                deactivationList.Add(this);
            if (Elevation is IOption elevation && !ReferenceEquals(elevation, this))
                elevation.AssembleDeactivationList(deactivationList);
            ParentOption?.AssembleDeactivationList(deactivationList);
        }

        /// <summary>
        /// Puts the entity in the option: one the job holds is taken out when the option is made
        /// active, one it does not hold is added then. False when the option has it already.
        /// </summary>
        public bool AddRemoveInstruction(IEntity entity, IJobPortalEx jobPortal)
        {
            if (entity == null || IncludedEntities.Contains(entity) || ExcludedEntities.Contains(entity))
                return false;
            if (entity.Parent != null && !(entity is EntityBase held && held.ContainedInOptions))
                ExcludedEntities.Add(entity);
            else
                IncludedEntities.Add(entity);
            return true;
        }

        /// <summary>
        /// Puts the entity in place of the one of its ID that the option adds; false when the
        /// option adds none of that ID.
        /// </summary>
        public bool ReplaceEntityAddedInThisOption(IEntity entity)
        {
            int index = IncludedEntities.FindIndex(added => added.ID == entity.ID);
            if (index < 0)
                return false;
            IncludedEntities[index] = entity;
            return true;
        }

        public virtual void QueryAddRemoveEntities(out List<IEntity> addedEntities, out List<IEntity> removedEntities, out List<IEntity> modifiedEntities)
        {
            addedEntities = new List<IEntity>(IncludedEntities);
            removedEntities = new List<IEntity>(ExcludedEntities);
            modifiedEntities = new List<IEntity>(ModifiedEntities);
        }

        public void RunActivationInstructions(IOptionContainer container, IJobPortalEx jobPortal)
        {
            foreach (IOptionInstruction instruction in Instructions)
                instruction.ActivateInstruction(container, jobPortal);
        }

        public void RunDeactivationInstructions(IOptionContainer container, IJobPortalEx jobPortal)
        {
            foreach (IOptionInstruction instruction in Enumerable.Reverse(Instructions))
                instruction.DeactivateInstruction(container, jobPortal);
        }

        /// <summary>
        /// The drawing of the entities the option adds, and of its sub-options'.
        /// </summary>
        public DrawingBuffer GetOptionEntitiesDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            var buffer = new DrawingBuffer();
            foreach (IDraw entity in IncludedEntities.OfType<IDraw>())
                buffer.AddRange(entity.GetDrawingBuffer(viewType, args));
            foreach (IOption option in InternalEntities.OfType<IOption>())
                buffer.AddRange(option.GetOptionEntitiesDrawingBuffer(viewType, args));
            return buffer;
        }

        #region Held as given
        public List<Tuple<Guid, ConsolidationGroup>> ConsolidationGroups { get; set; }
        public IOptionGroupCollection TrussOptionGrouping { get; set; }
        public Dictionary<Guid, IOptionModifyState> Baselines { get; } = new Dictionary<Guid, IOptionModifyState>();
        public bool CompareToBaselineForReplace(List<IOptionReplace> changeList, IJobPortalEx jobPortal) => default;
        public void CompareToBaseline(List<IOptionModify> changeList, IJobPortalEx jobPortal) { }
        public void CreateModifyInstruction(IOptionModify entity, IJobPortalEx jobPortal) { }
        public void UpdateConnectionsWhenActivating(ConnectionTable jobConnTable) { }
        public void UpdateConnectionsWhenDeactivating(ConnectionTable jobConnTable) { }
        public void RunActivationLateNotifications(IJobPortalEx portal) { }
        public void CreateBaseline(IJobPortalEx jobPortal) { }
        public void CreateReplaceBaseline(IJobPortalEx jobPortal) { }
        public IOptionModifyState GetCurrentState(IOptionModify ent, IJobPortalEx jobPortal) => default;
        public void GetChangedEntitiesForType(ActivationChangeType type, out List<IEntity> entitiesAdded, out List<IEntity> entitiesRemoved, out List<IEntity> entitiesModified)
        {
            QueryAddRemoveEntities(out entitiesAdded, out entitiesRemoved, out entitiesModified);
        }
        #endregion

        #region Serialization

        protected Option(SerializationInfo info, StreamingContext context)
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
