using System;

namespace LormeNix.Foundation.Utilities.Xml.Attributes
{
  /// <summary>
  ///   Specifies that a class can be represented as an
  ///   <see cref="T:System.Xml.Linq.XElement" />
  /// </summary>
  /// <remarks>
  ///   <para>
  ///     To create Xml from an object, pass it as the <c cref="M:LormeNix.Foundation.Utilities.Xml.XmlRepresentationBuilder.CreateElement(System.String,System.Object)">CreateElement(string, object)</c>
  ///     method's source parameter.  Only classes that have
  ///     the <see cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlRepresentableAttribute">XmlRepresentableAttribute</see> can be
  ///     represented in Xml.
  ///   </para>
  ///   <para>
  ///     For more information on the Xml Custom Attributes, see the class
  ///     documentation of each attribute and the section called
  ///     "<see href="../../../../Documentation/XML/XML Document Output.html">Using the Representation Class Generator Custom Attributes</see>".
  ///   </para>
  /// </remarks>
  public sealed class XmlRepresentableAttribute : Attribute
  {
    public XmlRepresentableAttribute ()
    {
    }
  }
}
