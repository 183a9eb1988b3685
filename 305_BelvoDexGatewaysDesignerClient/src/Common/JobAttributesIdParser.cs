/*
 * Classifies a dotted job attribute id by the text before its first dot, which is computed once in
 * the constructor and compared case-sensitively with the four group constants. Client ids are
 * further split by whether the full id contains "Name".
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    using System;

    public sealed class JobAttributesIdParser
    {
        public const string SalesItemGroup = "SalesItem";
        public const string SalesPersonGroup = "Salesperson";
        public const string DeliveryGroup = "Delivery";
        public const string ClientGroup = "Client";

        private readonly string _jobAttributeId;
        private readonly string _group;

        public JobAttributesIdParser(string jobAttributeId)
        {
            _jobAttributeId = jobAttributeId;
            // GetGroupString dereferences the id, so a null id throws here.
            _group = GetGroupString(jobAttributeId);
        }

        public bool IsSalesItemAttribute
        {
            get
            {
                return _group == SalesItemGroup;
            }
        }

        public bool IsDeliveryAttribute
        {
            get
            {
                return _group == DeliveryGroup;
            }
        }

        public bool IsClientAttribute
        {
            get
            {
                return _group == ClientGroup;
            }
        }

        public bool IsSalesPersonAttribute
        {
            get
            {
                return _group == SalesPersonGroup;
            }
        }

        public bool IsClientAddressVariable
        {
            get
            {
                // For example, "Client.Street" is an address variable and "Client.Name" an info
                // variable; the check is case-sensitive and looks at the whole id.
                return IsClientAttribute && !_jobAttributeId.Contains("Name");
            }
        }

        public bool IsClientInfoVariable
        {
            get
            {
                return IsClientAttribute && _jobAttributeId.Contains("Name");
            }
        }

        private static string GetGroupString(string id)
        {
            // "SalesItem.Price" gives "SalesItem"; an id with no dot gives the whole id, and one
            // starting with a dot gives an empty group that matches no constant.
            return id.Split(new[] { '.' })[0];
        }
    }
}
