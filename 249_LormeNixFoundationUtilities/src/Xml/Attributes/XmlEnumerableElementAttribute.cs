using System;

namespace LormeNix.Foundation.Utilities.Xml.Attributes
{
  /// <summary>
  ///   Specifies the names of the <see cref="T:System.Xml.Linq.XElement" />s that will be
  ///   created from an enumerable object provided by a method or property.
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
  ///     be represented in the Xml tree.  The uses for the <c cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlEnumerableElementAttribute">XmlEnumerableElementAttribute</c> are described below.
  ///   </para>
  ///   <para>
  ///     For more information on the Xml Custom Attributes, see the class
  ///     documentation of each attribute and the section called
  ///     "<see href="../../../../Documentation/XML/XML Document Output.html">Using the Representation Class Generator Custom Attributes</see>".
  ///   </para>
  /// </remarks>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public sealed class XmlEnumerableElementAttribute : XmlElementAttribute
  {
    private string _childName;

    /// <summary>
    ///   Initializes a new instance of the
    ///   <see cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlEnumerableElementAttribute" /> class.
    /// </summary>
    public XmlEnumerableElementAttribute ()
    {
    }

    /// <summary>
    ///   Gets the default name given to child elements in an
    ///   enumerable object if a name is not specified.
    /// </summary>
    /// <value>
    ///   String specifying the default name given to child elements
    ///   in an enumerable object if a name is not specified.
    /// </value>
    public static string DefaultChildName
    {
      get
      {
        return "Item";
      }
    }

    /// <summary>
    ///   Gets or sets the name of the child elements that will be
    ///   created from the method or property.
    /// </summary>
    /// <value>
    ///   Name of the child elements that will be created from the
    ///   method or property.
    /// </value>
    public string ChildName
    {
      get
      {
        return this._childName;
      }
      set
      {
        this._childName = value;
      }
    }
  }
}
