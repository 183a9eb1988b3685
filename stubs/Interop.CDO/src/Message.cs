// Stand-in for the CDO interop types (CDO.Message, IMessage, IBodyPart, IConfiguration and the
// enums the e-mail path sets). The message is a COM class created by its class id; these are its
// interfaces only, as in the interop assembly.
namespace CDO
{
    public enum CdoReferenceType
    {
        cdoRefTypeId = 0,
        cdoRefTypeLocation = 1
    }

    public enum CdoSendUsing
    {
        cdoSendUsingPickup = 1,
        cdoSendUsingPort = 2
    }

    public enum CdoProtocolsAuthentication
    {
        cdoAnonymous = 0,
        cdoBasic = 1,
        cdoNTLM = 2
    }

    public interface IConfiguration
    {
        ADODB.Fields Fields { get; }
    }

    public interface IBodyPart
    {
        string ContentMediaType { get; set; }
        string ContentTransferEncoding { get; set; }
        ADODB.Fields Fields { get; }
    }

    public interface IMessage
    {
        string From { get; set; }
        string To { get; set; }
        string CC { get; set; }
        string ReplyTo { get; set; }
        string Subject { get; set; }
        string TextBody { get; set; }
        string HTMLBody { get; set; }
        IBodyPart HTMLBodyPart { get; }
        IConfiguration Configuration { get; set; }
        IBodyPart AddAttachment(string url, string userName, string password);
        IBodyPart AddRelatedBodyPart(string url, string reference, CdoReferenceType referenceType, string userName, string password);
        void Send();
    }

    /// <summary>The message coclass's interface, as the interop assembly names it.</summary>
    public interface Message : IMessage
    {
    }
}
