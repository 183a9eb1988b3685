/*
 * Models a named BTL process parameter whose value is kept as text, plus a subtype that also keeps
 * the double value. The base compares type and text exactly. The subtype compares type and number
 * within Tolerance.Distance and ignores the text. A comparison between a base and a derived
 * instance can succeed only when the base instance's Equals is called.
 */
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.BTL
{
    public class BtlProcessParameter
    {
        public BtlProcessParameter(string parameterType, string value)
        {
            ParameterType = parameterType;
            ParameterValue = value;
        }

        public string ParameterType { get; set; }
        public string ParameterValue { get; set; }

        public override bool Equals(object obj)
        {
            BtlProcessParameter otherParameter = obj as BtlProcessParameter;
            if (otherParameter == null)
            {
                return false;
            }

            if (ParameterType != otherParameter.ParameterType || ParameterValue != otherParameter.ParameterValue) { return false; }

            return true;
        }
    }

    public class BtlDoubleProcessParameter : BtlProcessParameter
    {
        private double _value;

        public double Value { get { return _value; } }

        public BtlDoubleProcessParameter(string parameterType, double value, string valueInString) : base(parameterType, valueInString)
        {
            _value = value;
        }

        public override bool Equals(object obj)
        {
            BtlDoubleProcessParameter otherParameter = obj as BtlDoubleProcessParameter;
            if (otherParameter == null)
            {
                return false;
            }

            // NumericComparisonHelper.IsEqual decides closeness, so two values within
            // Tolerance.Distance match even when their formatted strings differ.
            if (ParameterType != otherParameter.ParameterType || !NumericComparisonHelper.IsEqual(Value, otherParameter.Value, (double)Tolerance.Distance)) { return false; }

            return true;
        }
    }
}
