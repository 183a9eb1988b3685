/*
 * Sub-handler chosen by an XML message's root element name.
 */
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.MessengerService.Client
{
  public interface IXmlMessageHandler
  {
    string MessageTag { get; }

    XmlResponse Process(XmlMessage message);
  }
}
