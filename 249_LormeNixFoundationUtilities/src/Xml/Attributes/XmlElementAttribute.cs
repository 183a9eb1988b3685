using System;

namespace LormeNix.Foundation.Utilities.Xml.Attributes
{
  /// <summary>
  ///   Specifies the name of the <see cref="T:System.Xml.Linq.XElement" /> that will be created from
  ///   information returned by a method or property.
  /// </summary>
  /// <remarks>
  ///   <para>
  ///     To create Xml from an object, pass it as the <c cref="M:LormeNix.Foundation.Utilities.Xml.XmlRepresentationBuilder.CreateElement(System.String,System.Object)">CreateElement(string, object)</c>
  ///     method's source parameter.  The method will add child elements
  ///     by invoking certain methods and getting certain properties of
  ///     the source object.  These methods and properties are called
  ///     "representative accessors".
  ///   </para>
  ///   <para>
  ///     Methods and properties that provide information to be added to the
  ///     Xml tree must have an Xml Custom Attribute applied:
  ///     <see cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlElementAttribute">XmlElementAttribute</see>
  ///     and/or
  ///     <see cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlEnumerableElementAttribute">XmlEnumerableElementAttribute</see>
  ///     .
  ///     <br />  These
  ///     attributes specify how the method or property's return value will
  ///     be represented in the Xml tree.  The uses for the <c cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlElementAttribute">XmlElementAttribute</c>
  ///     attribute are described below.
  ///   </para>
  ///   <para>
  ///     For more information on the Xml Custom Attributes, see the class
  ///     documentation of each attribute and the section called
  ///     "<see href="../../../../Documentation/XML/XML Document Output.html">Using the Representation Class Generator Custom Attributes</see>".
  ///   </para>
  /// </remarks>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class XmlElementAttribute : Attribute
  {
    private string name;

    public XmlElementAttribute ()
    {
    }

    /// <summary>Gets or sets the name of the element.</summary>
    /// <value>
    ///   Name of the element that will be created.
    /// </value>
    public string Name
    {
      get
      {
        return this.name;
      }
      set
      {
        this.name = value;
      }
    }
  }
}
