// Stand-in for ActiproSoftware.Grids.Wpf's CachedPropertyModelBase
// (ActiproSoftware.Windows.Controls.Grids.PropertyData), as the report designer's edit boxes and
// converters (part 100) read it: a property row whose name, value and standard values a derived
// model supplies, and which tells its listeners when they change.
using System.Collections;
using System.ComponentModel;

namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    public abstract class CachedPropertyModelBase : DataModelBase, IPropertyModel
    {
        public abstract string Name { get; }

        public override string DisplayName => Name;

        public abstract object Target { get; }

        public abstract object Value { get; set; }

        public virtual TypeConverter Converter => null;

        /// <summary>The values the property may take; null where any value goes.</summary>
        public virtual IEnumerable StandardValues => null;

        public bool HasStandardValues => StandardValues != null && StandardValues.GetEnumerator().MoveNext();

        /// <summary>The property's value on its one target.</summary>
        public IList Values => new[] { Value };

        /// <summary>Sets the value to the standard value after the current one, the first after the last.</summary>
        public bool CycleToNextStandardValue()
        {
            var values = new ArrayList();
            if (StandardValues != null)
            {
                foreach (object value in StandardValues) values.Add(value);
            }

            if (values.Count == 0) return false;
            Value = values[(values.IndexOf(Value) + 1) % values.Count];
            return true;
        }
    }
}
