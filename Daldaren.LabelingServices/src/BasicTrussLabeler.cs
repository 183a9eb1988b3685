using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Labeling;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.EntityTypes;

// The basic truss labeler (323's Labeler that is an IBasicTrussLabeler), which no part holds: written
// from part 088's outlooker and gable framing managers, which delete a truss's label and ask the first
// basic truss labeler of the label manager for a new one. The label manager holds one from when it is made.
namespace Daldaren.LabelingServices
{
    /// <summary>
    /// Gives basic trusses their labels from the job's truss label settings; a labeler with no commands
    /// of its own.
    /// </summary>
    public class BasicTrussLabeler : Labeler, IBasicTrussLabeler
    {
        public BasicTrussLabeler(ILabelManager labelManager)
            : base(labelManager)
        {
        }

        /// <summary>
        /// Gives the truss a new label (replacing any it has) from its truss label settings, its text
        /// parsed from their template, placed where the truss puts its label; the label's parent, the
        /// truss, is told.
        /// </summary>
        public void CreateInitialLabel(IBasicTruss truss)
        {
            ILabelSettings labelSettings = GetLabelSettings(truss);
            truss.Label = LabelManager.NewInstance(labelSettings, truss);
            truss.Label.Parent = truss as IEntityParent;
            LabelManager.ParseAndSetLabel(truss, labelSettings.InternalTemplate);
            truss.Label.CreateLocation();
            truss.Label.Parent?.EntityChanged(truss.Label);
        }

        /// <summary>
        /// The truss label settings of the truss's entity type: its sub-group's among the job's label
        /// manager settings, in the truss's usage category (a roof's when the truss names none), made
        /// with their defaults when the job keeps none.
        /// </summary>
        private ILabelSettings GetLabelSettings(IBasicTruss truss)
        {
            EntityTypeUsageCategory usage = truss is IDynamicTypedEntity typed ? typed.ApplicationUsageCategory : EntityTypeUsageCategory.Roof;
            return JobPortal.Job.CreatePropertiesType<DisplayLabelManagerProperties>().ContainedProperties.CreateDisplayEntityTypeSubGroupLabelSettings(truss.EntityTypeID, true, usage);
        }

        #region No commands of its own

        public override void AddCommands()
        {
        }

        public override bool IsMyCommand(int commandID)
        {
            return false;
        }

        public override bool ProcessingCommand => false;

        public override bool RouteCommand(int commandID, ViewType viewType)
        {
            return false;
        }

        public override CommandStep GetNextCommandStep()
        {
            return null;
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            return false;
        }

        /// <summary>No command runs: there is nothing to wait for.</summary>
        public override bool AbortCommand()
        {
            return true;
        }

        public override void UpdateUIClues(Command cmd)
        {
        }

        /// <summary>-1: no command runs.</summary>
        public override int CurrentCommandID => -1;

        #endregion
    }
}
