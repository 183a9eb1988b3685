using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// The manufacturing facilities a transaction or structure can be made at (the overviews
    /// offer them).
    /// </summary>
    public partial class ManufacturingFacilityService
    {
    }

    /// <summary>
    /// Downloads and applies engineering seals (the item tools ribbon group uses it).
    /// </summary>
    public partial class SealService
    {
    }

    /// <summary>
    /// Adds the facility's automatically added items (the insert ribbon group uses it).
    /// </summary>
    public partial class AutoAddItemService
    {
    }

    /// <summary>
    /// The reasons the user has to give for a change, where the facility's audit configuration
    /// requires one.
    /// </summary>
    public partial interface IRequiredReasonService
    {
    }

    /// <summary>
    /// The required reason service that asks once for each audited property and keeps the
    /// answer for the screen.
    /// </summary>
    public partial class CachingRequiredReasonService : IRequiredReasonService
    {
    }

    /// <summary>
    /// The truss libraries of projects (the projects overview, the model importer and the multi
    /// family shell read and set them).
    /// </summary>
    public interface ITrussLibraryService
    {
        IEnumerable<string> GetAllUniqueTrussLibraryNames();

        string GetTrussLibrary(Project project);

        void SetTrussLibrary(Project project, string trussLibrary);

        void CheckForInvalidTrussSealFiles(Structure structure, Guid facilityId);
    }

    /// <summary>
    /// The truss library service the shell registers: the library names the truss library holds
    /// (through the library manager), and a project's library, which its structures carry.
    /// </summary>
    public class TrussLibraryService : ITrussLibraryService
    {
        /// <summary>
        /// The names a project's library can be chosen from: the truss library's list (its
        /// all-libraries and unassigned entries first, then the stored library names).
        /// </summary>
        public IEnumerable<string> GetAllUniqueTrussLibraryNames()
        {
            return LormeNix.Infrastructure.ManagerBC.TrussLibraryManagerBC.GetAllUniqueTrussLibraryNames();
        }

        /// <summary>
        /// The project's library: the one its structures that name a library all name; null where
        /// none names one or they name different ones.
        /// </summary>
        public string GetTrussLibrary(Project project)
        {
            if (project == null)
            {
                throw new ArgumentNullException(nameof(project));
            }

            var libraries = project.OrderTransactions
                .SelectMany(orderTransaction => orderTransaction.Structures)
                .Select(structure => structure.TrussLibrary)
                .Where(library => !string.IsNullOrEmpty(library))
                .Distinct()
                .ToList();
            return libraries.Count == 1 ? libraries[0] : null;
        }

        /// <summary>
        /// Makes the library the project's: every structure of its transactions takes it (they are
        /// saved with their transactions).
        /// </summary>
        public void SetTrussLibrary(Project project, string trussLibrary)
        {
            if (project == null)
            {
                throw new ArgumentNullException(nameof(project));
            }

            foreach (var orderTransaction in project.OrderTransactions)
            {
                foreach (var structure in orderTransaction.Structures)
                {
                    structure.TrussLibrary = trussLibrary;
                }
            }
        }

        /// <summary>
        /// After a model import: a seal group of the structure whose seal files were made (or
        /// downloaded) for a truss the structure no longer holds has seal files that no longer
        /// match its trusses, so it is marked as having none and saved. The facility's seal
        /// settings are not described by any part, so the facility changes nothing here.
        /// </summary>
        public void CheckForInvalidTrussSealFiles(Structure structure, Guid facilityId)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            // An unsaved structure has no stored seal groups.
            if (!structure.DatabaseId.HasValue)
            {
                return;
            }

            var groupManager = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            var structureItemIds = new HashSet<Guid>(ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetItems(structure).Select(item => item.Id));
            var sealGroups = (groupManager.GetAllItems(typeof(Structure), structure.Id, structure.DatabaseId) ?? new List<Group>())
                .OfType<SealGroup>()
                .Where(group => group.GroupContainerId == structure.Id && group.ArtifactStatus != SealArtifactStatus.None);
            foreach (SealGroup sealGroup in sealGroups.ToList())
            {
                if (sealGroup.GroupItems.OfType<SealGroupItem>().Any(groupItem => !structureItemIds.Contains(groupItem.ItemId)))
                {
                    sealGroup.ArtifactStatus = SealArtifactStatus.None;
                    groupManager.Update(sealGroup);
                }
            }
        }
    }
}
