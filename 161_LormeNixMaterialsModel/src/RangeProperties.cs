/*
 * Holds one immutable range rule: From and To bounds, a resulting length, wastage settings and the
 * id of a formula, with conversion to and from an XML string and value equality. The formula id is
 * kept outside the XML: ToXml never writes it, and the XML constructor takes it as a separate
 * argument. The parameterless constructor and the XML constructor given null or empty text produce
 * the same all-zero state with WastageTypeEnum.None, so those instances compare equal.
 */
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using System;
using System.Globalization;
using System.Xml.Linq;

namespace LormeNix.Materials.Model
{
  public sealed class RangeProperties : IAccumulationRuleProperties
  {
    private const string XE_RangeProperties = "RangeProperties";
    private const string XE_To = "To";
    private const string XE_From = "From";
    private const string XE_ResultingLength = "ResultingLength";
    private const string XE_WastageType = "WastageType";
    private const string XE_WastageValue = "WastageValue";

    private readonly double _from;
    public double From { get { return _from; } }

    private readonly double _to;
    public double To { get { return _to; } }

    private readonly Guid _formulaId;
    public Guid FormulaId { get { return _formulaId; } }

    private readonly double _resultingLength;
    public double ResultingLength { get { return _resultingLength; } }

    private readonly WastageTypeEnum _wastageType;
    public WastageTypeEnum WastageType { get { return _wastageType; } }

    private readonly double _wastageValue;
    public double WastageValue { get { return _wastageValue; } }

    public RangeProperties()
    {
      _from = 0.0;
      _to = 0.0;
      _formulaId = Guid.Empty;
      _resultingLength = 0.0;
      _wastageType = WastageTypeEnum.None;
      _wastageValue = 0.0;
    }

    public RangeProperties(double from, double to, Guid formulaId, double resultingLength, WastageTypeEnum wastageType, double wastageValue)
    {
      _from = from;
      _to = to;
      _formulaId = formulaId;
      _resultingLength = resultingLength;
      _wastageType = wastageType;
      _wastageValue = wastageValue;
    }

    /// <summary>
    /// Copies every field from other. Its properties are read directly, so a null argument throws a
    /// NullReferenceException.
    /// </summary>
    public RangeProperties(RangeProperties other)
    {
      _from = other.From;
      _to = other.To;
      _formulaId = other.FormulaId;
      _resultingLength = other.ResultingLength;
      _wastageType = other.WastageType;
      _wastageValue = other.WastageValue;
    }

    public RangeProperties(string xml, Guid formulaId)
    {
      // With no text, the formulaId argument is ignored and the id falls back to Guid.Empty,
      // matching the parameterless constructor.
      if(string.IsNullOrEmpty(xml))
      {
        _from = 0.0;
        _to = 0.0;
        _formulaId = Guid.Empty;
        _resultingLength = 0.0;
        _wastageType = WastageTypeEnum.None;
        _wastageValue = 0.0;
      }
      else
      {
        // The root must be RangeProperties and every child must exist, or Element returns null and
        // reading .Value throws a NullReferenceException. Children are looked up by name, so their
        // order does not matter.
        XElement xeProperties = XDocument.Parse(xml).Element(XE_RangeProperties);
        _from = double.Parse(xeProperties.Element(XE_From).Value, CultureInfo.InvariantCulture);
        _to = double.Parse(xeProperties.Element(XE_To).Value, CultureInfo.InvariantCulture);
        _resultingLength = double.Parse(xeProperties.Element(XE_ResultingLength).Value, CultureInfo.InvariantCulture);
        // ToXml stores the enum as its integer value, which Enum.Parse also accepts, so a value
        // written there reads back as the same member.
        _wastageType = (WastageTypeEnum)Enum.Parse(typeof(WastageTypeEnum), xeProperties.Element(XE_WastageType).Value);
        _wastageValue = double.Parse(xeProperties.Element(XE_WastageValue).Value, CultureInfo.InvariantCulture);
        _formulaId = formulaId;
      }
    }

    public string ToXml()
    {
      // XElement formats doubles with XmlConvert, which does not depend on culture, so they parse
      // back with the InvariantCulture calls in the XML constructor.
      return new XElement(XE_RangeProperties,
          new XElement(XE_From, _from),
          new XElement(XE_To, _to),
          new XElement(XE_ResultingLength, _resultingLength),
          new XElement(XE_WastageType, (int)_wastageType),
          new XElement(XE_WastageValue, _wastageValue)
          ).ToString();
    }

    public override bool Equals(object obj)
    {
      RangeProperties other = obj as RangeProperties;
      if(other == null)
      {
        return false;
      }
      // Example: From values 1.0 and 1.000005 differ by 5e-06 and are equal, while To values 3.0
      // and 3.0001 differ by 1e-04 and are not.
      return (Math.Abs(From - other.From) < 1e-05 &&
              Math.Abs(To - other.To) < 1e-05 &&
              FormulaId == other.FormulaId &&
              Math.Abs(ResultingLength - other.ResultingLength) < 1e-05 &&
              WastageType == other.WastageType &&
              Math.Abs(WastageValue - other.WastageValue) < 1e-05);
    }

    public override int GetHashCode()
    {
      // Doubles are left out, since Equals compares them within a tolerance.
      return (FormulaId.GetHashCode() ^
             WastageType.GetHashCode());
    }

    public static bool operator ==(RangeProperties a, RangeProperties b)
    {
      // Either both sides are null or the same
      if((object)a == (object)b)
      {
        return true;
      }

      // Check for null
      if((object)a == null || (object)b == null)
      {
        return false;
      }

      // Do deep-comparison since neither side is null
      return a.Equals(b);
    }

    public static bool operator !=(RangeProperties a, RangeProperties b)
    {
      // Defined through ==, so the two operators cannot disagree.
      return !(a == b);
    }
  }
}
