/*
 * Exposes a matrix's name, its cell values and the data type of its result, all get-only.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	/// IMatrix
	/// </summary>
	public interface IMatrix
	{
		string Name { get; }
		IEnumerable<CellValue> CellValues { get; }
		DataType ResultType { get; }
	}
}
