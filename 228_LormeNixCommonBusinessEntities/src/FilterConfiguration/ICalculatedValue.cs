/*
 * A read-only view of a calculated query column: its expression, names, data type, precision and
 * position in the query.
 */
using System;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
	public interface ICalculatedValue
	{

		Guid Id { get; }
		string Expression { get; }
		string FieldName { get; }
		string Alias { get; }
		bool IsSelected { get; }
		DataType DataType { get; }
		byte DecimalPlaces { get; }
		Type TypeOfDataType { get; }
		short ItemOrderInQuery { get; }
	}
}
