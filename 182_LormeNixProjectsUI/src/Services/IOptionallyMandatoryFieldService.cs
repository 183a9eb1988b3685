/*
 * Maps an OptionallyMandatoryFieldsEnum value to a description string.
 */
using LormeNix.Projects.UI.Dialogs.JobCreator;

namespace LormeNix.Projects.UI.Services
{
	public interface IOptionallyMandatoryFieldService
	{
		string GetDescription(OptionallyMandatoryFieldsEnum optionallyMandatoryFieldsEnum);
	}
}
