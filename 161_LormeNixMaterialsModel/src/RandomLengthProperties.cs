/*
 * Wraps an immutable array of RandomLengthMember entries and converts it to and from an XML
 * string. The XML has a RandomLengthProperties root, then a Members element, then one
 * RandomLengthAccumulationRuleMember element per entry, and each entry is written and read by
 * RandomLengthMember itself. Equality and hashing ignore the order of the members.
 */
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LormeNix.Materials.Model
{
  public sealed class RandomLengthProperties : IAccumulationRuleProperties
  {
    private const string XE_RandomLengthProperties = "RandomLengthProperties";
    private const string XE_Members = "Members";
    private const string XE_RuleMember = "RandomLengthAccumulationRuleMember";

    private readonly RandomLengthMember[] _members;

    public IEnumerable<RandomLengthMember> Members { get { return _members; } } 

    public RandomLengthProperties()
    {
      _members = new RandomLengthMember[0];
    }

    public RandomLengthProperties(string xml)
    {
      // Null or empty text yields no members. Otherwise the root and Members elements must exist,
      // or Element returns null and the next call throws. Children with any other name are
      // skipped.
      if(string.IsNullOrEmpty(xml))
      {
        _members = new RandomLengthMember[0];
      }
      else
      {
        XElement xeProperties = XDocument.Parse(xml).Element(XE_RandomLengthProperties);
        XElement xemembers = xeProperties.Element(XE_Members);
        var enumMemberElements = xemembers.Elements(XE_RuleMember);
        _members = enumMemberElements.Select(xe => { return new RandomLengthMember(xe); }).ToArray();
      }
    }

    public RandomLengthProperties(IEnumerable<RandomLengthMember> members)
    {
      // ToArray copies the sequence into a new array, so later changes to the caller's collection
      // do not reach this instance.
      _members = members.ToArray();
    }

    public RandomLengthProperties(RandomLengthProperties other)
    {
      _members = other.Members.ToArray();
    }

    public string ToXml()
    {
      return new XElement(XE_RandomLengthProperties,
          new XElement(XE_Members, 
            _members.Select(member => member.ToXml(XE_RuleMember)))
          ).ToString();
    }

    public override bool Equals(object obj)
    {
      RandomLengthProperties other = obj as RandomLengthProperties;
      if(other == null) { return false; }
      // Contains uses RandomLengthMember.Equals, so order is ignored. With duplicates, [A, A, B]
      // and [A, B, B] both have three entries and every entry of the first is found in the second,
      // so they compare equal.
      return (Members.Count() == other.Members.Count() && Members.All(rlm => other.Members.Contains(rlm)));
    }

    public override int GetHashCode()
    {
      // XOR does not depend on order, which matches Equals. An empty set hashes to 0.
      return Members.Select(rlm => rlm.GetHashCode()).Aggregate(0, (a, b) => (a ^ b));
    }

    public static bool operator ==(RandomLengthProperties a, RandomLengthProperties b)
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

    public static bool operator !=(RandomLengthProperties a, RandomLengthProperties b)
    {
      return !(a == b);
    }
  }
}
