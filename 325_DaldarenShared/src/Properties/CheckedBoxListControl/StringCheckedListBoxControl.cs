/*
 * Specializes the checked-list value for strings. The List<string> inputs are turned into
 * ArrayLists for the base class, and SelectedValues turns the base class's selection back into a
 * typed list. The allowed list is kept by reference and handed to each copy, so copies share it
 * while their selections stay separate.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;
using Daldaren.Shared.DisplayProperties;


namespace Daldaren.Shared.Properties.CheckedBoxListControl
{
    /*
     * StringCheckedListBoxControl class.
	*/
    [Serializable]
    public class StringCheckedListBoxControl : SimpleCheckedBoxControlBase
    {
        public StringCheckedListBoxControl(List<string> selectedValues, List<string> allowedValues)
            : base(GetStrings(selectedValues), GetStrings(allowedValues))
        {
            this.allowedValues = allowedValues;
        }

        private static ArrayList GetStrings(List<string> values)
        {
            // A null list counts as empty, so either constructor argument may be null.
            if (values == null)
            {
                return new ArrayList();
            }
            else
            {
                ArrayList strings = new ArrayList(values.Count);
                foreach (string item in values)
                {
                    strings.Add(item);
                }
                return strings;
            }
        }

        List<string> allowedValues;

        public override SimpleCheckedBoxControlBase Copy()
        {
            return new StringCheckedListBoxControl(this.SelectedValues, this.AllowedValues);
        }

        public List<string> SelectedValues
        {
            get
            {
                List<string> strings = new List<string>();
                // Each element is cast to string as it is read, which holds while only strings are
                // selected.
                foreach (string str in this.SelectedStrings)
                {
                    strings.Add(str);
                }
                return strings;
            }
        }

        public List<string> AllowedValues
        {
            get
            {
                return this.allowedValues;
            }
        }
    }

}
