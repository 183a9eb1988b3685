/*
 * Converts a backing object into a display value on first read and caches it until the edit value
 * changes. The conversion comes from an IValueConverter or a delegate; with convertBack, the first
 * EditValue read replaces the backing object with the converted-back display value, once.
 */
using LormeNix.Foundation.Utilities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Shared.ItemList
{
   public class LazyLoadGridCell<T, U> : ObservableObject
   {
      private U _displayValue;
      private T _originalObject;
      private bool _isInitialized;
      private bool _convertBack;
      private object _converterValue;
      private Func<object, U> _displayConverter;
      private Func<object, T> _editConverter;
  
      public LazyLoadGridCell(T backingValue, IValueConverter displayConverter, bool convertBack = false, object converterValue = null, object converterParameter = null)
      {
        _originalObject = backingValue;

        _convertBack = convertBack;
        // Results not of type U, null included, become default(U).
        _displayConverter = o => 
        {
          object obj = displayConverter.Convert(o, typeof(U), converterParameter, CultureInfo.InvariantCulture);
          if(obj is U) return (U)obj;
          return default(U);
        };
        if(convertBack)
        {
          _editConverter = o =>
          {
            object obj = displayConverter.ConvertBack(o, typeof(T), converterParameter, CultureInfo.InvariantCulture);
            if(obj is T) return (T)obj;
            return default(T);
          };
        }
        // A non-null converterValue is converted in place of the backing object.
        _converterValue = converterValue;
      }

      /// <summary>
      /// This overload never enables convert-back, so EditValue returns the backing object
      /// unchanged.
      /// </summary>
      public LazyLoadGridCell(T backingValue, Func<object, U> converter)
      {
        _originalObject = backingValue;
        _displayConverter = converter;
      }

      public U DisplayValue
      {
        get
        {
          if(!_isInitialized)
          {
            _displayValue = _displayConverter(_converterValue ?? (object)_originalObject);
            _isInitialized = true;
          }
          return _displayValue;
        }
      }

      public T EditValue
      {
        get
        {
          if(_convertBack && _editConverter != null)
          {
            _originalObject = _editConverter(DisplayValue);
            // Clearing the flag limits the round trip to one read.
            _convertBack = false;
          }
          return _originalObject;
        }
        set
        {
          // When Set reports a change, the cache is cleared so the next DisplayValue read converts
          // again.
          if(Set(ref _originalObject, value))
            _isInitialized = false;
        }
      }
   }
}
