/*
 * Holds a span-to-deflection (L/R) limit for one test and one deflection parameter, and gives the
 * property grid a drop-down of allowed limits. The value picks the US or CA table by country,
 * filters it by a minimum, and wraps each entry as a sibling instance with the same test,
 * parameter, minimum and country. The converter finds the current value from the grid context and
 * offers its Values as the only allowed choices. It shows each choice as its bare L/R number and,
 * on entry, writes the parsed number back into that same instance.
 */
using LormeNix.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.Engineering.DisplayProperties
{
    [TypeConverter(typeof(DeflectionConstantValueConverter))]
    public class DeflectionConstantValue : ICloneable
    {
        private readonly int[] AvailableDeflectionLimitsUS = { 80, 90, 120, 180, 240, 360, 480, 600, 720, 960 };
        private readonly int[] AvailableDeflectionLimitsCA = { 120, 180, 240, 300, 360, 400, 420, 480, 600, 720 };
        public int[] AvailableDeflectionLimits
        {
            get 
            {
                // Only the exact string "US" selects the US table; any other country ID, null
                // included, gets the CA table.
                if (_countryID == "US")
                {
                    return AvailableDeflectionLimitsUS;
                }
                return AvailableDeflectionLimitsCA;
            }
        }

        private List<DeflectionConstantValue> _Values;
        private int _minValue;

        public int LOverR
        {
            get { return _value; }
            set { _value = value; }
        }
        public int NthTest { get; private set; }
        public int NthDeflectionParam { get; private set; }

        public List<DeflectionConstantValue> Values
        {
            get
            {
                // The list is built once and then cached; later changes to LOverR do not rebuild
                // it.
                if (_Values != null)
                {
                    return _Values;
                }
                _Values = new List<DeflectionConstantValue>();
                foreach (int val in AvailableDeflectionLimits)
                {
                    // The minimum filters the table inclusively. Example: a US value with minimum
                    // 240 offers 240, 360, 480, 600, 720 and 960.
                    if (val >= _minValue)
                    {
                        _Values.Add(new DeflectionConstantValue(this, val));
                    }
                }

                return _Values;
            }
        }
        public DeflectionConstantValue(int lOverR, int nthTest, int nthDeflectionParam, int minValue, string countryID)
        {
            LOverR = lOverR;
            NthTest = nthTest;
            NthDeflectionParam = nthDeflectionParam;
            _minValue = minValue;
            _countryID = countryID;
        }

        /// <summary>
        /// Makes a list entry for val that keeps the source's test, parameter, minimum and country.
        /// Because these fields match, Equals can tell entries apart by their L/R alone.
        /// </summary>
        internal DeflectionConstantValue(DeflectionConstantValue c, int val)
        {
            _minValue = c._minValue;
            _value = val;
            NthDeflectionParam = c.NthDeflectionParam;
            NthTest = c.NthTest;
            _countryID = c._countryID;
        }
        #region ICloneable Members
        /// <summary>
        /// Overridden Equals Method
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            DeflectionConstantValue d = (DeflectionConstantValue)obj;

            // Minimum and country are not compared, so two values with the same limit, test and
            // parameter count as equal.
            return (d.LOverR == LOverR && d.NthDeflectionParam == NthDeflectionParam && d.NthTest == NthTest);
        }
        /// <summary>
        /// Overridden GetHashCode
        /// </summary>
        public override int GetHashCode()
        {
            // Uses only fields that Equals also compares, so equal values get equal hashes.
            return LOverR ^ NthTest;
        }
        /// <summary>
        /// Clones this object and returns a copy.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The shallow copy shares the cached Values list and the limit arrays with the source.
            return MemberwiseClone();
        }
        #endregion
        #region Private Members
        private int _value;
        private string _countryID;

        #endregion

    }
    class DeflectionConstantValueConverter : TypeConverter
    {
        private DeflectionConstantValue GetDeflectionConstantFromContext(ITypeDescriptorContext context)
        {
            // With several objects selected, the instance is an array and a value is returned only
            // when every selected object has a non-null value equal to the first one. Otherwise
            // the method falls through and returns null.
            if (context.Instance is System.Array)
            {
                DeflectionConstantValue listTypeLocal = null;
                bool allDeflectionsSame = true;
                bool containsNull = false;
                foreach (var instance in (System.Array)context.Instance)
                {
                    // Each element is cast to DisplayPropertiesBase, so the array must hold only
                    // that type.
                    var displayValue = DisplayTypeConverter.GetValueFromContext((DisplayPropertiesBase)instance, context);
                    if (listTypeLocal == null)
                    {
                        listTypeLocal = displayValue as DeflectionConstantValue;
                    }
                    if (listTypeLocal != null)
                    {
                        
                        if (!listTypeLocal.Equals(displayValue as DeflectionConstantValue))
                        {
                            allDeflectionsSame = false;
                        }
                    }
                    if (displayValue == null)
                    {
                        containsNull = true;
                    }
                }
                if (allDeflectionsSame && !containsNull)
                {
                    return listTypeLocal;
                }
                //else not all the same or at least one had a null so lets not bother.
            }
            else
            {
                PropertyDescriptor p = context.PropertyDescriptor;
                // For a composite, the property is read from the first component that is a
                // BuildingCodePropertiesNA; if none is, component ends up null.
                var a = context.Instance as DisplaySettingsComposite;
                object component = null;
                if (a == null)
                {
                    component = context.Instance;
                }
                else
                {
                    foreach (var instance in a)
                    {
                        var codeProperties = instance.Component as BuildingCode.BuildingCodePropertiesNA;
                        component = codeProperties;
                        if (codeProperties != null)
                        {
                            break;
                        }
                    }
                }
                return p.GetValue(component) as DeflectionConstantValue;
            }
            return null;
        }

        /// <summary>
        /// Overridden Method
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        /// <summary>
        /// Overridden Method
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            int lOverR = 0;
            if (value is string)
            {
                // int.Parse throws on text that is not an integer; a non-string value leaves
                // lOverR at 0.
                lOverR = int.Parse(value as string);
            }
            DeflectionConstantValue d = GetDeflectionConstantFromContext(context);
            if (d == null)
            {
                return null;
            }
            // The parsed limit is applied only if it is in the allowed list, for example "360" on
            // a US value with minimum 240. Otherwise the instance is returned with its old limit.
            // Either way, the instance returned is the one taken from the context, changed in
            // place.
            foreach (DeflectionConstantValue dcv in d.Values)
            {
                if(dcv.LOverR == lOverR)
                {
                    d.LOverR = lOverR;
                    break; 
                }
            }
            return d;
        }
        public System.Collections.ICollection AvailableDeflectionLimits { get; set; }

        /// <summary>
        /// Overridden Method
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        /// <summary>
        /// Overridden Method
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            DeflectionConstantValue d = value as DeflectionConstantValue;
            if (d != null && destinationType == typeof(string))
            {
                // Each drop-down entry is also a DeflectionConstantValue, so the list shows plain
                // numbers such as "360".
                return d.LOverR.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        /// <summary>
        /// Overridden Method
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            DeflectionConstantValue d = GetDeflectionConstantFromContext(context);
            if(d != null)
            {
                // Without a value from the context, the converter-level collection is offered
                // instead.
                return new StandardValuesCollection(d.Values);
            }
            else
            {
                return new StandardValuesCollection(AvailableDeflectionLimits);
            }
        }
        /// <summary>
        /// Overridden Method
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Overridden Method
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive, so the grid offers only the listed limits and gives no free-text entry.
            return true;
        }
    }
}
