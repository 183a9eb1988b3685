// Stand-in for the data model of ActiproSoftware.Grids.Wpf's property grid
// (ActiproSoftware.Windows.Controls.Grids.PropertyData): the rows it shows (properties and
// categories), the factory that makes them from the selected objects, and a property row read
// through a PropertyDescriptor, whose traits a derived model can replace by overriding their Core
// members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    /// <summary>Which traits order the rows of the grid, most important first.</summary>
    [Flags]
    public enum DataModelSortImportance
    {
        Category = 1,
        Name = 2,
        SubcategoryText = 4,
        Low = 0,
    }

    /// <summary>Why a model is asked to refresh.</summary>
    public enum PropertyRefreshReason
    {
        /// <summary>The value of the property changed outside the grid.</summary>
        Value,

        /// <summary>The row is read again as it is, nothing known to have changed.</summary>
        Normal,

        /// <summary>The property's value changed.</summary>
        ValueChanged,

        /// <summary>The value of a property the row depends on changed.</summary>
        PropertyValueChanged,

        /// <summary>The property's traits (name, category, editor) changed.</summary>
        MetaDataChanged,
    }

    /// <summary>One row of the grid.</summary>
    public interface IDataModel : IDisposable
    {
        string DisplayName { get; }
    }

    /// <summary>What the grid asks its factory for: the objects selected in it.</summary>
    public interface IDataFactoryRequest
    {
        IList<object> DataObjects { get; }

        /// <summary>The row whose child rows are asked for; none for the grid's top rows.</summary>
        IDataModel Parent { get; }

        /// <summary>Whether the grid groups the rows under their categories.</summary>
        bool IsCategorized { get; }

        /// <summary>The category of the rows that name none.</summary>
        string MiscCategoryName { get; }
    }

    /// <summary>Makes the rows of the grid for the selected objects.</summary>
    public interface IDataFactory
    {
        IList<IDataModel> GetDataModels(IDataFactoryRequest request);
    }

    /// <summary>A row, with its place among its siblings and change notification.</summary>
    public abstract class DataModelBase : IDataModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract string DisplayName { get; }

        private bool _isExpanded;

        /// <summary>Orders the row among its siblings before their names do.</summary>
        public int SortOrder { get; set; }

        /// <summary>The row this row is a child of; none for a top row.</summary>
        public IDataModel Parent { get; set; }

        /// <summary>Whether the row shows its child rows.</summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value) return;
                _isExpanded = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsExpanded)));
            }
        }

        /// <summary>Whether the row has been set up; a derived row sets it once its traits are read.</summary>
        protected bool IsInitialized { get; set; }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Lets go of what the row holds; a row that holds nothing has nothing to do.</summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>A category row of the grid.</summary>
    public interface ICategoryModel : IDataModel
    {
    }

    /// <summary>A category row, under which the grid groups the properties of that category.</summary>
    public class CategoryModel : DataModelBase, ICategoryModel
    {
        private readonly string _displayName;

        public CategoryModel(string displayName)
        {
            _displayName = displayName;
        }

        public override string DisplayName => _displayName;

        /// <summary>The rows under the category.</summary>
        public IList<IDataModel> Children { get; } = new List<IDataModel>();

        /// <summary>The text that describes the category.</summary>
        public string Description { get; set; }
    }

    /// <summary>A property row of a target object, read and written through a PropertyDescriptor.</summary>
    public class PropertyDescriptorPropertyModel : DataModelBase, IPropertyModel
    {
        public PropertyDescriptorPropertyModel(object target, PropertyDescriptor propertyDescriptor)
        {
            Target = target;
            PropertyDescriptor = propertyDescriptor;
        }

        public object Target { get; }

        public PropertyDescriptor PropertyDescriptor { get; }

        public string Name => NameCore;

        public override string DisplayName => DisplayNameCore;

        public string Category => CategoryCore;

        public string Description => DescriptionCore;

        public TypeConverter Converter => ConverterCore;

        public Type ValueType => ValueTypeCore;

        public bool IsReadOnly => IsValueReadOnly;

        /// <summary>The property's value on its one target.</summary>
        public IList<object> Values => new List<object> { Value };

        /// <summary>Whether the value cannot be edited; a derived model may decide otherwise.</summary>
        public virtual bool IsValueReadOnly => IsValueReadOnlyCore;

        public bool IsModified => IsModifiedCore;

        public bool CanResetValue => CanResetValueCore;

        public bool IsLimitedToStandardValues => IsLimitedToStandardValuesCore;

        public IEnumerable StandardValues => StandardValuesCore;

        public DataModelSortImportance SortImportance => SortImportanceCore;

        public DataTemplate NameTemplate => NameTemplateCore;

        public DataTemplateSelector NameTemplateSelector => NameTemplateSelectorCore;

        public DataTemplate ValueTemplate => ValueTemplateCore;

        public DataTemplateSelector ValueTemplateSelector => ValueTemplateSelectorCore;

        /// <summary>The property's value on the target; the grid writes an edit here.</summary>
        public object Value
        {
            get { return ValueCore; }
            set
            {
                ValueCore = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        /// <summary>Puts the property back to its default value, where the descriptor has one.</summary>
        public virtual void ResetValue()
        {
            if (PropertyDescriptor != null && PropertyDescriptor.CanResetValue(Target))
            {
                PropertyDescriptor.ResetValue(Target);
                Refresh(PropertyRefreshReason.Value);
            }
        }

        /// <summary>Sets the value to the standard value after the current one, the first after the last.</summary>
        public bool CycleToNextStandardValue()
        {
            var values = new List<object>();
            if (StandardValues != null && !IsReadOnly)
            {
                foreach (object value in StandardValues) values.Add(value);
            }

            if (values.Count == 0) return false;
            Value = values[(values.IndexOf(Value) + 1) % values.Count];
            return true;
        }

        public void Refresh() => Refresh(PropertyRefreshReason.Normal);

        /// <summary>Tells the grid to read the model again.</summary>
        public void Refresh(PropertyRefreshReason reason)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(reason.ToString()));
        }

        protected virtual string NameCore => PropertyDescriptor?.Name;

        protected virtual string DisplayNameCore => PropertyDescriptor?.DisplayName;

        protected virtual string CategoryCore => PropertyDescriptor?.Category;

        protected virtual string DescriptionCore => PropertyDescriptor?.Description;

        protected virtual TypeConverter ConverterCore => PropertyDescriptor?.Converter;

        protected virtual Type ValueTypeCore => PropertyDescriptor?.PropertyType;

        protected virtual bool IsValueReadOnlyCore => PropertyDescriptor == null || PropertyDescriptor.IsReadOnly;

        protected virtual bool IsModifiedCore => PropertyDescriptor != null && PropertyDescriptor.ShouldSerializeValue(Target);

        protected virtual bool CanResetValueCore => PropertyDescriptor != null && PropertyDescriptor.CanResetValue(Target);

        protected virtual bool IsLimitedToStandardValuesCore => ConverterCore != null && ConverterCore.GetStandardValuesExclusive();

        protected virtual IEnumerable StandardValuesCore =>
            ConverterCore != null && ConverterCore.GetStandardValuesSupported() ? ConverterCore.GetStandardValues() : null;

        protected virtual DataModelSortImportance SortImportanceCore => DataModelSortImportance.Category | DataModelSortImportance.Name;

        protected virtual DataTemplate NameTemplateCore => null;

        protected virtual DataTemplateSelector NameTemplateSelectorCore => null;

        protected virtual DataTemplate ValueTemplateCore => null;

        protected virtual DataTemplateSelector ValueTemplateSelectorCore => null;

        protected virtual object ValueCore
        {
            get { return PropertyDescriptor?.GetValue(Target); }
            set { PropertyDescriptor?.SetValue(Target, value); }
        }
    }

    /// <summary>
    /// Makes the rows of the grid from the property models of each selected object: those without a
    /// category first, then a category row for each category named, followed by its properties.
    /// </summary>
    public abstract class DataFactoryBase : IDataFactory
    {
        public IList<IDataModel> GetDataModels(IDataFactoryRequest request)
        {
            var rows = new List<IDataModel>();
            var categories = new List<KeyValuePair<ICategoryModel, List<IDataModel>>>();
            var byName = new Dictionary<string, List<IDataModel>>(StringComparer.CurrentCulture);
            if (request?.DataObjects == null) return rows;
            foreach (object dataObject in request.DataObjects)
            {
                IList<IPropertyModel> models = GetPropertyModels(dataObject, request);
                if (models == null) continue;
                foreach (IPropertyModel model in models)
                {
                    string category = (model as CachedPropertyModelBase)?.Category ?? (model as PropertyDescriptorPropertyModel)?.Category;
                    if (string.IsNullOrEmpty(category))
                    {
                        rows.Add(model);
                        continue;
                    }

                    if (!byName.TryGetValue(category, out List<IDataModel> properties))
                    {
                        properties = new List<IDataModel>();
                        byName.Add(category, properties);
                        categories.Add(new KeyValuePair<ICategoryModel, List<IDataModel>>(CreateCategoryModel(category, request), properties));
                    }

                    properties.Add(model);
                }
            }

            foreach (var category in categories)
            {
                rows.Add(category.Key);
                rows.AddRange(category.Value);
            }

            return rows;
        }

        protected abstract IList<IPropertyModel> GetPropertyModels(object dataObject, IDataFactoryRequest request);

        protected virtual ICategoryModel CreateCategoryModel(string displayName, IDataFactoryRequest request) => new CategoryModel(displayName);
    }

    /// <summary>Orders the rows of the grid: by sort order, then by name.</summary>
    public class DataModelSortComparer : IComparer<IDataModel>, IComparer
    {
        public virtual int Compare(IDataModel lhs, IDataModel rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return 0;
            if (lhs == null) return -1;
            if (rhs == null) return 1;
            int order = ((lhs as DataModelBase)?.SortOrder ?? 0).CompareTo((rhs as DataModelBase)?.SortOrder ?? 0);
            return order != 0 ? order : string.Compare(lhs.DisplayName, rhs.DisplayName, StringComparison.CurrentCulture);
        }

        int IComparer.Compare(object x, object y) => Compare(x as IDataModel, y as IDataModel);
    }
}
