using System;

namespace LormeNix.Foundation.Utilities.Xml.Attributes
{
  /// <summary>
  ///   Specifies the arguments passed to a decorated method when its
  ///   return value is added to the Xml tree.
  /// </summary>
  /// <remarks>
  ///   <para>
  ///     To create Xml from an object, pass it as the <c cref="M:LormeNix.Foundation.Utilities.Xml.XmlRepresentationBuilder.CreateElement(System.String,System.Object)">CreateElement(string, object)</c>
  ///     method's source parameter.
  ///   </para>
  ///   <para>
  ///     For more information on the Xml Custom Attributes, see the class
  ///     documentation of each attribute and the section called
  ///     "<see href="../../../../Documentation/XML/XML Document Output.html">Using the Representation Class Generator Custom Attributes</see>".
  ///   </para>
  /// </remarks>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
  public sealed class XmlMethodArgumentsAttribute : Attribute
  {
    private object[] arguments;
    private string description;

    /// <summary>
    ///   Initializes a new instance of the
    ///   <see cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlMethodArgumentsAttribute" /> class.
    /// </summary>
    /// <param name="arguments">Arguments.</param>
    /// <remarks>
    ///   <b>Remarks:</b> parameterized constructors for Custom Attributes
    ///   can only use constant values as arguments.  This means that
    ///   constructors that accept Type[], object[], and other such
    ///   arguments actually accept them as params arrays.  This is
    ///   equivalent to accepting then as Type, and object, etc...
    ///   Therefore, each argument of the arguments array must be a
    ///   constant value, such as a string or an integer.
    /// </remarks>
    public XmlMethodArgumentsAttribute (params object[] arguments)
    {
      this.Arguments = arguments;
    }

    /// <summary>Gets or sets the arguments.</summary>
    public object[] Arguments
    {
      get
      {
        return this.arguments;
      }
      set
      {
        if (value != null && value.Length == 0)
          value = (object[]) null;
        this.arguments = value;
      }
    }

    public string Description
    {
      get
      {
        return this.description;
      }
      set
      {
        this.description = value;
      }
    }
  }
}
