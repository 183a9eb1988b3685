/*
 * Produces the display text of one property of a wall or wall-component item, with the converter
 * parameter naming the property. Convert takes the trimmed parameter as a key and hands the item's
 * component to one of two lookups, one for ComponentWall and one for ComponentWallComponent, which
 * show flags as localized words, lengths through the shared LengthConverter and the rake as an
 * angle in the current unit scheme. Keys a lookup doesn't know give an empty string.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Resources;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{
	public class ComponentWallConverter : OneWayToTargetValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var valueToReturn = string.Empty;
			var item = value as ComponentItem;

			if ((parameter != null) && (parameter.ToString().Trim() != string.Empty))
			{
				string key = parameter.ToString().Trim();
				// The key itself is kept when the component is neither a wall nor a wall
				// component, so parameter "LengthDim" on another component shows "LengthDim"; with
				// a missing or blank parameter the result is empty.
				valueToReturn = key;

				var wall = item.Component as ComponentWall;
				var wallComponent = item.Component as ComponentWallComponent;

				if (wall != null)
				{
					valueToReturn = GetValuesForWall(key, wall, targetType, culture);
				}
				else
				{
					if (wallComponent != null)
					{
						valueToReturn = GetValuesForWallComponent(key, wallComponent, targetType, culture);
					}
				}
			}
			return valueToReturn;
		}

		private string GetValuesForWallComponent(string key, ComponentWallComponent wc, Type targetType, CultureInfo culture)
		{
			string returnString = string.Empty;

            switch (key)
            {
			case "IsSavedAsOpening":
				returnString = wc.IsSavedAsOpening ? Resource.Boolean_Yes : Resource.Boolean_No;
				break;
			case "LengthDim":
				returnString = ConvertLengthValues(wc.Length, targetType, culture);
				break;
			case "OpeningWidthDim":
				returnString = ConvertLengthValues(wc.OpeningWidth, targetType, culture);
				break;
			case "OpeningHeightDim":
				returnString = ConvertLengthValues(wc.OpeningHeight, targetType, culture);
				break;
			case "StudSpacingDim":
				returnString = ConvertLengthValues(wc.StudSpacing, targetType, culture);
				break;
			case "WallComponentType":
				// Named in full so the enum display converter from
				// LormeNix.Foundation.UI.Converters is used, not the EnumToDisplayConverter of
				// this namespace.
				returnString = LormeNix.Foundation.UI.Converters.EnumToDisplayConverter.ToDisplayString(wc.WallComponentType);
				break;
            }
          	return returnString;
		}

		/// <summary>
		/// Lengths go through LengthConverter with the "Small" parameter, and a null or UnsetValue
		/// result becomes an empty string so callers always get a string.
		/// </summary>
		private string ConvertLengthValues(double length, Type targetType, CultureInfo culture)
		{
			var returnValue = string.Empty;
			var lengthConverter = new LengthConverter();
			var result = lengthConverter.Convert(length, targetType, "Small", culture);
			if (result != null && result != System.Windows.DependencyProperty.UnsetValue)
			{
				returnValue = result.ToString().Trim();
			}
			return returnValue;
		}

		private string GetValuesForWall(string key, ComponentWall wall, Type targetType, CultureInfo culture)
		{
			string returnString = string.Empty;


			// Each key maps to one property; flags use the shared Yes/No resources except
			// InteriorFg and PanelizedFabricationFg, which name the location or fabrication type,
			// and key RakedFg reads the Raked property.
			if (key == "ContainsStaggeredStudsFg")
			{
				returnString = wall.ContainsStaggeredStudsFg ? Resource.Boolean_Yes : Resource.Boolean_No;
			}
			else if (key == "LoadBearingFg")
			{
				returnString = wall.LoadBearingFg ? Resource.Boolean_Yes : Resource.Boolean_No;
			}
			else if (key == "InteriorFg")
			{
				returnString = wall.InteriorFg ? ProjectManagement.Resources.Resource.WallPanelLocation_Interior : ProjectManagement.Resources.Resource.WallPanelLocation_Exterior;
			}
			else if (key == "GroundedFg")
			{
				returnString = wall.GroundedFg ? Resource.Boolean_Yes : Resource.Boolean_No;
			}
			else if (key == "SheathingFg")
			{
				returnString = wall.SheathingFg ? Resource.Boolean_Yes : Resource.Boolean_No;
			}
			else if (key == "RakedFg")
			{
				returnString = wall.Raked ? Resource.Boolean_Yes : Resource.Boolean_No;
			}
			else if (key == "PanelizedFabricationFg")
			{
				returnString = wall.PanelizedFabricationFg ? ProjectManagement.Resources.Resource.WallFabricationType_Panelized : ProjectManagement.Resources.Resource.WallFabricationType_FieldFramed;
			}
			else if (key == "LengthDim")
			{
				returnString = ConvertLengthValues(wall.Length, targetType, culture);
			}
			else if (key == "ThicknessDim")
			{
				returnString = ConvertLengthValues(wall.Thickness, targetType, culture);
			}
			else if (key == "RakeDim")
			{
				// The rake is converted to the external angle unit the current unit scheme assigns
				// to "AngleSpecial" and shown with two decimals, so a converted 12.5 reads
				// "12.50".
				var rakedUnitsMap = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<AngleMeasurementUnit>("AngleSpecial");
                returnString = UnitsAPI.ConvertToExternal<AngleMeasurementUnit, double>(wall.RakeDim, rakedUnitsMap.MeasurementUnit).ToString("N2");
			}
			else if (key == "StudSpacingDim")
			{
				returnString = ConvertLengthValues(wall.StudSpacing, targetType, culture);
			}
			else if (key == "StudMaterial")
			{
				returnString = wall.StudMaterial;
			}
			return returnString;
		}
	}
}
