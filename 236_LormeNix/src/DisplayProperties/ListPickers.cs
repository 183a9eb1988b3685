/*
 * Models a property value chosen from a source list, either as a single item or, in
 * MultiSelectListPicker, as several items, and converts it to and from property-grid text.
 * ListPickerConverter offers the source items' strings as standard values and, on input, selects
 * the source item whose string matches. ListPickerMultiSelectConverter parses comma-separated text
 * into SelectedItems. Both converters fetch the current picker through
 * DisplayTypeConverter.GetValueFromContext, update that same object in place and return it as the
 * converted value, while the picker's ToString produces the text they parse back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.DisplayProperties
{
    [Serializable, TypeConverter(typeof(ListPickerConverter)), LormeNix.DisplayProperties.UIAutoTypeEditor(true)]
    public class ListPicker
    {
        /// <summary>
        /// Created with the object so that both constructors can add to it straight away.
        /// </summary>
        private System.Collections.ArrayList _selectedItems = new System.Collections.ArrayList();
        private bool _canMultiSelect;
        private System.Collections.IEnumerable _source;
        private object _selectedItem;

        public System.Collections.IEnumerable Source
        {
            get
            {
                return this._source;
            }
        }

        public object SelectedItem
        {
            get
            {
                return this._selectedItem;
            }
            set
            {
                this._selectedItem = value;
            }
        }


        /// <summary>
        /// Protected, so only subclasses such as MultiSelectListPicker switch ToString to the
        /// multi-item format.
        /// </summary>
        protected bool CanMultiSelect
        {
            get
            {
                return this._canMultiSelect;
            }
            set
            {
                this._canMultiSelect = value;
            }
        }

        public System.Collections.ArrayList SelectedItems
        {
            get
            {
                return this._selectedItems;
            }
            set
            {
                this._selectedItems = value;
            }
        }

        public ListPicker(System.Collections.IEnumerable source, object selectedItem)
        {
            this._source = source;
            this._selectedItem = selectedItem;

            // A non-null item is also recorded in SelectedItems so both views agree; null leaves
            // the list empty.
            if (selectedItem != null)
            {
                this.SelectedItems.Add(selectedItem);

            }
        }

        public ListPicker(System.Collections.IEnumerable source, System.Collections.ArrayList checkedItems)
        {
            this._source = source;

            // This constructor leaves SelectedItem null and fills only SelectedItems.
            if (checkedItems != null)
            {
                this.SelectedItems.AddRange(checkedItems);
            }
        }

        public override string ToString()
        {
            string result = string.Empty;

            // Example: multi-select with A and B gives "A ,B", single-select gives SelectedItem's
            // text, and no selection gives an empty string.
            if (CanMultiSelect)
            {
                if (SelectedItems.Count > 0)
                {
                    string temp = SelectedItems[0].ToString();
                    result += temp;

                    for (int index = 1; index < SelectedItems.Count; ++index)
                    {
                        temp = SelectedItems[index].ToString();
                        // The " ," joiner still parses, because the multi-select converter splits
                        // on commas and trims each part.
                        result += " ," + temp;
                    }
                }
            }
            else if (_selectedItem != null)
            {
                result = _selectedItem.ToString();
            }

            return result;
        }
    }

    [Serializable, TypeConverter(typeof(ListPickerMultiSelectConverter)), LormeNix.DisplayProperties.UIAutoTypeEditor(true)]
    public class MultiSelectListPicker : ListPicker
    {
        public MultiSelectListPicker(System.Collections.IEnumerable source, Object selectedItem)
            : base(source, selectedItem)
        {
            this.CanMultiSelect = true;
        }

        public MultiSelectListPicker(System.Collections.IEnumerable source, ArrayList checkedItems)
            : base(source, checkedItems)
        {
            this.CanMultiSelect = true;
        }
    }

    [Serializable]
    public class ListPickerConverter : TypeConverter
    {
        protected ListPicker GetListPicker(ITypeDescriptorContext context)
        {
            // Returns null when the current value is not a ListPicker, and every caller checks for
            // that.
            return DisplayTypeConverter.GetValueFromContext(context) as ListPicker;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            StandardValuesCollection result = null;

            // Returns null instead of standard values when the context, descriptor, picker or
            // source is missing.
            if (context != null && context.PropertyDescriptor != null)
            {
                ListPicker picker = GetListPicker(context);

                if (picker != null && picker.Source != null)
                {
                    System.Collections.Specialized.StringCollection list = new System.Collections.Specialized.StringCollection();
                    foreach (object item in picker.Source)
                    {
                        // Standard values are strings, not source items, so the chosen string
                        // returns through ConvertFrom to be matched.
                        list.Add(item.ToString());
                    }

                    result = new StandardValuesCollection(list);
                }

            }

            return result;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            if (t == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, t);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            object result = null;

            if (value is string)
            {
                string input = (string)value;
                ListPicker listPicker = GetListPicker(context);

                if (listPicker != null && listPicker.Source != null)
                {
                    // The picker is returned even when no item matches, and SelectedItem then
                    // keeps its previous value.
                    result = listPicker;

                    foreach (object item in listPicker.Source)
                    {
                        // Exact, case-sensitive comparison where the first matching source item
                        // wins; SelectedItems is not updated here.
                        if (item.ToString() == input)
                        {
                            listPicker.SelectedItem = item;
                            break;
                        }
                    }
                }
            }

            // Non-string input, or no picker with a source, is left to TypeConverter.ConvertFrom.
            if (result == null)
            {
                result = base.ConvertFrom(context, info, value);
            }

            return result;
        }
    }

    [Serializable]
    public class ListPickerMultiSelectConverter : ListPickerConverter
    {
        protected MultiSelectListPicker GetMultiSelectListPicker(ITypeDescriptorContext context)
        {
            return DisplayTypeConverter.GetValueFromContext(context) as MultiSelectListPicker;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            object result = null;

            if (value is string)
            {
                MultiSelectListPicker listPicker = GetMultiSelectListPicker(context);

                if (listPicker != null && listPicker.Source != null)
                {
                    result = listPicker;

                    //parse string and select out all individaul items
                    ArrayList intermediateStrings = new ArrayList((value as string).Split(','));

                    // Working copy of the source, so a matched item can be removed and never
                    // selected twice.
                    ArrayList list = new ArrayList();
                    foreach (object item in listPicker.Source)
                    {
                        list.Add(item);
                    }

                    // The old selection is cleared first, so input that matches nothing leaves
                    // nothing selected.
                    listPicker.SelectedItem = null;
                    listPicker.SelectedItems.Clear();
                    // Parts are walked last to first and each match is inserted at the front, so
                    // SelectedItems keeps typed order and SelectedItem ends as the first typed match.
                    // Example: "A, B" inserts B then A, leaving SelectedItem as A.
                    for (int selectedItem = intermediateStrings.Count - 1; selectedItem >= 0; selectedItem--)
                    {
                        string testString = (intermediateStrings[selectedItem] as string).Trim();

                        // Scanning from the end means that when several source items share the
                        // same text, the last of them is chosen.
                        for (int checkitem = list.Count - 1; checkitem >= 0; checkitem--)
                        {
                            object item = list[checkitem];

                            // Case-insensitive comparison of trimmed strings, so the part "b"
                            // selects a source item whose text is "B ".
                            if (string.Compare(item.ToString().Trim(), testString, true) == 0)
                            {
                                listPicker.SelectedItems.Insert(0, item);
                                listPicker.SelectedItem = item;
                                // Removing the match means that input such as "A, A" selects only
                                // one item when the source holds a single "A".
                                list.RemoveAt(checkitem);
                                break;
                            }
                        }

                    }
                }
            }

            if (result == null)
            {
                result = base.ConvertFrom(context, info, value);
            }

            return result;
        }
    }
}
