/*
 * Returns broken rules for a model file and job number. addCorrectiveMessage defaults to true.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Validation;

namespace LormeNix.Projects.UI.Services
{
	public interface IMinimalStructureService
	{
		IList<BrokenRule> GetModelLockStatus(string modelFilePath, string jobNumber, bool addCorrectiveMessage = true);
	}
}
