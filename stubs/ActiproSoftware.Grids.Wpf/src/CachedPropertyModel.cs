// Stand-in for ActiproSoftware.Grids.Wpf's CachedPropertyModelBase
// (ActiproSoftware.Windows.Controls.Grids.PropertyData), as the report designer's edit boxes and
// converters (part 100) read it: a property row whose traits a derived model supplies through
// their Core members, keeping the value it is given, and which tells its listeners when they change.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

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

        /// <summary>The property's value on its one target.</summary>
        public virtual IList<object> Values => new List<object> { Value };

        protected virtual string NameCore => null;

        protected virtual object TargetCore => null;

        protected virtual object ValueCore { get; set; }

        protected virtual IEnumerable StandardValuesCore => null;

        protected virtual bool HasStandardValuesCore => StandardValues != null && StandardValues.Cast<object>().Any();

        /// <summary>Sets the value to the standard value after the current one, the first after the last.</summary>
        public virtual bool CycleToNextStandardValue()
        {
            var values = StandardValues?.Cast<object>().ToList() ?? new List<object>();
            if (values.Count == 0) return false;
            Value = values[(values.IndexOf(Value) + 1) % values.Count];
            return true;
        }
    }
}
