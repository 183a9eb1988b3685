using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.DisplayProperties;

namespace LormeNix.Utilities
{
    /// <summary>
    /// Provides a static way of comparing all the properties of an object.
    /// </summary>
    public static class GeneralPropertiesComparer
    {
        /// <summary>
        /// Compares all the properties of 2 objects.
        /// One object can be null, but obviously if they are both null then 
        /// they are equal.
        /// </summary>
        public static bool PropertiesEqual(Object object1, Object object2)
        {
            // Zero starts the search at the only element of the one-element array.
            int equalIndex = 0;
            return PropertiesEqual(object1, new Object[] { object2 }, ref equalIndex);
        }

        /// <summary>
        /// Returns true if a match was found, and the index of the matching object
        /// from the compares list.
        /// </summary>
        public static bool PropertiesEqual(Object single, Object[] compares, ref int matchIndex)
        {
            bool matchFound = false;

            // 
            // First collect the values of this object's properties
            //
            ArrayList singleProperties = GetCollapsedPropertyValues(single);
            // The single object's values are serialized once, outside the loop, and compared
            // against each candidate.
            byte[] propertiesSingleBytes = GetObjectByteArray(singleProperties);

            //
            // Check the start index to use
            //
            int index = ((matchIndex >= 0) && (matchIndex < compares.Length)) ? matchIndex : 0;
            // matchIndex is reset here so it stays -1 unless a match is found below.
            matchIndex = -1;

            int limitCount = compares.Length;
            // limitCount makes the search visit each candidate exactly once while index wraps
            // around from the start position; an empty compares array never enters the loop.
            while (limitCount-- > 0)
            {
                ArrayList compareProperties = GetCollapsedPropertyValues(compares[index]);
                // Lists of different lengths cannot serialize to equal bytes, so this count check
                // skips the serialization cost.
                if (singleProperties.Count == compareProperties.Count)
                {
                    byte[] propertiesCompareBytes = GetObjectByteArray(compareProperties);
                    if (BitwiseCompare(propertiesSingleBytes, propertiesCompareBytes))
                    {
                        //
                        // Found a match so store the match index
                        //
                        matchIndex = index;
                        matchFound = true;
                        break;
                    }
                }
                //
                // Increment and check wrap around
                //
                if (++index >= compares.Length)
                {
                    index = 0;
                }
            }

            return matchFound;
        }

        #region Display properties compare methods

        /// <summary>
        /// Compares all the properties of 2 DisplayProperties objects.
        /// One object can be null, but obviously if they are both null then 
        /// they are equal.
        /// </summary>
        public static bool DisplayPropertiesEqual(IDisplayProperties props1, IDisplayProperties props2)
        {
            // Zero starts the search at the only element of the one-element array.
            int equalIndex = 0;
            return DisplayPropertiesEqual(props1, new IDisplayProperties[] { props2 }, ref equalIndex);
        }


        /// <summary>
        /// Returns true if a match was found, and the index of the matching object
        /// from the compares list.
        /// </summary>
        public static bool DisplayPropertiesEqual(IDisplayProperties single, IDisplayProperties[] compares, ref int matchIndex)
        {
            bool matchFound = false;

            // 
            // First collect the value strings of this object's displayproperties
            //
            ArrayList singleProperties = GetCollapsedDisplayPropertyValues(single);
            // Values here are strings, so equal bytes mean equal display texts in the same order.
            byte[] propertiesSingleBytes = GetObjectByteArray(singleProperties);

            //
            // Check the start index to use
            //
            int index = ((matchIndex >= 0) && (matchIndex < compares.Length)) ? matchIndex : 0;
            matchIndex = -1;

            // Same wrap-around scan as PropertiesEqual: each candidate is visited once, starting
            // at matchIndex.
            int limitCount = compares.Length;
            while (limitCount-- > 0)
            {
                ArrayList compareProperties = GetCollapsedDisplayPropertyValues(compares[index]);
                if (singleProperties.Count == compareProperties.Count)
                {
                    byte[] propertiesCompareBytes = GetObjectByteArray(compareProperties);
                    if (BitwiseCompare(propertiesSingleBytes, propertiesCompareBytes))
                    {
                        //
                        // Found a match so store the match index
                        //
                        matchIndex = index;
                        matchFound = true;
                        break;
                    }
                }
                //
                // Increment and check wrap around
                //
                if (++index >= compares.Length)
                {
                    index = 0;
                }
            }

            return matchFound;
        }

        #endregion DisplayProperties

        #region ByteArrays Equal

        /// <summary>
        /// Find a match in the compare byte arrays.  object[] are assumed to be
        /// typed as byte arrays (compared as serialized bytes).  Returns the index of
        /// the match, -1 if none found.
        /// </summary>
        public static bool ByteArraysEqual(byte[] dataSingle, object[] dataCompares, ref int matchIndex)
        {
            // Same wrap-around scan as the other matchers, but on ready-made byte arrays.
            bool matchFound = false;

            //
            // Check the start index to use
            //
            int index = ((matchIndex >= 0) && (matchIndex < dataCompares.Length)) ? matchIndex : 0;
            matchIndex = -1;

            int limitCount = dataCompares.Length;
            while (limitCount-- > 0)
            {
                byte[] dataCompare = dataCompares[index] as byte[];
                // Entries that are not byte arrays, including null entries, are skipped and never
                // match.
                if (dataCompare != null)
                {
                    if (BitwiseCompare(dataSingle, dataCompare))
                    {
                        //
                        // Found a match so store the match index
                        //
                        matchIndex = index;
                        matchFound = true;
                        break;
                    }
                }
                //
                // Increment and check wrap around
                //
                if (++index >= dataCompares.Length)
                {
                    index = 0;
                }
            }

            return matchFound;
        }

        #endregion ByteArrays Equal

        #region Property values for regular objects

        /// <summary>
        /// Recursive method that returns an ArrayList of all the values (collapsed to
        /// simple values) of the all the properties of a class.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static ArrayList GetCollapsedPropertyValues(Object obj)
        {
            ArrayList collapsed = new ArrayList();

            // A null object collapses to an empty list, so two nulls compare equal and a null
            // equals any object that yields no values.
            if (obj == null)
            {
                return collapsed;
            }

            // Enumerable items are collapsed first, and then the object's own properties are still
            // read below; a string is enumerable, so it reaches this branch too.
            if (obj is IEnumerable)
            {
                foreach (Object listObj in (IEnumerable)obj)
                {
                    collapsed.AddRange(GetCollapsedPropertyValues(listObj));
                }
            }

            // Inherited properties are included, so values defined on base classes also
            // take part in the comparison.
            foreach (PropertyInfo prop in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Collect values if property is read only or read write
                if (prop.CanRead)
                {
                    //
                    // First collect the actual normalized value of this property
                    //
                    Object propValue = null;
                    // Indexers and getters that throw are skipped silently, so they never make two
                    // objects differ.
                    try
                    {
                        propValue = prop.GetValue(obj, null);
                    }
                    catch (TargetParameterCountException)
                    {
                        // Some properties can only be reached via a parameterized
                        // argument.  We don't worry about those here.
                    }
                    catch (Exception)
                    {
                        // Skip general exceptions - just don't collect the value.
                    }

                    if (propValue != null)
                    {
                        // The runtime type is used, not the declared type, so a property typed as
                        // object is collapsed by its actual value.
                        Type propType = propValue.GetType();

                        //
                        // primitive types/strings just collect the value
                        //
                        if (propType.IsPrimitive || propType == typeof(String))
                        {
                            collapsed.Add(propValue);
                        }
                        else if (propType.IsEnum)
                        {
                            //
                            // Collapse the enum to it's integer value
                            //
                            collapsed.Add(Convert.ChangeType(propValue, Enum.GetUnderlyingType(propType)));
                        }
                        else if (propType.IsArray)
                        {
                            //
                            // Loop thru the entire array, and recurse into each element
                            //
                            Array arr = propValue as Array;
                            if (arr != null)
                            {
                                foreach (Object arrobj in arr)
                                {
                                    collapsed.AddRange(GetCollapsedPropertyValues(arrobj));
                                }
                            }
                        }
                        else if (propType == typeof(ArrayList))
                        {
                            //
                            // Loop thru the entire array if this is a arraylist, collecting the values.
                            //
                            ArrayList list = propValue as ArrayList;
                            if (list != null)
                            {
                                foreach (Object listObj in list)
                                {
                                    collapsed.AddRange(GetCollapsedPropertyValues(listObj));
                                }
                            }
                        }
                        //
                        // If the property is a not primitive, string, array or arraylist, then
                        // recursively call this method to gather property values.
                        //
                        else if (propType.IsClass)
                        {
                            //
                            // Recurse into properties if this is a class property
                            //
                            collapsed.AddRange(GetCollapsedPropertyValues(propValue));

                        }
                    }
                }
            }

            return collapsed;
        }

        #endregion Property values for regular objects

        #region Property values for DisplayProperties objects

        /// <summary>
        /// Recursive method that returns an ArrayList of all the values (collapsed to
        /// simple values) of the all the properties of DisplayProperties object.
        /// </summary>
        /// <param name="dispProps"></param>
        /// <returns></returns>
        public static ArrayList GetCollapsedDisplayPropertyValues(IDisplayProperties dispProps)
        {
            ArrayList collapsed = new ArrayList();

            // Only browsable properties are requested, so hidden values never affect equality.
            Attribute[] attrs = new Attribute[] { new BrowsableAttribute(true) };
            PropertyDescriptorCollection properties = null;

            //
            // Get all of the visible properties of this IDisplayProperties object.
            //
            if (dispProps is DisplayPropertiesBase)
            {
                // DisplayPropertiesBase supplies its own property list, which may differ from the
                // default TypeDescriptor list.
                properties = ((DisplayPropertiesBase)dispProps).GetProperties(attrs);
            }
            else
            {
                properties = TypeDescriptor.GetProperties(dispProps, attrs);
            }

            foreach (PropertyDescriptor prop in properties)
            {
                if (prop.IsBrowsable)
                {
                    //
                    // First collect the actual normalized value strings 
                    // of this object's dispayproperties via the property descriptors
                    //
                    Object propValue = null;
                    try
                    {
                        // A getter that throws leaves the property out of the compared values.
                        propValue = prop.GetValue(dispProps);
                    }
                    catch (Exception)
                    {
                        // Do nothing, just skip this property
                    }

                    if (propValue != null)
                    {
                        //
                        // Get the display string
                        //
                        String compareOn = null;
                        try
                        {
                            // Display values are compared through their text forms, so values that
                            // render the same compare equal.
                            if (propValue is String)
                            {
                                compareOn = propValue.ToString();
                            }
                            else if (propValue is StringPicker)
                            {
                                compareOn = prop.Converter.ConvertToString(propValue);
                            }
                            else if (propValue is DisplayPropertiesTypeBase)
                            {
                                compareOn = ((DisplayPropertiesTypeBase)propValue).Value.ToString();
                            }
                            else if (propValue is Quantity)
                            {
                                compareOn = ((Quantity)propValue).Value.ToString();
                            }
                            else if (propValue is DecimalQuantity)
                            {
                                compareOn = ((DecimalQuantity)propValue).Value.ToString();
                            }
                            else if (propValue is Percent)
                            {
                                compareOn = ((Percent)propValue).Value.ToString();
                            }
                            else
                            {
                                // When the type converter fails, ToString is used so the value is
                                // still compared.
                                try
                                {
                                    compareOn = prop.Converter.ConvertToString(propValue);
                                }
                                catch (Exception)
                                {
                                    //
                                    // Everything should be take care of above... but just in case catch all with default ToString()
                                    //
                                    compareOn = propValue.ToString();
                                }
                            }

                            //
                            // Don't store the value if it's null
                            //
                            if (compareOn != null)
                            {
                                collapsed.Add(compareOn);
                            }

                        }
                        catch (Exception)
                        {
                            // Do nothing, just skip this property
                        }
                    }
                }
            }


            //
            // Check if the DisplayProperties have a parametric property list.
            //
            if (dispProps is DisplayPropertiesBase)
            {
                DisplayPropertiesBase dpBase = (DisplayPropertiesBase)dispProps;
                // Child display properties are appended after the parent's own values, so order
                // matters for equality.
                if (dpBase.Count > 0)
                {
                    //
                    // Recurse into the paramaterized list for the entire property values list
                    //
                    foreach (IDisplayProperties dispProp in dpBase)
                    {
                        //
                        // Gather the values for each sub IDisplayProperties
                        //
                        collapsed.AddRange(GetCollapsedDisplayPropertyValues(dispProp));
                    }

                }
            }

            return collapsed;
        }



        #endregion Property values for DisplayProperties objects

        #region Get Serialized bytes of object

        /// <summary>
        /// Formatter used to serialize objects into comparable byte arrays
        /// </summary>
        private static BinaryFormatter formatter;

        /// <summary>
        /// Serializes the passed object and returns the array of bytes
        /// </summary>
        public static byte[] GetObjectByteArray(Object obj)
        {
            // The formatter is created lazily and shared between calls without any locking.
            if (formatter == null)
            {
                formatter = new BinaryFormatter();
            }

            MemoryStream stream = new MemoryStream();
            // Serializing throws SerializationException if any collected value is not
            // serializable.
            formatter.Serialize(stream, obj);
            return stream.ToArray();
        }

        #endregion Get Serialized bytes of object

        #region Bitwise comparison

        /// <summary>
        /// Bitwise comparison of the 2 byte arrays
        /// </summary>
        public static bool BitwiseCompare(byte[] data1, byte[] data2)
        {
            bool match = false;
            // Neither array may be null; a null argument throws on Length.
            int byteCount = data1.Length;
            //
            // First check that the byte array counts are the same so the Bitwise comparison will work
            //
            if (byteCount == data2.Length)
            {
                match = true;
                for (int i = 0; i < byteCount; i++)
                {
                    if (data1[i] != data2[i])
                    {
                        match = false;
                        break;
                    }
                }
            }
            return match;
        }
        #endregion Bitwise comparison
    }
}
