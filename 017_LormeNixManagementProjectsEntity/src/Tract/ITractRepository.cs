/*
 * Declares reads and writes for tract options, option elevations, elevations and master options.
 * Its reads are keyed by project, transaction or structure ids.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tract
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.Tract;

	public interface ITractRepository
	{
		IEnumerable<TractOptionModel> GetTractOptionsByProjectsId(long projectId);

		/// <summary>
		/// Takes an array, so several options are added in one call, while each removal method
		/// takes a single model.
		/// </summary>
		void AddTractOptions(TractOptionModel[] tractOptions);

		void RemoveTractOption(TractOptionModel tractOption);

		void RemoveTractOptionElevation(TractOptionElevationModel tractOption);

		IEnumerable<TractElevationModel> GetTractElevationModels(long projectId);

		IEnumerable<TractOptionElevationModel> GetTractOptionsByStructureIds(IEnumerable<long> structureIds);

		IEnumerable<TractElevationModel> GetTractElevationModelsByTransactionId(long transactionId);

		IEnumerable<TractMasterOptionModel> GetMasterOptionModels(long projectId);

		void AddTractMasterOptionModel(TractMasterOptionModel masterOptionModel);

		/// <summary>
		/// Returns a nullable Guid, so callers must handle a structure with no linked model id.
		/// </summary>
		Guid? GetLinkedModelId(long structureId);

		void RemoveTractOptionModel(TractMasterOptionModel tractMasterOption);
	}
}
