/*
 * Pairs a Type with a DataTemplate through two plain settable properties with no checks, so either
 * may be null.
 */
namespace LormeNix.Foundation.UI
{
    using System;
    using System.Windows;

    public sealed class DataTemplateMapping
    {
        private Type _type;
        private DataTemplate _dataTemplate;

        public Type Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public DataTemplate DataTemplate
        {
            get { return _dataTemplate; }
            set { _dataTemplate = value; }
        }
    }
}
