/*
 * Covers manual production tracking. Opening the tracker for a structure returns a ResultInfo, a
 * production date yields a collection of Shift items, and SaveShifts takes such a collection.
 */
using System;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
	public interface IManualProductionService
	{
		ResultInfo OpenManualProductionTracker(Structure structure);

		EnhancedObservableCollection<Shift> CreateNewProductionDate(DateTime productionDate);

		void SaveShifts(EnhancedObservableCollection<Shift> shifts);
	}
}
