/*
 * Displays and parses a cost or price change, held as a CostOrPriceFormatPair of amount and
 * format, with NaN as the no-change marker shown as the localized no-change text. Convert stores
 * the pair's format in a field that ConvertBack reuses, so parsing needs a prior Convert on the
 * same instance. Currency amounts use the ExternalUnits string set on this converter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View.Converters
{
  public class MaterialCostPriceConverter : IValueConverter
  {
    /// <summary>
    /// Immutable pair of an amount and the format saying whether it is a currency amount, a factor
    /// or a percentage.
    /// </summary>
    public class CostOrPriceFormatPair
    {
      private float _costOrPrice;
      private ChangeCostingAction.ChangeValueFormat _format;
      public float CostOrPrice
      {
        get { return _costOrPrice; }
      }

      public ChangeCostingAction.ChangeValueFormat Format
      {
        get { return _format; }
      }

      public CostOrPriceFormatPair( float costOrPrice, ChangeCostingAction.ChangeValueFormat format )
      {
        _costOrPrice = costOrPrice;
        _format = format;
      }
    }

    /// <summary>
    /// Stays null until the first Convert with a pair; while it is null, ConvertBack returns
    /// UnsetValue.
    /// </summary>
    private ChangeCostingAction.ChangeValueFormat? _valueFormat;
    private string _externalUnits;

    public string ExternalUnits
    {
      get { return _externalUnits; }
      set { _externalUnits = value; }
    }

    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      var pair = value as CostOrPriceFormatPair;
      if( pair == null )
      {
        return Binding.DoNothing;
      }

      _valueFormat = pair.Format;

      // NaN is checked before the format switch, so no change reads the same in every format.
      if( Single.IsNaN( (float)pair.CostOrPrice ) )
      {
        return Resource.MaterialCosting_NoChange;
      }

      switch( _valueFormat )
      {
        case ( ChangeCostingAction.ChangeValueFormat.Currency ):
          var currConverter = new CurrencyConverter();
          currConverter.ExternalUnits = _externalUnits;
          return currConverter.Convert( pair.CostOrPrice, targetType, null, culture );
        case ( ChangeCostingAction.ChangeValueFormat.Factor ):
          // A factor shows up to four decimals without trailing zeros, e.g. 1.25f gives "1.25" and
          // 2f gives "2".
          return pair.CostOrPrice.ToString( "#0.####", culture );
        case ( ChangeCostingAction.ChangeValueFormat.Percentage ):
          return new PercentageConverter().Convert( pair.CostOrPrice, targetType, null, culture );
      }

      // Reached only for a format that none of the cases handle.
      throw new ArgumentOutOfRangeException( "value", "The ChangeCostingAction.ChangeValueFormat value specified in costOrPricePair.Format is not supported.\r\n                  If it is a valid value, please update this method to support this new value." );
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      if( !_valueFormat.HasValue || targetType != typeof( CostOrPriceFormatPair ) )
      {
        return DependencyProperty.UnsetValue;
      }

      var str = value.ToString();
      // Empty input, or the no-change text compared ignoring case, goes back as NaN.
      if( ( str == string.Empty ) || ( string.Compare( str, Resource.MaterialCosting_NoChange, true ) == 0 ) )
      {
        return new CostOrPriceFormatPair( Single.NaN, _valueFormat.Value );
      }

      float costOrPrice = Single.NaN;

      switch( _valueFormat )
      {
        case ( ChangeCostingAction.ChangeValueFormat.Currency ):
          // The result is unboxed as decimal before narrowing to float, so the currency converter
          // must return a boxed decimal.
          costOrPrice = (float)(decimal)new CurrencyConverter() { ExternalUnits = _externalUnits }.ConvertBack( value, typeof( float ), null, culture );
          break;
        case ( ChangeCostingAction.ChangeValueFormat.Factor ):
          // Unparsable factor text becomes NaN, which then reads as no change.
          if( !Single.TryParse( str, NumberStyles.Number, culture, out costOrPrice ) )
          {
            costOrPrice = Single.NaN;
          }

          break;
        case ( ChangeCostingAction.ChangeValueFormat.Percentage ):
          // The percentage converter's result is unboxed as double here.
          costOrPrice = (float)(double)new PercentageConverter().ConvertBack( value, typeof( float ), null, culture );
          break;
        default:
          throw new ArgumentOutOfRangeException( "value", "The ChangeCostingAction.ChangeValueFormat value specified in costOrPricePair.Format is not supported.\r\n                  If it is a valid value, please update this method to support this new value." );
      }

      return new CostOrPriceFormatPair( costOrPrice, _valueFormat.Value );
    }
  }
}
