using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using System;
using System.Globalization;
using System.Linq;

namespace LormeNix.Scheduling.UI.Converters
{
	/// <summary>
	/// Display text for a scheduling attribute, formatted by its property's unit or data type. Null
	/// info or a blank value gives an empty string.
	/// </summary>
	public class QueryPropertyValueConverter : OneWayToTargetValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string propertyValue = string.Empty;
			SchedulingAttributesInfo info = value as SchedulingAttributesInfo;

			if (info != null)
			{
				if (!string.IsNullOrWhiteSpace(info.Value))
				{
					// The raw value stays when the property is unknown or matches no branch below.
					propertyValue = info.Value;

					var property = MetadataParser.GetProperty(info.MetaDataObjectID, info.MetaDataPropertyID);
					// this is an odd case because we might need to check to make sure the value is a Unit before displaying it
					if (null != property && property.Id == Metadata.UserDefinedFieldBusinessPropertyValue)
					{
						// check if this is a user defined field that was a unit.  We need to convert it to a DataType
						UserDefinedFieldManagerBC udfManager = ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>();
						// Only the first configuration ID is looked up as the user defined field.
						Guid udfId = info.ConfigurationID.FirstOrDefault();
						UserDefinedField udf = udfManager.Get(udfId);
						// Only Length fields are converted; other field types show the raw value.
						if (null != udf && udf.DataType == DataType.Length)
						{
							propertyValue = (string)new LengthConverter().Convert(info.Value, targetType, parameter, culture);
						}
					}
					else if (null != property && (Metadata.TrackingPointBusinessPropertyIsCompleted == property.Id || Metadata.TrackingPointBusinessPropertyIsCompleted == property.SourcePropertyId))
					{
						// The value must read "True" or "False" in any case, since bool.Parse
						// throws on anything else.
						bool boolValue = bool.Parse(info.Value);
						propertyValue = boolValue ? ProjectManagement.Resources.Resource.Yes : ProjectManagement.Resources.Resource.No;
					}
					else if (null != property)
					{
						// Branches are tried in order and the first match wins. The Is flags are
						// checked before the DataType read here, so a volume property never
						// reaches the currency or percentage branch.
						DataType type = DataType.Text;
						property.TryGetDynamicMetadata<DataType>("DataType", out type);

						// some of the gridcolumns are being loaded in as strings instead of specified data types
						if (property.IsVolume)
						{
							// Volume, distance and area pass their helper parameter instead of the
							// caller's parameter.
							propertyValue = (string)QueryPropertiesTemplateHelper.VolumeConverter.Convert(info.Value, targetType, QueryPropertiesTemplateHelper.VolumeConverterParameter, culture);
						}
						else if (property.IsSpecialVolume)
						{
							propertyValue = (string)QueryPropertiesTemplateHelper.VolumeSpecialConverter.Convert(info.Value, targetType, parameter, culture);
						}
						else if (property.IsLength || type == DataType.Length)
						{
							propertyValue = (string)QueryPropertiesTemplateHelper.LengthConverter.Convert(info.Value, targetType, parameter, culture);
						}
						else if (property.IsForce)
						{
							propertyValue = (string)QueryPropertiesTemplateHelper.ForceConverter.Convert(info.Value, targetType, parameter, culture);
						}
						else if (property.IsDayOfWeek)
						{
							// this is somewhat odd, but we need to be able to convert this into a day of the week, even in the task scheduling view when
							// the task is null (due to being preview item)
							propertyValue = ConvertDateTimeToDayOfWeek(info.Value);
						}
						else if (property.IsCurrency || type == DataType.Currency)
						{
							// These converters return null for unparsable text, so the result
							// becomes null rather than the raw value. The same holds for
							// percentage.
							propertyValue = (string)new CurrencyConverter().Convert(info.Value, targetType, parameter, culture);
						}
						else if (property.IsPercentage || type == DataType.Percentage)
						{
							propertyValue = (string)new PercentageConverter().Convert(info.Value, targetType, parameter, culture);
						}
						else if (property.IsDistance)
						{
							propertyValue = (string)QueryPropertiesTemplateHelper.DistanceConverter.Convert(info.Value, targetType, QueryPropertiesTemplateHelper.DistanceConverterParameter, culture);
						}
						else if (property.IsArea)
						{
							propertyValue = (string)QueryPropertiesTemplateHelper.AreaConverter.Convert(info.Value, targetType, QueryPropertiesTemplateHelper.AreaConverterParameter, culture);
						}
					}
				}
			}
			return propertyValue;
		}

		/// <summary>
		/// Gives the day name in the current culture, or an empty string if the text is not a date.
		/// </summary>
		private string ConvertDateTimeToDayOfWeek(string value)
		{
			DateTime date;
			if (DateTime.TryParse(value, out date))
			{
				return date.ToString("dddd");
			}
			return string.Empty;
		}
	}
}
