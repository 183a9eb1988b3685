/*
 * Manages program mappings that link a logical output program to a program path, looked up per
 * user and facility. Realizing a mapping attaches its logical program through the
 * OutputLogicalProgramManagerBC obtained from ManagerBCMapper, using the cached or cache-bypassing
 * read to match the call. Realization fails when that program can't be found. Path and owner
 * lookups run custom functions on the default TransactionManager and then finish the result
 * locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.SystemHelper;
namespace LormeNix.Reporting.BusinessManagers.Output
{
	public class OutputProgramMappingManagerBC : RootEntityManagerBC<OutputProgramMapping, OutputProgramMappingManagerBC>
	{
		/// <summary>
		/// Returns false when the referenced program id doesn't resolve, leaving
		/// OutputLogicalProgram unset.
		/// </summary>
		protected override bool Realize(OutputProgramMapping entity)
		{
			_ = entity.OutputLogicalProgramId;
			OutputLogicalProgram logicalProgram = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().Get(entity.OutputLogicalProgramId);
			if (logicalProgram == null)
			{
				return false;
			}
			entity.OutputLogicalProgram = logicalProgram;
			return true;
		}

		protected override bool RealizeBypassingCache(OutputProgramMapping entity)
		{
			_ = entity.OutputLogicalProgramId;
			OutputLogicalProgram logicalProgram = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().GetEntityBypassingCache(entity.OutputLogicalProgramId);
			if (logicalProgram == null)
			{
				return false;
			}
			entity.OutputLogicalProgram = logicalProgram;
			return true;
		}

		/// <summary>
		/// A non-string result from the custom function becomes null before path resolution. The
		/// method succeeds only when the resolved path is non-blank, and bestPath holds that
		/// resolved value either way.
		/// </summary>
		public bool TryGetBestProgramPath(Guid outputLogicalProgramId, Guid? userId, Guid? facilityId, out string bestPath)
		{
			TransactionManager defaultInstance = TransactionManager.DefaultInstance;
			bestPath = defaultInstance.ExecuteCustomFunction((Enum)OutputProgramMappingBC.CustomFunction.GetBestProgramPath, typeof(OutputProgramMapping), outputLogicalProgramId, userId, facilityId) as string;
			bestPath = PathHelper.ResolveProgramFolderRelativePath(bestPath);
			return !string.IsNullOrWhiteSpace(bestPath);
		}

		public IList GetAllItems()
		{
			return GetAllItems(null, Guid.Empty);
		}

		/// <summary>
		/// The custom function returns mapping ids for the given owner, and each id is loaded
		/// through Get in order. A null or empty result gives an empty array.
		/// </summary>
		public IList<OutputProgramMapping> GetMappingsByOwner(Guid? userId, Guid? facilityId)
		{
			Guid[] array = TransactionManager.DefaultInstance.ExecuteCustomFunction((Enum)OutputProgramMappingBC.CustomFunction.GetByOwnerId, typeof(OutputProgramMapping), userId, facilityId) as Guid[];
			if (array == null || array.Length < 1)
			{
				return new OutputProgramMapping[0];
			}
			OutputProgramMapping[] array2 = new OutputProgramMapping[array.Length];
			int num = 0;
			Guid[] array3 = array;
			foreach (Guid id in array3)
			{
				// A null returned by Get is stored as is, so the result can contain null entries.
				array2[num++] = Get(id);
			}
			return array2;
		}
	}
}
