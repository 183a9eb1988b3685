// Stand-in for ActiproSoftware.Grids.Wpf's CachedPropertyModelBase
// (ActiproSoftware.Windows.Controls.Grids.PropertyData), as the report designer's edit boxes and
// converters (part 100) read it: a property row whose traits a derived model supplies through
// their Core members, keeping the value it is given, and which tells its listeners when they change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    public abstract class CachedPropertyModelBase : DataModelBase, IPropertyModel
    {
        public virtual string Name => NameCore;

        public override string DisplayName => Name;

        public virtual object Target => TargetCore;

        public virtual object Value
        {
            get { return ValueCore; }
            set { ValueCore = value; }
        }

        public virtual TypeConverter Converter => null;

        /// <summary>The values the property may take; null where any value goes.</summary>
        public virtual IEnumerable StandardValues => StandardValuesCore;

        public bool HasStandardValues => HasStandardValuesCore;

        /// <summary>The standard values as the grid shows them in its drop-down.</summary>
        public IEnumerable<string> StandardValuesAsStrings => StandardValuesAsStringsCore;

        /// <summary>The property's value on its one target.</summary>
        public virtual IList<object> Values => new List<object> { Value };

        public virtual string Category => CategoryCore;

        public virtual string Description => DescriptionCore;

        public virtual Type ValueType => ValueTypeCore;

        /// <summary>Whether the grid refuses edits of the value: the model's own say, or a read-only grid.</summary>
        public bool IsReadOnly => IsValueReadOnly;

        public virtual bool IsValueReadOnly => IsValueReadOnlyCore;

        public virtual bool IsModified => IsModifiedCore;

        /// <summary>Whether the property is shown once for several selected objects that all have it.</summary>
        public virtual bool IsMergeable => IsMergeableCore;

        public virtual bool IsLimitedToStandardValues => IsLimitedToStandardValuesCore;

        public virtual bool CanResetValue => CanResetValueCore;

        public virtual DataModelSortImportance SortImportance => DataModelSortImportance.Category | DataModelSortImportance.Name;

        public virtual DataTemplate NameTemplate => null;

        /// <summary>The resource key of the template that shows the name; null for the grid's own.</summary>
        public virtual object NameTemplateKey => null;

        public virtual DataTemplateSelector NameTemplateSelector => null;

        public virtual DataTemplate ValueTemplate => null;

        /// <summary>The resource key of the template that edits the value; null for the grid's own.</summary>
        public virtual object ValueTemplateKey => null;

        public virtual DataTemplateSelector ValueTemplateSelector => null;

        /// <summary>Whether the property can be taken away from its target (a list's entry); not by default.</summary>
        public virtual bool CanRemove => false;

        /// <summary>Whether a child can be added under the property (a list's new entry); not by default.</summary>
        public virtual bool CanAddChild => false;

        protected virtual string NameCore => null;

        protected virtual object TargetCore => null;

        protected virtual object ValueCore { get; set; }

        protected virtual IEnumerable StandardValuesCore => null;

        protected virtual bool HasStandardValuesCore => StandardValues != null && StandardValues.Cast<object>().Any();

        protected virtual IEnumerable<string> StandardValuesAsStringsCore =>
            StandardValues?.Cast<object>().Select(value => Converter != null && value != null ? Converter.ConvertToString(value) : value?.ToString());

        protected virtual string CategoryCore => null;

        protected virtual string DescriptionCore => null;

        protected virtual Type ValueTypeCore => Value?.GetType() ?? typeof(object);

        protected virtual bool IsValueReadOnlyCore => false;

        protected virtual bool IsModifiedCore => false;

        protected virtual bool IsMergeableCore => true;

        protected virtual bool IsLimitedToStandardValuesCore => false;

        protected virtual bool CanResetValueCore => false;

        /// <summary>Sets the value to the standard value after the current one, the first after the last.</summary>
        public virtual bool CycleToNextStandardValue()
        {
            var values = StandardValues?.Cast<object>().ToList() ?? new List<object>();
            if (values.Count == 0 || IsReadOnly) return false;
            Value = values[(values.IndexOf(Value) + 1) % values.Count];
            return true;
        }

        /// <summary>Puts the value back to its default; a model that can reset overrides this.</summary>
        public virtual void ResetValue()
        {
            Refresh(PropertyRefreshReason.Value);
        }

        public virtual void Remove()
        {
            throw new NotSupportedException("The property cannot be removed.");
        }

        public virtual void AddChild()
        {
            throw new NotSupportedException("No child can be added to the property.");
        }

        public void Refresh() => Refresh(PropertyRefreshReason.Normal);

        /// <summary>Tells the grid to read the model (and its children) again.</summary>
        public virtual void Refresh(PropertyRefreshReason reason)
        {
            RefreshChildren();
            OnPropertyChanged(new PropertyChangedEventArgs(reason == PropertyRefreshReason.Value ? nameof(Value) : null));
        }

        /// <summary>Reads the child rows again; a model without children has nothing to do.</summary>
        protected virtual void RefreshChildren()
        {
        }

    }
}

namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    /// <summary>A property row that stands for the same property of several selected objects, each a child row.</summary>
    public class MergedPropertyModel : CachedPropertyModelBase
    {
        public IList<IDataModel> Children { get; } = new List<IDataModel>();

        public override object Value
        {
            get { return (Children.FirstOrDefault() as IPropertyModel)?.Value; }
            set { foreach (IPropertyModel child in Children.OfType<IPropertyModel>()) child.Value = value; }
        }
    }
}
