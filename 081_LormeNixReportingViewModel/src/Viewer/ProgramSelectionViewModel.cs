namespace LormeNix.Reporting.ViewModel.Viewer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Reporting.BusinessEntities.Output;
    using LormeNix.Reporting.BusinessManagers.Output;
    using LormeNix.Reporting.Helper.HeadlessProcessing;
    using LormeNix.Reporting.View.Viewer;
    using static LormeNix.Reporting.BusinessManagers.Helpers.LoggedInUserHelper;

    /// <summary>
    /// Asks the user to map the logical programs that a scheme's reports are opened with to the
    /// programs of this computer, where a program is not mapped yet (the program mappings of the
    /// user and facility, edited as in the program mapping dialog).
    /// </summary>
    public class ProgramSelectionViewModel : ProgramMappingViewModel
    {
        /// <summary>
        /// True where every logical program the reports open their files with is mapped, or the user
        /// maps them; false where the user cancels.
        /// </summary>
        public static bool PromptForProgramMapping(OutputScheme scheme, IReadOnlyList<OutputReport> usedReports)
        {
            var usedPrograms = new HashSet<Guid>(usedReports
                .Select(report => report.OverriddenDeliveryDefinition ?? report.DeliveryDefinition)
                .Where(definition => definition != null && definition.FileOpenWithType == FileOpenWithType.LogicalProgram && definition.OutputLogicalProgramId.HasValue)
                .Select(definition => definition.OutputLogicalProgramId.Value));
            if (usedPrograms.Count == 0) return true;

            Guid userId = UserId;
            Guid facilityId = FacilityIdFromUserId(userId);
            var mapped = new HashSet<Guid>(ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>()
                .GetMappingsByOwner(userId, facilityId)
                .Where(mapping => !string.IsNullOrWhiteSpace(mapping.PhysicalProgram))
                .Select(mapping => mapping.OutputLogicalProgramId));
            if (usedPrograms.All(mapped.Contains)) return true;

            if (HeadlessProcessingHelper.IsProcessingHeadless)
            {
                // No user to ask: the submission fails.
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptProgramMappingsError");
            }

            var view = new ProgramSelectionWindow { DataContext = new ProgramSelectionViewModel() };
            return view.ShowDialog().GetValueOrDefault(false);
        }
    }
}
