using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.Foundation.Utilities.Xml
{
  /// <summary>Provides methods for generating XML data from objects.</summary>
  /// <remarks>
  ///   <para>
  ///     An object is Xml-representable if its type has an <see cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlRepresentableAttribute" /> Custom
  ///     Attribute. To generate an Xml <see cref="T:System.Xml.Linq.XElement" />
  ///     from an object, pass it as the <c cref="M:LormeNix.Foundation.Utilities.Xml.XmlRepresentationBuilder.CreateElement(System.String,System.Object)">CreateElement(String, Object)</c> method's source parameter.  The method will add child elements by invoking certain methods and/or getting certain properties on the source object.  These methods and properties are called "representative accessors".
  ///   </para>
  ///   <para>
  ///     Methods and properties that provide information to be added to the
  ///     Xml tree must have an Xml Custom Attribute applied:
  ///     <see cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlElementAttribute" /> and/or <see cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlEnumerableElementAttribute" />.
  ///   </para>
  ///   <para>
  ///     For more information on the Xml Custom Attributes, see the class
  ///     documentation of each attribute and the section called
  ///     "<see href="../../../../Documentation/XML/XML Document Output.html">Using the Representation Class Generator Custom Attributes</see>".
  ///   </para>
  /// </remarks>
  public sealed class XmlRepresentationBuilder
  {
    /// <summary>Creates the Xml representation of the object.</summary>
    /// <param name="name">Name for root node created for this object.</param>
    /// <param name="source">
    ///   Source object from which the xml representation
    ///   is to be made.
    /// </param>
    /// <returns>Xml representation of the object</returns>
    public XElement CreateElement(string name, object source)
    {
      XElement instance;
      try
      {
        instance = new XElement((XName) name);
      }
      catch (ArgumentNullException ex)
      {
        throw new InvalidXmlElementNameException("Invalid XML Element Name.  The name may not be null.", (Exception) ex);
      }
      catch (XmlException ex)
      {
        throw new InvalidXmlElementNameException("Invalid XML Element Name:  \"" + name + "\"", (Exception) ex);
      }
      try
      {
        if (source == null)
        {
          instance.SetValue((object) "NULL");
          return instance;
        }
        if (!IsXmlRepresentable(source))
        {
          instance.SetValue((object) source.ToString());
          return instance;
        }
        AddChildElements(instance, source, MemberTypes.Method, (Func<MemberInfo, object, object[], object>) ((memberInfo, src, args) => ((MethodInfo) memberInfo).Invoke(src, args)));
        AddChildElements(instance, source, MemberTypes.Property, (Func<MemberInfo, object, object[], object>) ((memberInfo, src, args) => ((PropertyInfo) memberInfo).GetValue(src, args)));
        return instance;
      }
      catch (Exception ex1)
      {
        string newValue = string.Format("An exception has been caught while attempting to create an XML element for an object.  Element name:  {0}.  Object type:  {1}.", (object) name, (object) source.GetType().Name);
        XElement xelement = new XElement((XName) "EXCEPTION");
        xelement.Add((object) new XCData(newValue + Environment.NewLine + Environment.NewLine + ex1.ToString()));
        instance.RemoveAll();
        instance.Add((object) xelement);
      }
      return instance;
    }

    private void AddChildElements(
      XElement element,
      object source,
      MemberTypes memberTypes,
      Func<MemberInfo, object, object[], object> evaluateFunc)
    {
      foreach (MemberInfo member in XmlRepresentationBuilder.GetMembers(memberTypes, source))
      {
        foreach (XmlMethodArgumentsAttribute argumentsAttribute in XmlRepresentationBuilder.GetMethodArgumentsAttributes(member))
        {
          object obj = evaluateFunc(member, source, argumentsAttribute.Arguments);
          IEnumerable<XmlElementFormatterAttribute> source1 = member.GetCustomAttributes(typeof (XmlElementFormatterAttribute), true).Cast<XmlElementFormatterAttribute>();
          if (source1.Any<XmlElementFormatterAttribute>())
            obj = (object) string.Format(source1.First<XmlElementFormatterAttribute>().FormatString, obj);
          element.Add((object) this.GetChildElement(member, obj, argumentsAttribute.Description));
        }
      }
    }

    private XElement GetChildElement(MemberInfo memberInfo, object memberValue, string description)
    {
      XElement childElement;
      if (memberValue != null && memberValue is IEnumerable && XmlRepresentationBuilder.IsEnumerable(memberInfo))
        childElement = this.CreateEnumerableElement(XmlRepresentationBuilder.GetElementName(memberInfo), XmlRepresentationBuilder.GetChildElementName(memberInfo), (IEnumerable) memberValue);
      else
        childElement = this.CreateElement(XmlRepresentationBuilder.GetElementName(memberInfo), memberValue);
      if (!string.IsNullOrEmpty(description))
        childElement.SetAttributeValue((XName) "Params", (object) description);
      return childElement;
    }

    /// <summary>
    ///   Creates an Xml representation of an enumerable where each
    ///   child is child representation of the items in the sequence.
    /// </summary>
    /// <param name="name">Name of element to be created.</param>
    /// <param name="childName">
    ///   Name to use when representing the items in the sequence.
    /// </param>
    /// <param name="sequence">
    ///   IEnumerable of items for which XmlRepresentation is
    ///   to be created.
    /// </param>
    /// <returns>An Xml representation of an enumerable.</returns>
    public XElement CreateEnumerableElement(string name, string childName, IEnumerable sequence)
    {
      XElement xelement = new XElement((XName) name);
      foreach (object source in sequence)
        xelement.Add((object) this.CreateElement(childName, source));
      return xelement;
    }

    private static IEnumerable<MemberInfo> GetMembers(MemberTypes memberType, object source)
    {
      return ((IEnumerable<MemberInfo>) source.GetType().FindMembers(memberType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, (MemberFilter) ((memberInfo, filterCriteria) =>
      {
        if (XmlRepresentationBuilder.GetElementAttribute(memberInfo) == null)
          return false;
        return memberInfo.MemberType != MemberTypes.Method || !memberInfo.Name.StartsWith("set_");
      }), (object) null)).OrderBy<MemberInfo, string>((Func<MemberInfo, string>) (x => XmlRepresentationBuilder.GetElementName(x)));
    }

    private bool IsXmlRepresentable(object source)
    {
      Type type = source.GetType();
      return type.GetCustomAttributes(typeof (XmlRepresentableAttribute), true).Length != 0;
    }

    private static XmlElementAttribute GetElementAttribute(MemberInfo memberInfo)
    {
      object[] customAttributes = memberInfo.GetCustomAttributes(typeof (XmlElementAttribute), true);
      if (customAttributes.Length == 0)
        return (XmlElementAttribute) null;
      return (XmlElementAttribute) customAttributes[0];
    }

    private static bool IsEnumerable(MemberInfo memberInfo)
    {
      return memberInfo.GetCustomAttributes(typeof (XmlEnumerableElementAttribute), true).Length != 0;
    }

    private static string GetChildElementName(MemberInfo memberInfo)
    {
      string childName = ((XmlEnumerableElementAttribute) memberInfo.GetCustomAttributes(typeof (XmlEnumerableElementAttribute), true)[0]).ChildName;
      if (childName == null || childName == string.Empty)
        childName = XmlEnumerableElementAttribute.DefaultChildName;
      return childName;
    }

    private static string GetElementName(MemberInfo memberInfo)
    {
      object[] customAttributes = memberInfo.GetCustomAttributes(typeof (XmlElementAttribute), true);
      if (customAttributes.Length != 0)
      {
        XmlElementAttribute xmlElementAttribute = (XmlElementAttribute) customAttributes[0];
        if (xmlElementAttribute.Name != null && xmlElementAttribute.Name != string.Empty)
          return xmlElementAttribute.Name;
      }
      if (memberInfo.MemberType == MemberTypes.Method && memberInfo.Name.StartsWith("get_"))
        return memberInfo.Name.Remove(0, 4);
      return memberInfo.Name;
    }

    private static IEnumerable<XmlMethodArgumentsAttribute> GetMethodArgumentsAttributes(MemberInfo memberInfo)
    {
      IEnumerable<XmlMethodArgumentsAttribute> source = memberInfo.GetCustomAttributes(typeof (XmlMethodArgumentsAttribute), true).Cast<XmlMethodArgumentsAttribute>();
      if (source.Any<XmlMethodArgumentsAttribute>())
        return source;
      return (IEnumerable<XmlMethodArgumentsAttribute>) new XmlMethodArgumentsAttribute[1]
      {
        new XmlMethodArgumentsAttribute(Array.Empty<object>())
      };
    }
  }
}
