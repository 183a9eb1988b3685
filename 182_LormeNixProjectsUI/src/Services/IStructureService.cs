/*
 * Extends IMinimalAuditStructureService with structure and model operations: imports, linking and
 * unlinking, removal, design updates, file paths and export. Most actions pair with a Can method
 * that takes no arguments, so the state being checked lives in the implementation. ImportTL,
 * OpenMultilinkModelDialog, UpdateFilePaths and ExportTalmeRaXML have no Can counterpart here.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
	public interface IStructureService : IMinimalAuditStructureService
	{
		bool IsEngineeringApplicationPluginAvailable { get; }

		StructureWrapper AuditStructureWrapper { get; set; }

		bool CanAddStructureFiles();
		bool CanImportStructure();
		bool CanImportTractGroups();
        bool CanImportOptionsModel();
        bool CanImportTruss();
		bool CanRemoveModel();
		bool CanLinkModel();
		bool CanUnlinkModel();
		bool CanSetTractModel();
		bool CanUpdateDesign();

		void ImportStructure();
		void ImportTractGroups();
        void ImportOptionsModel();
        void ImportTruss();
		void ImportTL();
		void RemoveModel();
		void LinkModel();
		void UnlinkModel();
		void OpenMultilinkModelDialog();
		void SetTractModel();
		void UpdateDesign();
		void UpdateFilePaths();
		void ShowAddStructureFilesDialog();
		
		/// <summary>
		/// Returns broken rules for the given structure, matching the method of the same signature
		/// on IOpenExternalProgramValidator.
		/// </summary>
		IList<BrokenRule> RefreshFileLocations(Structure structure);

		Structure GetExistingStructure();

		void ExportTalmeRaXML();
	}
}
