/*
 * Holds a client, an address and a result code from a project lookup; only this assembly can build
 * it, and the result-only constructor leaves client and address null.
 */
using BelvoDex.Gateways.Designer.Client.Common;

namespace BelvoDex.Gateways.Designer.Client.Import
{
    public sealed class GeneralProjectInformation
    {
        public ClientDto Client { get;}
        public AddressDto Address { get; }
        public BelvoDexImportResult Result { get; }

        internal GeneralProjectInformation(ClientDto client, AddressDto address, BelvoDexImportResult result)
        {
            Client = client;
            Address = address;
            Result = result;
        }

        internal GeneralProjectInformation(BelvoDexImportResult result)
            : this(null, null, result)
        {
        }
    }
}
