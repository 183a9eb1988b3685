/*
 * XmlRepresentationBuilder.CreateElement throws this exception when an element name is null or not
 * a valid XML name; it can carry an inner exception.
 */
using System;

namespace LormeNix.Foundation.Utilities.Xml
{
  public class InvalidXmlElementNameException : Exception
  {
    public InvalidXmlElementNameException (string message)
      : base(message)
    {
    }

    public InvalidXmlElementNameException (string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
