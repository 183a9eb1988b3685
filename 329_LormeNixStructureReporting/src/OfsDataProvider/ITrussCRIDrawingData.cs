/*
 * Supplies drawing input: a job portal, a model ID, font sizes with a default-size flag, and
 * MDSMConditionNumber.
 */
using Daldaren.ServiceInterfaces;
using System;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public interface ITrussCRIDrawingData
	{
		IJobPortalEx Portal { get; }
		Guid ModelID { get; }
		bool UseDefaultFontSize { get; }
		int FontSize { get; }
		int DimensionFontSize { get; }
		int MDSMConditionNumber { get; }
	}
}
