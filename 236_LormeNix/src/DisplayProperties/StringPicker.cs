/*
 * Provides a drop-down selection model: StringPicker holds a list of text/data nodes plus a
 * current index, and its converters map between the selected node and its text.
 * StringPickerConverter lists one picker per node as standard values and selects by text, first
 * case-sensitively and then not. It builds results by passing a picker to a constructor of the
 * property's declared type. StringPickerConverterEx and BoolStringPickerConverter vary how a
 * string is mapped to an index, and StringPickerArrayConverter joins the texts of several pickers.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LormeNix.DisplayProperties
{
    [Serializable]
    [TypeConverter(typeof(StringPickerConverter))]
    [UIAutoTypeEditor(true)]
    public class StringPicker : ICloneable, IHaveStandardValuesAsStrings, IEquatable<StringPicker>
    {
        ///
        /// The private data
        ///
        private StringPickerNodeCollection contents = new StringPickerNodeCollection();

        ///
        /// The public interface
        ///

        [Browsable(false)]
        public StringPickerNodeCollection Contents
        {
            // Replacing the collection leaves currentIndex unchanged, so callers must keep it in
            // range for the new list.
            set { contents = value; }
            get { return contents; }
        }

        private int currentIndex = 0;
        [Browsable(false)]
        public int CurrentIndex
        {
            set { currentIndex = value; }
            get { return currentIndex; }
        }

        [Browsable(false)]
        public object CurrentData
        {
            get
            {
                // A negative index, such as the -1 left by some converters, gives null instead of
                // indexing the list.
                if (this.currentIndex >= 0)
                    return Contents[this.CurrentIndex].data;

                return null;
            }
        }

        /// <summary>
        /// Selects the first node whose text matches and returns its index. With no match it
        /// returns -1 and leaves currentIndex unchanged. The comparison is culture-sensitive, and
        /// ignoreCase is the inverse of caseSensitive.
        /// </summary>
        /// <summary>Selects the first node whose text matches, case aside.</summary>
        public int SelectString(string value)
        {
            return SelectString(value, false);
        }

        /// <summary>
        /// Example: nodes "Alpha" and "Beta"; SelectString("beta", true) returns -1 and keeps the
        /// selection; SelectString("beta", false) returns 1 and selects Beta.
        /// </summary>
        public int SelectString(string value, bool caseSensitive)
        {
            int foundIndex = -1;
            for (int index = 0; index < contents.Count; ++index)
            {
                // The third argument of string.Compare is ignoreCase, hence the negation.
                if (string.Compare(contents[index].ToString(), value, !caseSensitive) == 0)
                {
                    foundIndex = index;
                    currentIndex = index;
                    break;
                }
            }
            return foundIndex;
        }

        public StringPicker()
        {

        }

        public StringPicker(StringPicker src)
        {
            // The node collection is copied node by node, so the new picker can be reordered or
            // shrunk without affecting src.
            contents = new StringPickerNodeCollection(src.contents);
            currentIndex = src.currentIndex;
        }

        /// <summary>
        /// The index is stored as given and is not checked against the item count.
        /// </summary>
        public StringPicker(ICollection itemsToDisplay, int currentIndx)
        {
            Initialize(itemsToDisplay, currentIndx);
        }

        public StringPicker(ICollection itemsToDisplay, object currentObject)
        {
            // Defaults to the first item when currentObject is not found.
            int currentItemIndex = 0;

            int index = -1;
            // For a dictionary, currentObject is matched against values, and the position counts
            // entries in enumeration order. This is the same order Initialize uses to build the
            // nodes.
            if (itemsToDisplay is IDictionary)
            {
                IDictionaryEnumerator iEnumerator = ((IDictionary)itemsToDisplay).GetEnumerator();
                while (iEnumerator.MoveNext())
                {
                    index++;
                    if (iEnumerator.Entry.Value.Equals(currentObject))
                    {
                        currentItemIndex = index;
                        break;
                    }
                }
            }
            else
            {
                foreach (object o in itemsToDisplay)
                {
                    index++;
                    if (o.Equals(currentObject))
                    {
                        currentItemIndex = index;
                        break;
                    }
                }
            }
            Initialize(itemsToDisplay, currentItemIndex);
        }

        protected void Initialize(ICollection itemsToDisplay, int currentIndx)
        {
            // A null collection keeps the existing contents and only sets the index.
            if (itemsToDisplay != null)
            {
                //Convert the ICollection into a StringPickerNodeCollection
                StringPickerNodeCollection pickerContents = new StringPickerNodeCollection();
                if (itemsToDisplay is IDictionary)
                {
                    IDictionaryEnumerator iEnumerator = ((IDictionary)itemsToDisplay).GetEnumerator();
                    while (iEnumerator.MoveNext())
                    {
                        // Dictionary keys become the display text and the values become the node
                        // data.
                        var node = new StringPickerNode(iEnumerator.Entry.Key.ToString(),
                            iEnumerator.Entry.Value);
                        pickerContents.Add(node);
                    }
                }
                else
                {
                    foreach (object o in itemsToDisplay)
                    {
                        // Other items use their own ToString as the text and themselves as the
                        // data.
                        var node = new StringPickerNode(o.ToString(), o);
                        pickerContents.Add(node);
                    }
                }

                contents = pickerContents;
            }

            currentIndex = currentIndx;
        }

        #region IHaveStandardValuesAsStrings Members

        [Browsable(false)]
        public string[] StandardStrings
        {
            get
            {
                // An empty or missing list gives null rather than an empty array.
                string[] retVal = null;

                if (this.contents != null && this.contents.Count > 0)
                {
                    retVal = new string[this.contents.Count];

                    for (int index = 0; index < this.contents.Count; ++index)
                    {
                        retVal[index] = this.contents[index].ToString();
                    }
                }
                return retVal;
            }
        }
        #endregion

        /// <summary>
        /// Example: with currentIndex 2, removing index 1 or 2 moves it to 1, and removing index 3
        /// leaves it at 2. Removing index 0 while it is selected leaves -1.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index <= currentIndex)
                --currentIndex;

            Contents.RemoveAt(index);
        }

        public override string ToString()
        {
            // Only the text of the selected node is used.
            return Contents[CurrentIndex].ToString();
        }

        #region IEquatable<StringPicker> Members

        public bool Equals(StringPicker other)
        {
            if (other == null)
            {
                return false;
            }

            // When either index is out of range, the pickers are equal only if they have the same
            // node count and the same index. Example: two three-node pickers both at -1 are equal.
            if (this.currentIndex < 0 || this.currentIndex >= this.contents.Count
                || other.currentIndex < 0 || other.currentIndex >= other.contents.Count)
            {
                return this.contents.Count == other.contents.Count
                    && this.currentIndex == other.currentIndex;
            }

            // Otherwise only the selected texts are compared, so pickers with different lists but
            // the same selected text are equal.
            return this.Contents[this.CurrentIndex].ToString()
                == other.Contents[other.CurrentIndex].ToString();
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }
            return this.Equals((StringPicker)obj);
        }

        public override int GetHashCode()
        {
            // The constant hash is consistent with Equals, which looks only at the selected text
            // or at the count and index.
            return 0; //No Hash on this object
        }

        #region ICloneable Members

        public object Clone()
        {
            // Shallow-copy
            return this.MemberwiseClone();
        }

        #endregion

        [Browsable(false)]
        public StringPicker StandardValues
        {
            // Returns this very instance, not a copy.
            get { return this; }
        }
    }

    #region StringPickerNode Class
    [Serializable]
    public class StringPickerNode : IComparable
    {
        ///
        /// The public interface
        ///

        public String str;
        /// <summary>
        /// Any object or null; it is compared with object.Equals in Equals.
        /// </summary>
        public Object data;

        public StringPickerNode(string s, object o)
        {
            str = s;
            data = o;
        }

        public StringPickerNode(StringPickerNode node)
        {
            if (node != null)
            {
                this.data = node.data;
                // The text is copied into a new string instance, while data is shared by
                // reference.
                this.str = (node.str == null) ? null : new string(node.str.ToCharArray());
            }
        }

        public override string ToString()
        {
            // Falls back from the explicit text, to the data's text, to an empty string.
            if (this.str != null)
            {
                return this.str;
            }
            else if (this.data != null)
            {
                return this.data.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            if (!GetType().Equals(obj.GetType()))
            {
                return false;
            }

            StringPickerNode other = obj as StringPickerNode;

            // Both the data and the displayed text must match; two nodes with the same text but
            // different data are not equal.
            if (!object.Equals(this.data, other.data))
            {
                return false;
            }
            if (!this.ToString().Equals(other.ToString()))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return 0; //No hash on this object type
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                // A null argument sorts before every node.
                return 1;
            }
            // Nodes order by displayed text through string.CompareTo, so sorting is alphabetical
            // rather than by data.
            return this.ToString().CompareTo(obj.ToString());
        }

        #endregion
    }
    #endregion

    #region DistancePickerNode Class

    [Serializable]
    public class DistancePickerNode : IComparable
    {
        ///
        /// The public interface
        ///

        public String str;
        public float data;

        public DistancePickerNode(string s, float o)
        {
            str = s;
            data = o;
        }

        public DistancePickerNode(DistancePickerNode node)
        {
            if (node != null)
            {
                this.data = node.data;
                // Only the text is duplicated; the float data is a value and is copied anyway.
                this.str = (node.str == null) ? null : new string(node.str.ToCharArray());
            }
        }

        public override string ToString()
        {
            if (this.str == null)
            {
                // Without explicit text the number is formatted with the current culture.
                return this.data.ToString();
            }
            else
            {
                return this.str;
            }
        }

        public override bool Equals(object obj)
        {
            bool retval = false;
            DistancePickerNode other = obj as DistancePickerNode;
            if (other != null)
            {
                // Equality compares the formatted numbers and ignores str, so nodes with different
                // labels but the same value are equal.
                retval = this.data.ToString().Equals(other.data.ToString());
            }
            return retval;
        }

        public override int GetHashCode()
        {
            // Truncates toward zero; for example 2.7 hashes to 2 and -2.7 to -2.
            return (int)data;
        }

        #region IComparable Members

        public int CompareTo(Object obj)
        {
            // Ordering is by text, so for example "10" sorts before "9".
            return ToString().CompareTo(obj.ToString());
        }

        #endregion IComparable Members

    }
    #endregion

    #region StringPickerNodeCollection

    [Serializable]
    public class StringPickerNodeCollection : CollectionBase
    {
        public StringPickerNodeCollection()
        {
        }

        public StringPickerNodeCollection(StringPickerNodeCollection nodes)
        {
            if (nodes != null)
            {
                // Each node is copied through the StringPickerNode copy constructor, so the two
                // collections share no node objects.
                foreach (StringPickerNode node in nodes)
                {
                    this.Add(new StringPickerNode(node));
                }
            }
        }

        public int Add(StringPickerNode node)
        {
            return List.Add(node);
        }

        public int AddRange(StringPickerNodeCollection collection)
        {
            foreach (StringPickerNode node in collection)
            {
                // Adds the same node objects, not copies.
                this.Add(node);
            }
            // Returns the index of the last element after adding, or -1 if the collection is still
            // empty.
            return this.Count - 1;
        }

        public void Insert(int location, StringPickerNode node)
        {
            List.Insert(location, node);
        }

        public StringPickerNode GetItem(int index)
        {
            return (StringPickerNode)List[index];
        }

        public StringPickerNode this[int index]
        {
            get { return GetItem(index); }
        }

        public StringPickerNode Find(StringPickerNode data)
        {
            foreach (StringPickerNode node in this)
            {
                if (node.Equals(data))
                {
                    return node;
                }
            }

            return null;
        }

        public int IndexOf(StringPickerNode data)
        {
            int foundIndex = -1;
            // Only exact StringPickerNode instances are searched for; null or a subclass gives -1.
            if ((data != null) && (data.GetType() == typeof(StringPickerNode)))
            {
                for (int index = 0; index < Count; index++)
                {
                    // The loop does not stop at a match, so the index of the last equal node is
                    // returned.
                    if (this[index].Equals(data))
                    {
                        foundIndex = index;
                    }
                }
            }

            return foundIndex;
        }

        public void Sort()
        {
            // Without a comparer, the nodes' IComparable orders them by displayed text.
            InnerList.Sort();
        }

        public void Sort(IComparer comparer)
        {
            InnerList.Sort(comparer);
        }
    }
    #endregion

    #region StringPickerConverter
    [Serializable]
    public class StringPickerConverter : TypeConverter
    {
        ///
        /// The private implementation of the type converter
        ///

        public StringPicker GetStringPicker(ITypeDescriptorContext context)
        {
            // Returns null when the context does not hold a StringPicker.
            return DisplayTypeConverter.GetValueFromContext(context) as StringPicker;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                // Without a context and property descriptor the property type is unknown, so no
                // standard values are offered.
                if ((context != null) && (context.PropertyDescriptor != null))
                {
                    StringPicker picker = this.GetStringPicker(context);
                    if (picker != null)
                    {
                        StringPicker[] newPickers = new StringPicker[picker.Contents.Count];

                        for (int index = 0; index < picker.Contents.Count; index++)
                        {
                            object[] parameters = new object[] { picker };
                            // Each entry is a new picker of the property's declared type with the
                            // same list but a different selected index, so choosing an entry
                            // yields a whole picker.
                            StringPicker newPicker = (StringPicker)Activator.CreateInstance(context.PropertyDescriptor.PropertyType, parameters);

                            newPicker.CurrentIndex = index;
                            newPickers[index] = newPicker;
                        }

                        return new TypeConverter.StandardValuesCollection(newPickers);
                    }
                }
            }
            catch (System.Exception)
            {
            }
            // Any failure in building the list, such as a property type without a constructor
            // taking a StringPicker, leads here and gives no standard values.
            return null;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(String))
            {
                return true;
            }
            return base.CanConvertTo(context, destType);
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destType)
        {
            try
            {
                if (destType == typeof(System.String) && value is StringPicker)
                {
                    StringPicker selectedDropDown = value as StringPicker;
                    // An out-of-range index, such as -1 after a failed lookup, is shown as an
                    // empty string.
                    if ((selectedDropDown.CurrentIndex < 0) ||
                        (selectedDropDown.CurrentIndex >= selectedDropDown.Contents.Count))
                    {
                        return "";
                    }
                    else
                    {
                        return selectedDropDown.Contents[selectedDropDown.CurrentIndex].ToString();
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            if (t == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, t);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, Object value)
        {
            try
            {
                string selectedString = value as string;
                if (selectedString != null)
                {
                    StringPicker pickerToConvert = this.GetStringPicker(context);

                    // An exact-case match is preferred; only if none exists is a case-insensitive
                    // match tried. Either lookup changes the picker held in the context. With no
                    // match at all, the index stays where it was.
                    if (pickerToConvert.SelectString(selectedString, true) < 0)
                    {
                        pickerToConvert.SelectString(selectedString, false);
                    }

                    object[] parameters = new object[] { pickerToConvert };
                    // The result is a new instance of the property type built from the updated
                    // context picker.
                    return Activator.CreateInstance(context.PropertyDescriptor.PropertyType, parameters);
                }
            }
            catch (System.Exception)
            {
            }
            return base.ConvertFrom(context, info, value);
        }

    #endregion
    }

    /// <summary>
    /// Like the base ConvertFrom, but a string that matches no node sets CurrentIndex to -1 instead
    /// of keeping the previous selection.
    /// </summary>
    public class StringPickerConverterEx : StringPickerConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            try
            {
                string selectedString = value as string;
                if (selectedString != null)
                {
                    StringPicker pickerToConvert = GetStringPicker(context);
                    int selectedIndex = pickerToConvert.SelectString(selectedString, true);
                    if (selectedIndex < 0)
                    {
                        selectedIndex = pickerToConvert.SelectString(selectedString, false);
                    }
                    pickerToConvert.CurrentIndex = selectedIndex;
                    object[] parameters = new object[] { pickerToConvert };
                    return Activator.CreateInstance(context.PropertyDescriptor.PropertyType, parameters);
                }
            }
            catch (System.Exception)
            {
            }
            return base.ConvertFrom(context, info, value);
        }

    }

    /// <summary>
    /// Maps bool text to a fixed index and matches other strings by node text.
    /// </summary>
    public class BoolStringPickerConverter : StringPickerConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            try
            {
                string selectedString = value as string;
                if (selectedString != null)
                {
                    StringPicker pickerToConvert = GetStringPicker(context);
                    int selectedIndex;
                    bool boolValue;
                    // bool.TryParse ignores case, so "true", "True" and "TRUE" all select index 0
                    // and any form of "false" selects index 1.
                    if (bool.TryParse(selectedString, out boolValue))
                    {
                        // In reversed order, because "True" is displayed before "False" in a picker (drop list box) with Boolean values -> "selectedIndex" must be zero-based.
                        selectedIndex = boolValue ? 0 : 1;
                    }
                    else
                    {
                        selectedIndex = pickerToConvert.SelectString(selectedString, true);
                        if (selectedIndex < 0)
                        {
                            selectedIndex = pickerToConvert.SelectString(selectedString, false);
                        }
                    }
                    // When neither match succeeds this stores -1, as in StringPickerConverterEx.
                    pickerToConvert.CurrentIndex = selectedIndex;
                    object[] parameters = new object[] { pickerToConvert };
                    return Activator.CreateInstance(context.PropertyDescriptor.PropertyType, parameters);
                }
            }
            catch (System.Exception)
            {
            }
            return base.ConvertFrom(context, info, value);
        }

    }

    /// <summary>
    /// Converter which can take an array and convert an array of strings with the 
    /// conversion type specific to the StringPicker
    /// </summary>
    public sealed class StringPickerArrayConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destType)
        {

            // Anything that is not a sequence of StringPicker goes to the expandable-object
            // conversion.
            IEnumerable<StringPicker> sp = value as IEnumerable<StringPicker>;

            if (sp == null)
            {
                // We don't know anything about this array to do anything really special below so
                // lets return base behaviour
                return base.ConvertTo(context, culture, value, destType);
            }

            var dqConverter = new StringPickerConverter();
            // Each element goes through StringPickerConverter without a context. Example: pickers
            // showing "Red" and "Blue" give "Red, Blue", and a picker with no valid selection adds
            // an empty item.
            var strs = sp.Select(dq => dqConverter.ConvertTo(dq, destType)).ToList();
            return string.Join(", ", strs);
        }
    }
}
