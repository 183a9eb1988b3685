/*
 * One formatted property value: its formatting id, an object-typed value for each formatting
 * aspect, the text value, and the metadata ids.
 */
using System;
namespace LormeNix.Common.BusinessEntities.ConditionalFormatting {

	public interface IConditionalFormattedProperty
	{
		int ConditionalFormattingId { get; set; }
		object TextColorValue { get; set; }
		object FontWeightValue { get; set; }
		object FontStyleValue { get; set; }
		object BackgroundColorValue { get; set; }
		object TextDecorationValue { get; set; }
		string Value { get; set; }
		Guid MetaDataObjectID { get; set; }
		Guid MetaDataPropertyID { get; set; }
	}
}
