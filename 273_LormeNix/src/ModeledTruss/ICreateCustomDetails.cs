/*
 * Builds custom truss details on a modeled detail, either fresh or from saved
 * ICustomDetailInformation, and updates them; GetDetailInformation reads that information back
 * from a design truss. The variable methods read user-defined variables and return information
 * carrying an edited value or an updated set.
 */
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	public interface ICreateCustomDetails
	{
		void CreateCustomTrussDetail(IModeledTrussDetail modelDetail);

		void CreateCustomTrussDetail(IModeledTrussDetail modelDetail, ICustomDetailInformation savedInfo);

		void UpdateCustomTrussDetail(IModeledTrussDetail modelDetail);

		ICustomDetailInformation GetDetailInformation(IDesignTruss trussToSave);

		IEnumerable<ILineParameterVariable> GetUserDefinedVariables(ICustomDetailInformation info);

		ICustomDetailInformation EditUserDefinedVariableValue<TValue>(ICustomDetailInformation info, ILineParameterVariable<TValue> variable, TValue editedValue);

		ICustomDetailInformation UpdateUserDefinedVariables(ICustomDetailInformation info, IEnumerable<ILineParameterVariable> updatedVariables);

		IEnumerable<string> GetSystemReservedVariableNames();
	}
}
