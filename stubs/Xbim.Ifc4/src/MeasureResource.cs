// Stand-in for Xbim.Ifc4.MeasureResource (xBIM toolkit), which no registry serves: the measures,
// labels and units that the IFC export (part 035) makes, with the conversions it writes.
using System.Collections.Generic;
using System.Globalization;
using Xbim.Common;
using Xbim.Ifc4.Interfaces;

namespace Xbim.Ifc4.MeasureResource
{
    /// <summary>
    /// A value a property or a measure-with-unit holds.
    /// </summary>
    public interface IfcValue : IIfcValue
    {
        object Value { get; }
    }

    public struct IfcLabel : IfcValue
    {
        private readonly string _value;

        public IfcLabel(string value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(string); } }

        public static implicit operator IfcLabel(string value) { return new IfcLabel(value); }

        public static implicit operator string(IfcLabel label) { return label._value; }

        public override string ToString() { return _value; }
    }

    public struct IfcText : IfcValue
    {
        private readonly string _value;

        public IfcText(string value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(string); } }

        public static implicit operator IfcText(string value) { return new IfcText(value); }

        public static implicit operator string(IfcText text) { return text._value; }

        public override string ToString() { return _value; }
    }

    public struct IfcIdentifier : IfcValue
    {
        private readonly string _value;

        public IfcIdentifier(string value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(string); } }

        public static implicit operator IfcIdentifier(string value) { return new IfcIdentifier(value); }

        public static implicit operator string(IfcIdentifier identifier) { return identifier._value; }

        public override string ToString() { return _value; }
    }

    public struct IfcBoolean : IfcValue
    {
        private readonly bool _value;

        public IfcBoolean(bool value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(bool); } }

        public override string ToString() { return _value ? ".T." : ".F."; }
    }

    /// <summary>
    /// The base of the numeric measures: a double written with an invariant decimal point.
    /// </summary>
    internal static class MeasureText
    {
        internal static string Format(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    public struct IfcLengthMeasure : IfcValue
    {
        private readonly double _value;

        public IfcLengthMeasure(double value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(double); } }

        public static implicit operator IfcLengthMeasure(double value) { return new IfcLengthMeasure(value); }

        public static explicit operator double(IfcLengthMeasure measure) { return measure._value; }

        public override string ToString() { return MeasureText.Format(_value); }
    }

    public struct IfcPositiveLengthMeasure : IfcValue
    {
        private readonly double _value;

        public IfcPositiveLengthMeasure(double value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(double); } }

        public static implicit operator IfcPositiveLengthMeasure(double value) { return new IfcPositiveLengthMeasure(value); }

        public static explicit operator double(IfcPositiveLengthMeasure measure) { return measure._value; }

        public override string ToString() { return MeasureText.Format(_value); }
    }

    public struct IfcNonNegativeLengthMeasure : IfcValue
    {
        private readonly double _value;

        public IfcNonNegativeLengthMeasure(double value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(double); } }

        public static implicit operator IfcNonNegativeLengthMeasure(double value) { return new IfcNonNegativeLengthMeasure(value); }

        public static explicit operator double(IfcNonNegativeLengthMeasure measure) { return measure._value; }

        public override string ToString() { return MeasureText.Format(_value); }
    }

    public struct IfcPlaneAngleMeasure : IfcValue
    {
        private readonly double _value;

        public IfcPlaneAngleMeasure(double value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(double); } }

        public override string ToString() { return MeasureText.Format(_value); }
    }

    public struct IfcMassMeasure : IfcValue
    {
        private readonly double _value;

        public IfcMassMeasure(double value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(double); } }

        public override string ToString() { return MeasureText.Format(_value); }
    }

    public struct IfcAreaMeasure : IfcValue
    {
        private readonly double _value;

        public IfcAreaMeasure(double value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(double); } }

        public override string ToString() { return MeasureText.Format(_value); }
    }

    public struct IfcVolumeMeasure : IfcValue
    {
        private readonly double _value;

        public IfcVolumeMeasure(double value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(double); } }

        public override string ToString() { return MeasureText.Format(_value); }
    }

    public struct IfcRatioMeasure : IfcValue
    {
        private readonly double _value;

        public IfcRatioMeasure(double value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(double); } }

        public override string ToString() { return MeasureText.Format(_value); }
    }

    public struct IfcNormalisedRatioMeasure : IfcValue
    {
        private readonly double _value;

        public IfcNormalisedRatioMeasure(double value) { _value = value; }

        public object Value { get { return _value; } }
        public System.Type UnderlyingSystemType { get { return typeof(double); } }

        public static implicit operator IfcNormalisedRatioMeasure(double value) { return new IfcNormalisedRatioMeasure(value); }

        public override string ToString() { return MeasureText.Format(_value); }
    }

    /// <summary>
    /// The units of a project.
    /// </summary>
    public class IfcUnitAssignment : PersistEntity
    {
        public List<IIfcUnit> Units { get; } = new List<IIfcUnit>();
    }

    public class IfcSIUnit : PersistEntity, IIfcSIUnit, IfcUnit
    {
        public IfcUnitEnum UnitType { get; set; }

        public IfcSIUnitName Name { get; set; }

        public IfcSIPrefix? Prefix { get; set; }

        /// <summary>The prefix and the name, e.g. MILLIMETRE.</summary>
        public string FullName => (Prefix.HasValue ? Prefix.Value.ToString() : "") + Name;
    }

    public class IfcConversionBasedUnit : PersistEntity, IIfcConversionBasedUnit, IfcUnit
    {
        public IfcLabel Name { get; set; }

        public IfcUnitEnum UnitType { get; set; }

        public IfcMeasureWithUnit ConversionFactor { get; set; }

        string IIfcConversionBasedUnit.Symbol => Name;

        public string FullName => Name;

        public IfcDimensionalExponents Dimensions { get; set; }
    }

    /// <summary>
    /// A value in a unit (a conversion factor).
    /// </summary>
    public class IfcMeasureWithUnit : PersistEntity
    {
        public IfcValue ValueComponent { get; set; }

        public IIfcUnit UnitComponent { get; set; }
    }

    /// <summary>
    /// The powers of length, mass, … of a unit; zero unless set.
    /// </summary>
    public class IfcDimensionalExponents : PersistEntity, IIfcDimensionalExponents
    {
        public int LengthExponent { get; set; }

        public int MassExponent { get; set; }
    }
}
