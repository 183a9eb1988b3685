/*
 * Chains the converters in Converters into one: each result is passed to the next, forward in list
 * order and backward in reverse order, stopping at Binding.DoNothing. The target type given to
 * each step comes from a path search over the converters' ValueConversion attributes. Each search
 * result is cached per source type, requested target type and direction. Attributes are read once
 * per converter as it enters the collection, and add, replace, remove and reset changes empty the
 * path cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    /// <summary>
    /// Converters nested inside the element in XAML become items of Converters, and their order is
    /// the pipe order.
    /// </summary>
    [ContentProperty("Converters")]
    public class PipedValueConverter : IValueConverter
    {
        /// <summary>
        /// Cache key for conversion paths; equality compares both types and the direction. Source
        /// is null when the value was null or unset.
        /// </summary>
        private class SourceTargetPair
        {
            private readonly Type _source;

            public Type Source
            {
                get { return _source; }
            }

            private readonly Type _target;

            public Type Target
            {
                get { return _target; }
            }

            private readonly Boolean _forward;

            public Boolean Forward
            {
                get { return _forward; }
            }

            /// <summary>
            /// Computed once and kept, which stays valid because every field it combines is
            /// readonly.
            /// </summary>
            private int? _hashCode;

            public SourceTargetPair(Type source, Type target, Boolean forward)
            {
                if (target == null)
                {
                    throw new ArgumentNullException("target");
                }

                _source = source;
                _target = target;
                _forward = forward;
            }

            public override bool Equals(object obj)
            {
                SourceTargetPair sourceTargetPair = obj as SourceTargetPair;

                return (sourceTargetPair != null)
                    && (this.Source == sourceTargetPair.Source)
                    && (this.Target == sourceTargetPair.Target)
                    && (this.Forward == sourceTargetPair.Forward);
            }

            public override int GetHashCode()
            {
                if (!_hashCode.HasValue)
                {
                    int factor = _source != null ? _source.GetHashCode() : 0;
                    // Operator precedence makes this ((factor << 5) + factor) ^ target hash, that
                    // is factor times 33 XOR the target hash; with factor 2 it gives 66 ^ target
                    // hash.
                    int hashCode = (factor << 5) + factor ^ _target.GetHashCode();
                    hashCode = (hashCode << 5) + hashCode ^ _forward.GetHashCode();
                    _hashCode = hashCode;
                }

                return _hashCode.Value;
            }
        }

        private readonly ObservableCollection<IValueConverter> _converters = 
            new ObservableCollection<IValueConverter>();

        public ObservableCollection<IValueConverter> Converters
        {
            get { return _converters; }
        }

        /// <summary>
        /// Attributes per converter instance, filled by the collection-changed handler. Adding the
        /// same instance twice throws, because Dictionary.Add rejects the duplicate key.
        /// </summary>
        private readonly Dictionary<IValueConverter, ValueConversionAttribute[]> _cachedAttributes =
            new Dictionary<IValueConverter, ValueConversionAttribute[]>();

        /// <summary>
        /// Paths store one type per converter position, which is why collection changes clear this
        /// cache.
        /// </summary>
        private readonly Dictionary<SourceTargetPair, Type[]> _conversionPaths =
            new Dictionary<SourceTargetPair, Type[]>();

        public PipedValueConverter()
        {
            // Attached before any item can be added, so every converter passes through the
            // attribute cache.
            _converters.CollectionChanged += OnConvertersCollectionChanged;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type[] conversionPath = GetConversionPath(value, targetType, true);
            object convertedValue = value;

            for (int i = 0; i < _converters.Count; i++)
            {
                // Each converter receives the path type at its own index as target type, while
                // parameter and culture are shared by every step.
                convertedValue = _converters[i].Convert(convertedValue, conversionPath[i], parameter, culture);

                // Later converters are skipped, and DoNothing reaches the binding, which then
                // leaves the target as it is.
                if (convertedValue == Binding.DoNothing)
                {
                    break;
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type[] conversionPath = GetConversionPath(value, targetType, false);
            object convertedValue = value;

            for (int i = _converters.Count - 1; i >= 0; i--)
            {
                convertedValue = _converters[i].Convert(convertedValue, conversionPath[i], parameter, culture);

                if (convertedValue == Binding.DoNothing)
                {
                    break;
                }
            }

            return convertedValue;
        }

        private Type[] GetConversionPath(object value, Type targetType, Boolean forward)
        {
            // Null and UnsetValue carry no type; a null source type lets the first step accept any
            // attribute.
            Type sourceType = (value != null) && (value != DependencyProperty.UnsetValue) ? value.GetType() : null;
            SourceTargetPair sourceTargetPair = new SourceTargetPair(sourceType, targetType, forward);
            Type[] conversionPath;

            // The search runs once per key, and later calls with the same value type, target type
            // and direction reuse the stored array.
            if (!_conversionPaths.TryGetValue(sourceTargetPair, out conversionPath))
            {
                conversionPath = GetConversionPath(sourceTargetPair);
                _conversionPaths.Add(sourceTargetPair, conversionPath);
            }

            return conversionPath;
        }

        /// <summary>
        /// Depth-first search with backtracking: selectedPath holds, for each converter, the index
        /// of the attribute being tried. Starting from one end of the list, each chosen attribute's
        /// input side must accept the previous output type. When a converter runs out of
        /// attributes, its choice resets to 0 and the search steps back one converter to try that
        /// one's next attribute. If a complete chain ends in a type assignable to the target, or in
        /// object, its types are returned; otherwise an empty array is.
        /// </summary>
        private Type[] GetConversionPath(SourceTargetPair key)
        {
            if (_converters.Count > 0)
            {
                ValueConversionAttribute[][] cachedAttributes = new ValueConversionAttribute[_converters.Count][];

                for (int i = 0; i < _converters.Count; i++)
                {
                    cachedAttributes[i] = _cachedAttributes[_converters[i]];
                }

                int[] selectedPath = new int[_converters.Count];
                int convIndex = key.Forward ? 0 : _converters.Count - 1;
                Type lastType = key.Source;

                // Example: A has [int to string] and B has [double to string, string to bool],
                // searching forward from int to bool. A's first attribute accepts int, giving
                // string. B's first needs double, so selectedPath[1] becomes 1. B's second accepts
                // string, giving bool at the end, and the path is [string, bool].
                while ((convIndex >= 0) && (convIndex < _converters.Count))
                {
                    // This converter's attributes are exhausted. Its choice is reset, and the
                    // previous converter moves to its next attribute; backing past the starting
                    // converter ends the search.
                    if (selectedPath[convIndex] >= cachedAttributes[convIndex].Length)
                    {
                        selectedPath[convIndex] = 0;
                        convIndex += key.Forward ? -1 : 1;

                        if ((convIndex < 0) || (convIndex >= _converters.Count))
                        {
                            break;
                        }

                        selectedPath[convIndex] += 1;
                        continue;
                    }

                    ValueConversionAttribute valueConversion
                        = cachedAttributes[convIndex][selectedPath[convIndex]];

                    // A null lastType, meaning an unknown source, accepts any attribute.
                    if ((lastType == null) || (GetSource(valueConversion, key.Forward).IsAssignableFrom(lastType)))
                    {
                        convIndex += key.Forward ? 1 : -1;
                        lastType = GetTarget(valueConversion, key.Forward);

                        if ((key.Forward && (convIndex == _converters.Count))
                            || (!key.Forward && (convIndex == 0)))
                        {
                            // A final type of object is accepted whatever the target, since its
                            // runtime value may still fit.
                            if (key.Target.IsAssignableFrom(lastType)
                                || lastType == typeof(object))
                            {
                                Type[] fullConversionPath = new Type[_converters.Count];

                                for (int i = 0; i < _converters.Count; i++)
                                {
                                    // Each entry is the chosen attribute's TargetType, taken in
                                    // list order.
                                    fullConversionPath[i] = cachedAttributes[i][selectedPath[i]].TargetType;
                                }

                                return fullConversionPath;
                            }
                        }
                    }
                    else
                    {
                        selectedPath[convIndex] += 1;
                    }
                }
            }

            // Also the result when Converters is empty.
            return (new Type[0]);
        }

        /// <summary>
        /// Backward, the attribute's sides swap, so its TargetType is the input; GetTarget mirrors
        /// this.
        /// </summary>
        private Type GetSource(ValueConversionAttribute attribute, Boolean forward)
        {
            return forward ? attribute.SourceType : attribute.TargetType;
        }

        private Type GetTarget(ValueConversionAttribute attribute, Boolean forward)
        {
            return forward ? attribute.TargetType : attribute.SourceType;
        }

        private void OnConvertersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    AddConverterAttributesToCache(e.NewItems);
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    AddConverterAttributesToCache(e.NewItems);
                    RemoveConverterAttributesFromCache(e.OldItems);
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    RemoveConverterAttributesFromCache(e.OldItems);
                    break;

                // Reset, raised by Clear, rebuilds the attribute cache from whatever the
                // collection holds afterwards.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    _cachedAttributes.Clear();
                    AddConverterAttributesToCache(this._converters);
                    break;

                default:
                    // Other actions return here, before the path cache is cleared.
                    return;
            }

            // Cached paths hold one type per converter position, so an add, replace, remove or
            // reset makes them stale.
            _conversionPaths.Clear();
        }

        private void AddConverterAttributesToCache(IList converters)
        {
            foreach (IValueConverter converter in converters)
            {
                object[] customAttributes
                    = converter.GetType().GetCustomAttributes(typeof(ValueConversionAttribute), false);

                // A converter type without the attribute is rejected when it enters the
                // collection, not later during conversion.
                if (!customAttributes.Any())
                {
                    throw new InvalidOperationException("All value converters added to PipedValueConverter " +
                        "must be decorated with at least one instance of ValueConversionAttribute.");
                }

                _cachedAttributes.Add(converter, customAttributes.Cast<ValueConversionAttribute>().ToArray());
            }
        }

        private void RemoveConverterAttributesFromCache(IList converters)
        {
            foreach (IValueConverter converter in converters)
            {
                _cachedAttributes.Remove(converter);
            }
        }
    }
}
