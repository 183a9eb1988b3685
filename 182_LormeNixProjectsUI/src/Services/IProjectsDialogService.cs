/*
 * Declares dialogs and UI helpers for the projects UI: delete warnings, quantity splitting,
 * calendar choice, date moving, design status checks, a multiple item profile window, attachments,
 * archive purge settings, structure templates and the option manager. Return types differ by
 * method. They range from ResultValue and MessageBoxResult to a Tuple of flags and a Task for the
 * option manager.
 */
using System;
using System.Windows;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using LormeNix.Administration.BusinessEntities.Scheduling;
using System.Collections.Generic;
using LormeNix.Projects.UI.Shared;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Defaults;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.Projects.UI.Services
{
	public interface IProjectsDialogService
	{
		ResultValue ShowDeleteWarningDialog(string typeOfEntityToDelete, string referenceOfEntityToDelete);

		/// <summary>
		/// quantitySelected is passed by ref. The caller supplies a starting quantity and reads any
		/// chosen value from the same variable, next to the MessageBoxResult.
		/// </summary>
		MessageBoxResult ShowSplitQuantitiesDialog(string itemName, int itemTotalQuantity, ref int quantitySelected);
		Calendar ShowSelectCalendarsDialog(List<Calendar> calendars);
		IList<TrackingPoint> OpenDateMoverReviewDialog(ITrackableEntity trackableEntity, TrackingPoint trackingPoint, AuditManager auditManager);

		/// <summary>
		/// Returns two flags as a Tuple, and the second one is nullable like the
		/// isImportAllFailedOrUndesignedItems argument.
		/// </summary>
		Tuple<bool, bool?> CheckDesignStatus(SimpleDesignStatus? designStatus, bool? isImportAllFailedOrUndesignedItems, string itemName, bool isTrussItem);
		IMultipleItemProfileDisplayWindow CreateMultipleItemProfileDisplayWindow();

		void OpenToAttachmentsFolder(CommonBusinessObjectType? attachmentLevel, BusinessObjectMetadata businessObject, long databaseId);

		bool ShowArchivePurgeSettingsDialog();

		/// <summary>
		/// Structure is qualified through ProjectManagement under the LormeNix namespace, because
		/// this file does not import the ProductItemStructures namespace.
		/// </summary>
		bool ShowStructureTemplateSelectorIfNoTemplateSelected(ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, Guid facilityId);

		/// <summary>
		/// Returns a Task, so callers can await the option manager.
		/// </summary>
		System.Threading.Tasks.Task ShowOptionManagerDialog(ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, bool createNewModel);
	}
}
