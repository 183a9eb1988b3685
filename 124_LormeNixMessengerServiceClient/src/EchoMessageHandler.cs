/*
 * Built-in XML handler for messages whose root element is Echo: it returns the root's inner markup
 * unchanged as the response data.
 */
using System;
using System.IO;
using System.Xml;

using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.MessengerService.Client
{
  internal class EchoMessageHandler : IXmlMessageHandler
  {
    public string MessageTag => "Echo";

    public XmlResponse Process(XmlMessage message)
    {
      string data;

      using (StringReader stringReader = new StringReader(message.Xml))
      {
        using (XmlReader reader = XmlReader.Create(stringReader))
        {
          // An empty root such as <Echo/> yields an empty string; read errors become
          // ClientException, which Messenger reports as a sender fault.
          try
          {
            reader.MoveToContent();
            // For "<Echo><a/></Echo>" this yields "<a />".
            data = reader.ReadInnerXml();
          }
          catch (Exception ex)
          {
            throw new ClientException(ex);
          }
        }
      }

      return new XmlResponse { Data = data };
    }
  }
}
