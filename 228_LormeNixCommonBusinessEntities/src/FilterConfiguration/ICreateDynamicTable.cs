using System;
using LormeNix.Common.BusinessEntities.Methods;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
	/// <summary>
	/// This interface is used for CalculatedValues and DisplayProperties to emit a CTE for dynamic user defined fields from the DynamicTable table.
	/// </summary>
	public interface ICreateDynamicTable
	{
		/// <summary>
		/// Returns SQL text for a common table expression; getMethodById resolves methods
		/// referenced by the value.
		/// </summary>
		string BuildCommonTableExpression(Guid dynamicId, BusinessObjectMetadata context, string columnName, string tableAlias, Func<Guid, Method> getMethodById);
	}
}
