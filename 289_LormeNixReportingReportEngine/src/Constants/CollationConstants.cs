/*
 * String constants naming the XML elements and attributes for collation tree nodes, their
 * modifiers and the instructions. Being const, each value is copied into every calling assembly at
 * compile time, so a changed value takes effect in a dependent assembly only once it is rebuilt.
 * Several constants share the same string, for example ConfiguredValue, IncludeFileId, CommandId
 * and ResetPageNumber. Each of these is a separate literal, so editing one leaves its twins as
 * they were.
 */
namespace LormeNix.Reporting.ReportEngine.Constants
{
	public static class CollationConstants
	{
		#region CollationTree Consts

		/// <summary>
		/// Root element names for the eight node kinds; each value is the constant's name with the
		/// RootElementName suffix removed.
		/// </summary>
		public const string SequencedNodeRootElementName = "SequencedNode";
		public const string CollationGroupNodeRootElementName = "CollationGroupNode";
		public const string ContextLoopNodeRootElementName = "ContextLoopNode";
		public const string AnyAllowedLoopNodeRootElementName = "AnyAllowedLoopNode";
		public const string RunReportNodeRootElementName = "RunReportNode";
		public const string FallThroughNodeRootElementName = "FallThroughNode";
		public const string IncludeFileNodeRootElementName = "IncludeFileNode";
		public const string ProcessingCommandNodeRootElementName = "ProcessingCommandNode";

		/// <summary>
		/// CFNChildrenElementName maps to ChildNodes and CFNModifiersElementName maps to
		/// NodeModifiers, so the string does not always match the constant's name.
		/// </summary>
		public const string CFNImageIdElementName = "ImageId";
		public const string CFNNodeIdElementName = "NodeId";
		public const string CFNNameElementName = "Name";
		public const string CFNModifiersElementName = "NodeModifiers";
		public const string CFNChildrenElementName = "ChildNodes";

		/// <summary>
		/// CBNAllowedContextTypesElementName and CBNAllowedContextTypeElementName differ by one
		/// trailing s, forming a plural and singular pair.
		/// </summary>
		public const string CBNRequiredContextTypeElementName = "RequiredContextType";
		public const string CBNAllowedContextTypesElementName = "AllowedContextTypes";
		public const string CBNAllowedContextTypeElementName = "AllowedContextType";
		/// <summary>
		/// The value is RequiredContextManager, without the Type suffix that the constant's name
		/// carries.
		/// </summary>
		public const string CBNRequiredContextManagerTypeElementName = "RequiredContextManager";

		public const string RRNRequiredSecondaryContextElementName = "RequiredSecondaryContextType";
		public const string RRNOutputReportIdElementName = "OutputReportId";

		public const string FTNFallThroughTypeElementName = "FallThroughType";

		public const string IFNIncludeFileIdElementName = "IncludeFileId";
		public const string IFNConfiguredValueElementName = "ConfiguredValue";
		/// <summary>
		/// TreatLoadFailuresAsWarnings differs from the IFI constant TreatLoadErrorsAsWarnings, so
		/// the two names are not interchangeable.
		/// </summary>
		public const string IFNTreatLoadFailuresAsWarningsElementName = "TreatLoadFailuresAsWarnings";

		public const string PCNCommandIdElementName = "CommandId";
		public const string PCNCommandNameElementName = "CommandName";
		public const string PCNInteractiveCommandElementName = "InteractiveCommand";
		public const string PCNConfiguredValueElementName = "ConfiguredValue";

		#region Modifier Consts

		/// <summary>
		/// Root element names for the nine modifier kinds, following the same pattern as the node
		/// root names.
		/// </summary>
		public const string DynamicModifierRootElementName = "DynamicModifier";
		public const string FilterModifierRootElementName = "FilterModifier";
		public const string IntervalModifierRootElementName = "IntervalModifier";
		public const string OutputControlModifierRootElementName = "OutputControlModifier";
		public const string OutputImmediateStreamModifierRootElementName = "OutputImmediateStreamModifier";
		public const string OutputStreamBreakModifierRootElementName = "OutputStreamBreakModifier";
		public const string PageNumberModifierRootElementName = "PageNumberModifier";
		public const string RepeatModifierRootElementName = "RepeatModifier";
		public const string SortModifierRootElementName = "SortModifier";

		/// <summary>
		/// ModifierIdElementName has no group prefix, unlike the modifier-specific names that
		/// follow it.
		/// </summary>
		public const string ModifierIdElementName = "ModifierId";
		public const string DMHasDynamicInclusionElementName = "HasDynamicInclusion";
		public const string DMHasDynamicRepeatElementName = "HasDynamicRepeat";
		public const string DMIsNodeIncludedElementName = "IsNodeIncluded";

		public const string FMConfiguredValuesElementName = "ConfiguredValues";
		public const string FMConfiguredValueElementName = "ConfiguredValue";
		/// <summary>
		/// This is named as an attribute, not an element; SMConfiguredValueIdAttributeName carries
		/// the same ValueId string.
		/// </summary>
		public const string FMConfiguredValueIdAttributeName = "ValueId";
		/// <summary>
		/// Include and exclude filter ids each come as a plural and singular pair of names.
		/// </summary>
		public const string FMIncludeFilterIdsElementName = "IncludeFilterIds";
		public const string FMIncludeFilterIdElementName = "IncludeFilterId";
		public const string FMExcludeFilterIdsElementName = "ExcludeFilterIds";
		public const string FMExcludeFilterIdElementName = "ExcludeFilterId";

		public const string IMIntervalNumberElementName = "IntervalNumber";
		public const string IMAlwaysIncludeLastElementName = "AlwaysIncludeLast";

		public const string PNMStartPageNumberElementName = "StartPageNumber";

		public const string RMRepeatTimesElementName = "RepeatTimes";
		public const string RMKeepPageNumbersElementName = "KeepPageNumbers";
		public const string RMReuseArtefactsElementName = "ReuseArtefacts";

		public const string SMConfiguredValuesElementName = "ConfiguredValues";
		public const string SMConfiguredValueElementName = "ConfiguredValue";
		public const string SMConfiguredValueIdAttributeName = "ValueId";
		/// <summary>
		/// Sequences and sort orders each pair a plural element with a singular one that has its
		/// own id attribute, SequenceId or SortOrderId.
		/// </summary>
		public const string SMSequencesElementName = "Sequences";
		public const string SMSequenceElementName = "Sequence";
		public const string SMSequenceIdAttributeName = "SequenceId";
		public const string SMSortOrdersElementName = "SortOrders";
		public const string SMSortOrderElementName = "SortOrder";
		public const string SMSortOrderIdAttributeName = "SortOrderId";

		#endregion //Modifier Consts

		#endregion //CollationTree Consts

		#region Instructions Consts

		/// <summary>
		/// Root names for the three instruction kinds; they end in Instruction rather than Node.
		/// </summary>
		public const string IncludeFileInstructionRootElementName = "IncludeFileInstruction";
		public const string ProcessingCommandInstructionRootElementName = "ProcessingCommandInstruction";
		public const string ReportInstructionRootElementName = "ReportInstruction";

		public const string BIOriginalInstructionIndexElementName = "OriginalInstructionIndex";
		public const string BICurrentDataSelectionElementName = "CurrentDataSelection";
		public const string BIOriginalUserDataSelectionElementName = "OriginalUserDataSelection";

		public const string IFIIncludeFileIdElementName = "IncludeFileId";
		public const string IFIConfiguredValueElementName = "ConfiguredValue";
		public const string IFIDescriptionElementName = "Description";
		/// <summary>
		/// The value is DataProviderConnectionString, while PCIConnectionStringElementName is
		/// ContextManagerConnectionString, so the two connection string names differ.
		/// </summary>
		public const string IFIConnectionStringElementName = "DataProviderConnectionString";
		/// <summary>
		/// The constant's name says Inherits, but the value is UsesInheritedDeliveryType.
		/// </summary>
		public const string IFIInheritsDeliveryTypeElementName = "UsesInheritedDeliveryType";
		public const string IFIResolveMultipleElementName = "ResolveMultiple";
		public const string IFITreatLoadErrorsAsWarningsElementName = "TreatLoadErrorsAsWarnings";

		public const string IFIRunTimeInputValuesElementName = "RunTimeInputValues";
		/// <summary>
		/// The singular name under RunTimeInputValues is just Value, not RunTimeInputValue; the PCI
		/// group spells its own RuntimeInputValue with a lowercase t.
		/// </summary>
		public const string IFIRunTimeInputValueElementName = "Value";
		public const string IFIResetPageNumberElementName = "ResetPageNumber";

		public const string PCICommandIdElementName = "CommandId";
		public const string PCIConnectionStringElementName = "ContextManagerConnectionString";
		public const string PCIConfiguredValueElementName = "ConfiguredValue";
		public const string PCIRuntimeInputValueElementName = "RuntimeInputValue";
		/// <summary>
		/// The value is SettingValues, not SettingsValues as the constant's name reads.
		/// </summary>
		public const string PCISettingsValuesElementName = "SettingValues";

		public const string RIRunReportIdElementName = "RunReportId";
		public const string RIResetPageNumberElementName = "ResetPageNumber";
		public const string RISuppressEmptyPagesElementName = "SuppressEmptyPages";
		public const string RIStartNewOutputStreamElementName = "StartNewOutputStream";
		public const string RIImmediateOutputStreamElementName = "ImmediateOutputStream";
		public const string RIIncludeInImmediateOutputElementName = "IncludeInImmediateOutput";
		public const string RIReuseArtifactsIndexElementName = "ReuseArtifactsIndex";
		/// <summary>
		/// PageNumberingActions and PageNumberingAction form another plural and singular pair.
		/// </summary>
		public const string RIPageNumberingActionsElementName = "PageNumberingActions";
		public const string RIPageNumberingActionElementName = "PageNumberingAction";
		public const string RIAttachmentsFromPromptElementName = "AttachmentsFromPrompt";
		/// <summary>
		/// The singular name paired with AttachmentsFromPrompt is FilePath, not
		/// AttachmentFromPrompt.
		/// </summary>
		public const string RIAttachmentFromPromptElementName = "FilePath";

		#endregion //Instructions Consts
	}
}
