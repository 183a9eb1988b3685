/*
 * An entity's data type, with string range bounds, optional decimal places and optional default
 * and selection list ids.
 */
using System;

namespace LormeNix.Common.BusinessEntities
{
	public interface IDataTypeEntity
	{
		DataType DataType { get; set; }
		string MinRange { get; set; }
		string MaxRange { get; set; } 
		int? DecimalPlaces { get; set; }
		string SystemDefaultValue { get; set; }
		Guid? SelectionListCategoryId { get; set; }
		Guid? SystemDefaultId { get; set; }
	}
}
