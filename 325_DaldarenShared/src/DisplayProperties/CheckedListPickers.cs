using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Security;

// Check-list editors of the property grid built on SimpleCheckedBoxControlBase (its drop-down of
// check boxes edits them): part 020's search-and-view custom group and ribbon customisation
// properties show them.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A check list of texts: those checked out of those offered.
    /// </summary>
    [Serializable]
    public class CheckBoxPicker : SimpleCheckedBoxControlBase
    {
        public CheckBoxPicker(List<string> selected, List<string> available)
            : base(selected ?? new List<string>(), available ?? new List<string>())
        {
        }

        /// <summary>The texts checked, in the order offered.</summary>
        public IEnumerable<string> Value
        {
            get { return SelectedStrings.Cast<object>().Where(o => o != null).Select(o => o.ToString()).ToList(); }
        }

        public override SimpleCheckedBoxControlBase Copy()
        {
            return new CheckBoxPicker(Value.ToList(), AllDefaultStrings.Cast<object>().Select(o => o.ToString()).ToList());
        }
    }

    /// <summary>
    /// A check list of the values of a flags enumeration: the values set in a flags value checked,
    /// out of the values set in the options (all the enumeration's non-zero values by default).
    /// </summary>
    [Serializable]
    public class EnumCheckedListBoxControl : SimpleCheckedBoxControlBase
    {
        public EnumCheckedListBoxControl(Enum value)
            : this(value, null)
        {
        }

        public EnumCheckedListBoxControl(Enum value, Enum options)
            : base(SingleFlags(value, value), SingleFlags(value, options))
        {
        }

        /// <summary>
        /// The enumeration's single-flag values (non-zero, one bit or a defined value not made of
        /// others) that are set in the given value; every such value when it is null.
        /// </summary>
        private static ArrayList SingleFlags(Enum type, Enum within)
        {
            ArrayList list = new ArrayList();
            if (type == null)
                return list;
            ulong mask = within == null ? ulong.MaxValue : Convert.ToUInt64(within);
            foreach (Enum item in Enum.GetValues(type.GetType()))
            {
                ulong bits = Convert.ToUInt64(item);
                if (bits != 0 && (bits & (bits - 1)) == 0 && (mask & bits) == bits && !list.Contains(item))
                    list.Add(item);
            }
            return list;
        }

        /// <summary>The checked values or-ed together as the enumeration T (0 when none).</summary>
        public T GetSelectedValueFlags<T>() where T : struct
        {
            ulong bits = 0;
            foreach (object item in SelectedStrings)
            {
                if (item is Enum)
                    bits |= Convert.ToUInt64(item);
            }
            return (T)Enum.ToObject(typeof(T), bits);
        }
    }

    /// <summary>
    /// A check list of the licence categories a ribbon tab needs (none: the tab needs no licence).
    /// </summary>
    [Serializable]
    public class DisplayLicenseSelection : SimpleCheckedBoxControlBase
    {
        /// <summary>The categories checked.</summary>
        [Serializable]
        public class LicenseSelection
        {
            public LicenseSelection(LicenseCategory[] categories)
            {
                Categories = categories ?? new LicenseCategory[0];
            }

            public LicenseCategory[] Categories { get; }
        }

        public DisplayLicenseSelection(LicenseCategory[] required)
            : base(required ?? new LicenseCategory[0], Enum.GetValues(typeof(LicenseCategory)))
        {
        }

        public LicenseSelection ContainedSelection
        {
            get { return new LicenseSelection(SelectedStrings.OfType<LicenseCategory>().ToArray()); }
        }
    }
}
