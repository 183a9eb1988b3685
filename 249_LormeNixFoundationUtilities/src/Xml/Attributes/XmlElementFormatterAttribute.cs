using System;

namespace LormeNix.Foundation.Utilities.Xml.Attributes
{
  /// <summary>
  ///   Specifies a string format to be applied to the value returned from a decorated property or method.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public sealed class XmlElementFormatterAttribute : Attribute
  {
    private string formatString;

    /// <summary>
    ///   Initializes a new instance of the <see cref="T:LormeNix.Foundation.Utilities.Xml.Attributes.XmlElementFormatterAttribute" /> class.
    /// </summary>
    /// <param name="formatString">String to be used as the format (eg: "{0:G4}", "{0:P2}", ...)</param>
    public XmlElementFormatterAttribute (string formatString)
    {
      if (formatString == null)
        throw new ArgumentNullException(nameof (formatString));
      this.formatString = formatString;
    }

    /// <summary>
    ///   Gets the string format to be applied to the return value of the decorated method or property.
    /// </summary>
    public string FormatString
    {
      get
      {
        return this.formatString;
      }
    }
  }
}
