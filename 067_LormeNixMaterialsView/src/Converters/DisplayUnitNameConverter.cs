/*
 * Produces the display name of a measurement unit, optionally followed by the unit's own name in
 * brackets. The binding entry point accepts a material category property or an ExternalUnits value
 * and sends both through the typed overloads, which share the bracket formatting; any other value
 * yields an empty string.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.Materials.View.Converters
{
  public class DisplayUnitNameConverter : OneWayToTargetValueConverter
  {
    public string Convert( MaterialCategoryProperty mcp, bool appendUnitName = false )
    {
      if( mcp == null )
      {
        throw new ArgumentNullException( "mcp" );
      }

      // A property without a display unit gives an empty string rather than an exception.
      if( mcp.DisplayUnit.HasValue )
      {
        return Convert( mcp.DisplayUnit.Value.ToExternalUnit(), appendUnitName );
      }

      return string.Empty;
    }

    public string Convert( IExternalUnit externalUnit, bool appendUnitName = false )
    {
      if( externalUnit == null )
      {
        throw new ArgumentNullException( "externalUnit" );
      }

      string unitName = EnumToDisplayConverter.ToDisplayString( externalUnit.MeasurementUnit );
      if( appendUnitName )
      {
        unitName += " [" + externalUnit.Name + "]";
      }

      return unitName;
    }

    public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      // Only a boxed bool parameter turns the suffix on; null, or a string such as "True" coming
      // from markup, leaves it off.
      bool appendUnitName = parameter is bool? ? ( parameter as bool? ).Value : false;
      if( value is MaterialCategoryProperty )
      {
        return Convert( (MaterialCategoryProperty)value, appendUnitName );
      }

      if( value is ExternalUnits )
      {
        return Convert( ( (ExternalUnits)value ).ToExternalUnit(), appendUnitName );
      }

      return string.Empty;
    }
  }
}
