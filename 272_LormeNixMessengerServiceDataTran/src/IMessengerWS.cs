/*
 * WCF contract with one Send operation; known types for derived messages and replies come from
 * ConfigureMessengerServiceTypes.GetKnownTypes.
 */
using System.ServiceModel;

namespace LormeNix.MessengerService.DataTransferObjects
{
    [ServiceContract]
    [ServiceKnownType("GetKnownTypes", typeof(ConfigureMessengerServiceTypes))]
    public interface IMessengerWS
    {
        [OperationContract]
        Response Send(Message message);
    }
}
