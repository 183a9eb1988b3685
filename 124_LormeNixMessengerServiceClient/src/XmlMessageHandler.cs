/*
 * Shared dispatcher for XmlMessage. CanProcess reads the root element name and stores the first
 * sub-handler whose tag equals it; ProcessMessage passes the message to that stored handler. The
 * two must therefore be called in that order for the same message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;

using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.MessengerService.Client
{
  internal sealed class XmlMessageHandler : BaseMessageHandler<XmlMessage, XmlResponse>
  {
    private static XmlMessageHandler _instance = new XmlMessageHandler();
    private IXmlMessageHandler _matchedHandler;
    private List<IXmlMessageHandler> _handlers = new List<IXmlMessageHandler>();

    [ExcludeFromCodeCoverage]
    private XmlMessageHandler()
    {
    }

    internal static XmlMessageHandler Instance => _instance;
    internal List<IXmlMessageHandler> Handlers => _handlers;

    public override bool CanProcess(Message message)
    {
      bool result = base.CanProcess(message);

      if (result)
      {
        XmlMessage xmlMessage = (XmlMessage)message;
        string rootElementName;

        try
        {
          using (StringReader stringReader = new StringReader(xmlMessage.Xml))
          {
            using (XmlReader reader = XmlReader.Create(stringReader))
            {
              // MoveToContent skips the XML declaration, comments and whitespace, so "<?xml
              // version='1.0'?><Echo/>" gives the name Echo.
              reader.MoveToContent();
              rootElementName = reader.Name;
            }
          }
        }
        catch (Exception ex)
        {
          // Malformed or null XML makes CanProcess throw instead of returning false.
          throw new ClientException(ex);
        }

        // An exact, case-sensitive match where the first in list order wins; with no match
        // CanProcess returns false.
        _matchedHandler = _handlers.FirstOrDefault(item => item.MessageTag == rootElementName);

        result = _matchedHandler != null;
      }

      return result;
    }

    protected override XmlResponse ProcessMessage(XmlMessage message)
    {
      return _matchedHandler.Process(message);
    }
  }
}
