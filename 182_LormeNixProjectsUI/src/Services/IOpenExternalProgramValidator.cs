/*
 * Pairs a Can check with an Open action for the structure, elevation and engineering programs. Two
 * further queries return broken rules for model locks and file locations.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
	public interface IOpenExternalProgramValidator
	{
		/// <summary>
		/// The Can methods take no arguments, so whatever they check comes from the
		/// implementation's own state.
		/// </summary>
		bool CanOpenStructure();
		bool CanOpenElevation();
		bool CanOpenEngineering();

		void OpenStructure();
		void OpenElevation();
		void OpenEngineering();

		IList<BrokenRule> GetModelLockStatus(string modelFilePath, string jobNumber, bool addCorrectiveMessage = true);
		
		IList<BrokenRule> RefreshFileLocations(Structure structure);
	}
}
