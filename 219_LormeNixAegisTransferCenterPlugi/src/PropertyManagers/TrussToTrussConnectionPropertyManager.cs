/*
 * Defines a flat form for a truss-to-truss connection: five text fields and a yes/no radio group
 * for whether a layout is provided. CreateProperties creates the text fields empty and selects
 * Yes. UpdateProperties marks each empty text field as required. The static getters read values
 * back by id.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using LormeNix.Aegis.TransferCenterPlugin.Properties;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
	internal sealed class TrussToTrussConnectionPropertyManager : PropertyManager
	{
		/// <summary>
		/// Invalid takes the value 0, so no real property gets id 0. LayoutProvided is the id of
		/// the radio group, and LayoutProvided_Yes and LayoutProvided_No are the ids of its two
		/// boolean options.
		/// </summary>
		public enum PropertyIds
		{
			Invalid,
			DetailLabel,
			TieinTrussANumbers,
			MaxTieinLoad,
			TieinTrussAngle,
			GirderTrussANumbers,
			LayoutProvided,
			LayoutProvided_Yes,
			LayoutProvided_No
		}

		/// <summary>
		/// Uses `as` with `?.`, so a missing or differently typed property returns null instead of
		/// throwing. The other text getters follow the same pattern.
		/// </summary>
		public static string GetDetailLabel(PropertyCollection properties)
		{
			return (properties.Find((int) PropertyIds.DetailLabel) as TextProperty<string>)?.Value;
		}

		public static string GetTieinTrussANumbers(PropertyCollection properties)
		{
			return (properties.Find((int) PropertyIds.TieinTrussANumbers) as TextProperty<string>)?.Value;
		}

		public static string GetMaxTieinLoad(PropertyCollection properties)
		{
			return (properties.Find((int) PropertyIds.MaxTieinLoad) as TextProperty<string>)?.Value;
		}

		public static string GetTieinTrussAngle(PropertyCollection properties)
		{
			return (properties.Find((int) PropertyIds.TieinTrussAngle) as TextProperty<string>)?.Value;
		}

		public static string GetGirderTrussANumbers(PropertyCollection properties)
		{
			return (properties.Find((int) PropertyIds.GirderTrussANumbers) as TextProperty<string>)?.Value;
		}

		/// <summary>
		/// Reads only the Yes option. It returns true only when that option exists and its value is
		/// true, and returns false for a missing property or a null value. The No option is never
		/// read.
		/// </summary>
		public static bool GetLayoutProvided(PropertyCollection properties)
		{
			bool? value = (properties.Find((int) PropertyIds.LayoutProvided_Yes) as BooleanProperty)?.Value;
			if (value.GetValueOrDefault())
			{
				return true;
			}

			return false;
		}

		#region PropertyManager implementation

		public override List<IProperty> CreateProperties(Scheme scheme, SchemeFactors schemeFactors)
		{
			var properties = new List<IProperty>();

			properties.Add(new TextProperty<string>((int) PropertyIds.DetailLabel)
			{
				Name = Resources.DetailLabel,
				Value = string.Empty,
				Orientation = Orientation.Vertical
			});

			properties.Add(new TextProperty<string>((int) PropertyIds.TieinTrussANumbers)
			{
				Name = Resources.TrussToTrussConn_TieinTrussANumbers,
				Value = string.Empty,
				Orientation = Orientation.Vertical
			});

			properties.Add(new TextProperty<string>((int) PropertyIds.MaxTieinLoad)
			{
				Name = Resources.TrussToTrussConn_MaxTieinLoad,
				Value = string.Empty,
				Orientation = Orientation.Vertical
			});

			properties.Add(new TextProperty<string>((int) PropertyIds.TieinTrussAngle)
			{
				Name = Resources.TrussToTrussConn_TieinTrussAngle,
				Value = string.Empty,
				Orientation = Orientation.Vertical
			});

			properties.Add(new TextProperty<string>((int) PropertyIds.GirderTrussANumbers)
			{
				Name = Resources.TrussToTrussConn_GirderTrussANumbers,
				Value = string.Empty,
				Orientation = Orientation.Vertical
			});

			properties.Add(new RadioButtonGroup((int) PropertyIds.LayoutProvided)
			{
				Name = Resources.LayoutProvided,
				Orientation = Orientation.Vertical,
				Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>
				{
					new BooleanProperty((int) PropertyIds.LayoutProvided_Yes) {Name = Resources.Yes, Value = true},
					new BooleanProperty((int) PropertyIds.LayoutProvided_No) {Name = Resources.No}
				}
			});

			return properties;
		}

		/// <summary>
		/// Checks only the five text fields; the layout group is not validated. The check uses
		/// IsNullOrEmpty, so text made only of spaces is not flagged. The direct casts, unlike the
		/// getters, need each property to be present with the expected type.
		/// </summary>
		public override void UpdateProperties(JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh)
		{
			var detailLabelProp = (TextProperty<string>) jobInfo.Properties.Find((int) PropertyIds.DetailLabel);
			if (string.IsNullOrEmpty(detailLabelProp.Value))
			{
				detailLabelProp.ValidationError = Resources.ValidationError_Required;
			}

			var tieinTrussANumbersProp = (TextProperty<string>) jobInfo.Properties.Find((int) PropertyIds.TieinTrussANumbers);
			if (string.IsNullOrEmpty(tieinTrussANumbersProp.Value))
			{
				tieinTrussANumbersProp.ValidationError = Resources.ValidationError_Required;
			}

			var maxTieinLoadProp = (TextProperty<string>) jobInfo.Properties.Find((int) PropertyIds.MaxTieinLoad);
			if (string.IsNullOrEmpty(maxTieinLoadProp.Value))
			{
				maxTieinLoadProp.ValidationError = Resources.ValidationError_Required;
			}

			var tieinTrussAngleProp = (TextProperty<string>) jobInfo.Properties.Find((int) PropertyIds.TieinTrussAngle);
			if (string.IsNullOrEmpty(tieinTrussAngleProp.Value))
			{
				tieinTrussAngleProp.ValidationError = Resources.ValidationError_Required;
			}

			var girderTrussANumbersProp = (TextProperty<string>) jobInfo.Properties.Find((int) PropertyIds.GirderTrussANumbers);
			if (string.IsNullOrEmpty(girderTrussANumbersProp.Value))
			{
				girderTrussANumbersProp.ValidationError = Resources.ValidationError_Required;
			}
		}

		#endregion
	}
}
