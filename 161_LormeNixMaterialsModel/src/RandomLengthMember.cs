/*
 * Holds one immutable random-length entry (length, percentage, default flag and wastage settings)
 * that is written to and rebuilt from an XML element, and compares by value with a 1e-05 tolerance
 * on its two doubles. ToXml and the XElement constructor use the same child element names, so an
 * element written by one can be read by the other. The Id is not part of that XML. The == and !=
 * operators go through Equals, and GetHashCode is kept consistent with Equals.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.Materials.Model
{
  public sealed class RandomLengthMember
  {
    private const string XE_Length = "Length";
    private const string XE_Percentage = "Percentage";
    private const string XE_IsDefault = "IsDefault";
    private const string XE_WastageType = "WastageType";
    private const string XE_WastageValue = "WastageValue";

    private readonly Guid _id;
    public Guid Id { get { return _id; } }

    private readonly double _length;
    public double Length { get { return _length; } }

    private readonly byte _percentage;
    public byte Percentage { get { return _percentage; } }

    private readonly bool _isDefault;
    public bool IsDefault { get { return _isDefault; } }

    private readonly WastageTypeEnum _wastageType;
    public WastageTypeEnum WastageType { get { return _wastageType; } }

    private readonly double _wastageValue;
    public double WastageValue { get { return _wastageValue; } }

    public RandomLengthMember(Guid id, double length, byte percentage, bool isDefault, WastageTypeEnum wastageType, double wastageValue)
    {
      _id = id;
      _length = length;
      _percentage = percentage;
      _isDefault = isDefault;
      _wastageType = wastageType;
      _wastageValue = wastageValue;
    }

    /// <summary>
    /// Each child is looked up by name, so their order does not matter. A missing child makes
    /// Element return null, and reading .Value then throws a NullReferenceException. Id is not read
    /// here and stays Guid.Empty.
    /// </summary>
    public RandomLengthMember(XElement xeMember)
    {
      _length = double.Parse(xeMember.Element(XE_Length).Value, CultureInfo.InvariantCulture);
      _percentage = byte.Parse(xeMember.Element(XE_Percentage).Value);
      _isDefault = bool.Parse(xeMember.Element(XE_IsDefault).Value);
      // ToXml writes the enum as its integer value, and Enum.Parse accepts numeric strings such as
      // "1" as well as member names.
      _wastageType = (WastageTypeEnum)Enum.Parse(typeof(WastageTypeEnum), xeMember.Element(XE_WastageType).Value);
      _wastageValue = double.Parse(xeMember.Element(XE_WastageValue).Value, CultureInfo.InvariantCulture);
    }

    public XElement ToXml(string name)
    {
      return new XElement(name,
        new XElement(XE_Length, _length),
        new XElement(XE_Percentage, _percentage),
        new XElement(XE_IsDefault, _isDefault),
        new XElement(XE_WastageType, (int)_wastageType),
        new XElement(XE_WastageValue, _wastageValue)
        );
    }

    public override bool Equals(object obj)
    {
      RandomLengthMember other = obj as RandomLengthMember;
      if(other == null)
      {
        return false;
      }

      // Example: lengths 2.0 and 2.000004 differ by 4e-06 and count as equal, while 2.0 and
      // 2.00002 differ by 2e-05 and do not.
      return (Id.Equals(other.Id) &&
              Math.Abs(Length - other.Length) < 1e-05 &&
              Percentage == other.Percentage &&
              IsDefault == other.IsDefault &&
              WastageType == other.WastageType &&
              Math.Abs(WastageValue - other.WastageValue) < 1e-05);
    }

    public override int GetHashCode()
    {
      // Doubles match within a tolerance in Equals, so only exactly compared fields are hashed.
      return (Id.GetHashCode() ^
              Percentage.GetHashCode() ^
              IsDefault.GetHashCode() ^
              WastageType.GetHashCode());
    }

    public static bool operator ==(RandomLengthMember a, RandomLengthMember b)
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

    public static bool operator !=(RandomLengthMember a, RandomLengthMember b)
    {
      return !(a == b);
    }

  }
}
