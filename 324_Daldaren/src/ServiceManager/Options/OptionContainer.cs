using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.DrawingPrimitives;

// The container of a job's options (the job's IJob.OptionContainer; the option review grid command
// tells it apart from the options it picks): no part held it; written from its callers.
namespace Daldaren.ServiceManager.Options
{
    /// <summary>
    /// Holds the job's options (its entities) and makes one of them active: the options that one
    /// needs (IOption.AssembleActivationList) put their entities into the job, on the level the
    /// container stands on, and take theirs out; the options no longer needed undo theirs.
    /// </summary>
    [Serializable]
    public class OptionContainer : EntityParentBase, IOptionContainer, ISerializable
    {
        private EntityCollection options = new EntityCollection();

        private Guid activeOptionID;

        [NonSerialized]
        private DrawingBuffer optionDrawingBuffer;

        public OptionContainer()
        {
        }

        public OptionContainer(OptionContainerProperties properties)
        {
            Properties = properties;
            if (properties.ID == Guid.Empty)
                properties.ID = ID;
            else
                ID = properties.ID;
        }

        public OptionContainerProperties Properties { get; set; }

        public override string EntityName => Properties?.PrimaryElevationName;

        public override string EntityTypeName => Strings.Text(Strings.ID.OPTION);

        public override EntityCollection InternalEntities => options ?? (options = new EntityCollection());

        /// <summary>
        /// The active option (found among the options by its ID); null when none is, the job as it
        /// is without options.
        /// </summary>
        public IOption ActiveOption
        {
            get { return activeOptionID == Guid.Empty ? null : EntityEnumerableUtilities.FindChildEntity(InternalEntities, activeOptionID, true) as IOption; }
            set { activeOptionID = value?.ID ?? Guid.Empty; }
        }

        public Guid ActiveOptionID => ActiveOption?.ID ?? Guid.Empty;

        public bool HasOptions => InternalEntities.OfType<IOption>().Any();

        public IOption ProcessingOption { get; private set; }

        public bool UndergoingActivation { get; private set; }

        public bool UndergoingDeactivation { get; private set; }

        public bool ActivationChangesInProgress => UndergoingActivation || UndergoingDeactivation;

        public DrawingBuffer OptionDrawingBuffer
        {
            get { return optionDrawingBuffer; }
            set { optionDrawingBuffer = value; }
        }

        /// <summary>
        /// Makes the option the active one: the options active now that it does not need are made
        /// inactive (last first), then those it needs that are not active are made active.
        /// </summary>
        public void ProcessOptionActivation(IJobPortalEx jobPortal, IOption option)
        {
            List<IOption> active = ActivationList(ActiveOption);
            List<IOption> wanted = ActivationList(option);
            ProcessingOption = option;
            UndergoingDeactivation = true;
            foreach (Option inactive in Enumerable.Reverse(active).Except(wanted).OfType<Option>())
                Deactivate(jobPortal, inactive);
            UndergoingDeactivation = false;
            UndergoingActivation = true;
            foreach (Option activated in wanted.Except(active).OfType<Option>())
                Activate(jobPortal, activated);
            UndergoingActivation = false;
            ProcessingOption = null;
            ActiveOption = option;
            jobPortal?.Job?.SetJobChanged();
        }

        /// <summary>
        /// Makes the option and the options it needs inactive: the job is then without options.
        /// </summary>
        public void ProcessOptionDeactivation(IJobPortalEx jobPortal, IOption option)
        {
            if (option == null)
                return;
            List<IOption> active = ActivationList(ActiveOption);
            var deactivations = new List<IOption>();
            option.AssembleDeactivationList(deactivations);
            ProcessingOption = option;
            UndergoingDeactivation = true;
            foreach (Option inactive in deactivations.Where(active.Contains).OfType<Option>())
            {
                OptionBeingDeactivated = inactive;
                Deactivate(jobPortal, inactive);
            }
            OptionBeingDeactivated = null;
            UndergoingDeactivation = false;
            ProcessingOption = null;
            ActiveOption = null;
            jobPortal?.Job?.SetJobChanged();
        }

        private static List<IOption> ActivationList(IOption option)
        {
            var list = new List<IOption>();
            option?.AssembleActivationList(list);
            return list;
        }

        /// <summary>
        /// The level the options' entities go on: the one the container stands on, else the job's
        /// current one.
        /// </summary>
        private IEntityContainer Level(IJobPortalEx jobPortal)
        {
            return (IEntityContainer)OptionSafeContainingLevel ?? jobPortal.Job.CurrentLevel;
        }

        private void Activate(IJobPortalEx jobPortal, Option option)
        {
            option.RunActivationInstructions(this, jobPortal);
            foreach (IEntity removed in option.ExcludedEntities)
                (removed.Parent as IEntityContainer)?.RemoveEntity(removed);
            IEntityContainer level = Level(jobPortal);
            foreach (IEntity added in option.IncludedEntities)
                level.AddEntity(added);
        }

        private void Deactivate(IJobPortalEx jobPortal, Option option)
        {
            option.RunDeactivationInstructions(this, jobPortal);
            foreach (IEntity added in option.IncludedEntities)
                (added.Parent as IEntityContainer)?.RemoveEntity(added);
            IEntityContainer level = Level(jobPortal);
            foreach (IEntity removed in option.ExcludedEntities)
                level.AddEntity(removed);
        }

        /// <summary>
        /// After the job is read: the combos saved in the older form take their elevation and
        /// combined options by ID.
        /// </summary>
        public void FixupOnJobLoad()
        {
            foreach (OptionCombo combo in EntityEnumerableUtilities.GetAllEntitiesOfType(InternalEntities, typeof(OptionCombo), true).OfType<OptionCombo>())
                combo.FixupOnJobLoad();
        }

        /// <summary>
        /// Takes out every option; none is active.
        /// </summary>
        public void Clear()
        {
            foreach (IEntity option in InternalEntities.ToList())
                RemoveEntity(option);
            activeOptionID = Guid.Empty;
        }

        /// <summary>
        /// The option that adds or takes out the entity, or else the entity's own parent.
        /// </summary>
        public IEntityParent FindStoredEntityParent(IEntity entity)
        {
            Option holder = EntityEnumerableUtilities.GetAllEntitiesOfType(InternalEntities, typeof(Option), true).OfType<Option>()
                .FirstOrDefault(option => option.IncludedEntities.Contains(entity) || option.ExcludedEntities.Contains(entity));
            return (IEntityParent)holder ?? entity?.Parent;
        }

        /// <summary>
        /// The job the container is in.
        /// </summary>
        public IJob FindStoredEntityContainingJob(IEntity entity)
        {
            for (IEntityParent parent = Parent; parent != null; parent = (parent as IEntity)?.Parent)
            {
                if (parent is IJob job)
                    return job;
                if (parent is BribeLio level && level.ContainingJob != null)
                    return level.ContainingJob;
            }
            return null;
        }

        /// <summary>Picked through the drawing last made of it, as any entity.</summary>
        public HitTestConstraintType HitTestConstraint => HitTestConstraintType.None;

        public bool HitTestRectangle(ref HitTestDetail detail, Daldaren.Geometry.FRect rectangle, bool onlyInside)
        {
            return RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside);
        }

        public bool HitTestLine(ref HitTestDetail detail, Daldaren.Geometry.LineSeg line)
        {
            return LineTestLastDrawnPrimitiveBuffer(ref detail, line);
        }

        #region Held as given
        public IOption OptionBeingDeactivated { get; set; }
        public bool Exporting { get; private set; }
        public bool OptionInstructionsRunning { get; set; }
        public string OptionCode { get; set; }
        public IOptionSelectionSet SiteSpecificCreationInfo { get; set; }
        public void Export(IJobPortalEx jobPortal, List<IOption> activationList) { }
        #endregion

        #region Serialization

        protected OptionContainer(SerializationInfo info, StreamingContext context)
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
