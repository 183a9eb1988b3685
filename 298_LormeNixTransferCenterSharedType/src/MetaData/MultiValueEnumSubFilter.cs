/*
 * A multi-value filter over enum values that delegates its values, options and string forms to an
 * EnumMappingProvider. Typed access goes through the generic Get and Set methods, which forward to
 * the provider, and options can be loaded with a ResourceManager. The filter relays the provider's
 * Value and Values change notifications as its own. Copying replaces the provider with a clone of
 * the source's provider and subscribes to the new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Resources;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public sealed class MultiValueEnumSubFilter : MultiValueSubFilter
    {
        /// <summary>
        /// Not readonly because CopyFrom swaps in a cloned provider; every member reads through
        /// this field at call time, so each member follows the swap.
        /// </summary>
        private EnumMappingProvider _provider = new EnumMappingProvider();

        public MultiValueEnumSubFilter(int id)
            : base(id)
        {
            _provider.PropertyChanged += OnProviderPropertyChanged;
        }

        public EnumMapping? Value
        {
            get { return _provider.Value; }
        }

        public IReadOnlyCollection<EnumMapping> Values
        {
            get { return _provider.Values; }
            private set { _provider.Values = value; }
        }

        public IReadOnlyCollection<EnumMapping> Options
        {
            get { return _provider.Options; }
        }

        public override Type ValueType
        {
            get { return typeof(EnumMapping); }
        }

        protected override IEnumerable<string> StringValues
        {
            get { return _provider.StringValues; }
        }

        protected override IEnumerable<string> StringOptions
        {
            get { return _provider.StringOptions; }
        }

        protected override string StringValue
        {
            get { return _provider.StringValue; }
            set { _provider.StringValue = value; }
        }

        public T? GetValue<T>() where T : struct
        {
            return _provider.GetValue<T>();
        }

        public IEnumerable<T> GetValues<T>() where T : struct
        {
            return _provider.GetValues<T>();
        }

        public void SetValue<T>(T value)
        {
            _provider.SetValue(value);
        }

        public void SetValues<T>(IEnumerable<T> values) where T : struct
        {
            _provider.SetValues(values);
        }

        public List<T> GetOptions<T>() where T : struct
        {
            return _provider.GetOptions<T>();
        }

        public void SetOptions<T>(ResourceManager resourceManager, IEnumerable<T> options) where T : struct
        {
            _provider.SetOptions(resourceManager, options);
        }

        protected override void CopyFrom(GridSubFilter sf)
        {
            var value = (MultiValueEnumSubFilter) sf;

            base.CopyFrom(value);

            _provider = value._provider.Clone();
            // The clone carries none of this filter's subscriptions, so the handler is attached
            // again here; without it, changes to the new provider would not surface on this
            // filter.
            _provider.PropertyChanged += OnProviderPropertyChanged;
        }

        private void OnProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two names are relayed; other provider property names are not passed on.
            if (e.PropertyName == "Value" || e.PropertyName == "Values")
                OnPropertyChanged(e.PropertyName);
        }
    }
}
