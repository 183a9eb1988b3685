namespace LormeNix.TrussDesignEngine.Commands
{
    using LormeNix.DisplayProperties;
    using LormeNix.IntegrationInterfaces.Resources;
    using LormeNix.Settings;

    /// <summary>
    /// Defines extensions to a <see cref="TrussDesignEngineCommand"/> that aligns groups of trusses.
    /// </summary>
    public abstract class AlignCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Gets a <see cref="TrussDesignEngineCommandIdentifier" />.Align
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                return TrussDesignEngineCommandIdentifier.Align;
            }
        }

        /// <summary>
        /// This three-way choice is folded into a plain bool by the virtual Execute below.
        /// </summary>
        public enum SpliceAlignmentOption
        {
            [LocDisplayName(IntegrationInterfacesString.SpliceAlignmentOption_Yes)]
            Yes,
            [LocDisplayName(IntegrationInterfacesString.SpliceAlignmentOption_No)]
            No,
            [LocDisplayName(IntegrationInterfacesString.SpliceAlignmentOption_AsNeeded)]
            AsNeeded
        };

        /// <summary>
        /// Pushes property changes for the modified Truss Detail.
        /// </summary>
        /// <param name="trussFrame">the graph composition containing this order column so the detail can be found</param>
        /// <param name="originalDetail">the original detail</param>
        /// <param name="replacementDetail">the modified detail.</param>
        /// <param name="performRewebbing">whether rewebbing should be performed.</param>
        public abstract void PushHeelPropertyChanges(
            LormeNix.ModeledTruss.IModeledTrussFrame trussFrame,
            LormeNix.ModeledTruss.Details.ITrussDetail originalDetail,
            LormeNix.ModeledTruss.Details.ITrussDetail replacementDetail,
            bool performRewebbing = true);

        /// <summary>
        /// Determines if this command can be executed.
        /// </summary>
        /// <param name="masterTruss">the master truss.</param>
        /// <param name="variantTrusses">the variant trusses.</param>
        /// <returns>true if can execute.</returns>
        public abstract bool CanExecute(
            LormeNix.ModeledTruss.IModeledTrussFrame masterTruss, 
            IVariantTrussFrame[] variantTrusses);

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="masterTruss">the master truss.</param>
        /// <param name="variantTrusses">the variant trusses.</param>
        /// <param name="alignWebs">if true align webs.</param>
        /// <param name="alignSplices">if true align splices.</param>
        /// <param name="matchLumber">if true align lumber materials.</param>
        /// <param name="matchPlates">if true align plate materials.</param>
        /// <param name="alignChordMaterials">if true align chord materials.</param>
        /// <param name="alignHeels">if true align heels.</param>
        /// <returns>true if the command succeeds.</returns>
        public virtual bool Execute(
            LormeNix.ModeledTruss.IModeledTrussFrame masterTruss, 
            IVariantTrussFrame[] variantTrusses, 
            bool alignWebs,
            SpliceAlignmentOption alignSplices,
            bool matchLumber, 
            bool matchPlates, 
            bool alignChordMaterials,
            bool alignHeels)
        {
            // Both Yes and AsNeeded map to true, so splices are aligned in either case and the
            // AsNeeded distinction is lost in the default.
            return this.Execute(
                masterTruss, 
                variantTrusses, 
                alignWebs, 
                !(alignSplices == SpliceAlignmentOption.No), 
                matchLumber, 
                matchPlates,
                alignChordMaterials,
                alignHeels);
        }

        /// <summary>
        /// The default ignores jobSettings and turns on every alignment, with splices set to Yes.
        /// </summary>
        public virtual void GetAlignCommandProperties(
        Settings.ISettingsContainer<ICommonJobSettings> jobSettings,
        out SpliceAlignmentOption shouldAlignSplices,
        out bool shouldAlignWebs,
        out bool shouldAlignChordMaterials,
        out bool shouldAlignHeels)
        {
            shouldAlignSplices = SpliceAlignmentOption.Yes;
            shouldAlignWebs = true;
            shouldAlignChordMaterials = true;
            shouldAlignHeels = true;
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="masterTruss">the master truss.</param>
        /// <param name="variantTrusses">the variant trusses.</param>
        /// <param name="alignWebs">if true align webs.</param>
        /// <param name="alignSplices">if true align splices.</param>
        /// <param name="matchLumber">if true align lumber materials.</param>
        /// <param name="matchPlates">if true align plate materials.</param>
        /// <param name="alignChordMaterials">if true align chord materials.</param>
        /// <param name="alignHeels">if true align heels.</param>
        /// <returns>true if the command succeeds.</returns>
        public abstract bool Execute(
            LormeNix.ModeledTruss.IModeledTrussFrame masterTruss, 
            IVariantTrussFrame[] variantTrusses, 
            bool alignWebs,
            bool alignSplices,
            bool matchLumber, 
            bool matchPlates, 
            bool alignChordMaterials,
            bool alignHeels);

        /// <summary>
        /// Gets whether this command should be executed with manager initiated autom,ated operations.
        /// </summary>
        /// <returns>true if the command should be applied as part of an autmated process.</returns>
        public virtual bool SupportsAutomatedExecution
        {
            get
            {
                // By default the command is left out of automated runs and shows no prompt.
                return false;
            }
        }

        /// <summary>
        /// Gets whether this command should show the prompt dialog.
        /// </summary>
        /// <returns>true if the prompt should be shown</returns>
        public virtual bool ShowPromptDialog
        {
            get
            {
                return false;
            }
        }
    }
}
