/*
 * Client record placed inside SalesItemInformation and built from just an id and a name. Every
 * other text field starts as an empty string rather than null, so readers get blank address,
 * phone, tax and reference values.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class ClientInformation : IClientInformation
    {
        public long Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string AddressLine1 { get; set; } = string.Empty;
        public string AddressLine2 { get; set; } = string.Empty;
        public string AddressLine3 { get; set; } = string.Empty;
        public string PostalCode { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string Reference { get; set; } = string.Empty;
        public string TaxNumber { get; set; } = string.Empty;
        public string Locality { get; set; } = string.Empty;
        public string PostalCountry { get; set; } = string.Empty;

        /// <summary>
        /// Name is assigned as given, so a null name replaces its empty-string default.
        /// </summary>
        internal ClientInformation(long id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
