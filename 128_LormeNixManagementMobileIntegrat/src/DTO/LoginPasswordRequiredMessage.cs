/*
 * Data contracts for asking whether logon needs a password; the query carries no data and the
 * result holds only that flag.
 */
using System.Runtime.Serialization;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO
{
    [DataContract]
    public sealed class LoginPasswordRequiredQuery : Message
    {
        public LoginPasswordRequiredQuery()
        {

        }
    }

    [DataContract]
    public sealed class LoginPasswordRequiredResult : Response
    {
        [DataMember]
        public bool PasswordRequired { get; set; }
    }
}
