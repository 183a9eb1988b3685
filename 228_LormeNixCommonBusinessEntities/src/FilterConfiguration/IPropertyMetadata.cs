/*
 * A property's field, id and owning object, with data-type tests. IsSame compares two properties
 * and, by default, also passes true for includeDynamicBusinessObjectType.
 */
using System;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
	public interface IPropertyMetadata
	{
		string FieldName { get; }
		Guid Id { get; }
		bool IsEditable { get; set; }

		bool IsLength { get; }
		bool IsBool { get; }
		bool IsDate { get; }
		bool IsTime { get; }
		bool IsCurrency { get; }
		bool IsNumeric { get; }
		bool IsPercentage { get; }

		Guid BusinessObjectMetadataId { get; }

		bool IsSame(IPropertyMetadata other, bool includeDynamicBusinessObjectType = true);
	}
}
