/*
 * Fixed identifiers for the companies, costing and numbering configuration block types, exposed
 * through read-only properties so callers cannot reassign the backing fields.
 */
using System;

namespace LormeNix.Common
{
    public static class  ConfigurationBlockTypeIds
    {
        private static Guid _companies = new Guid("a315e824-ac04-4d62-951b-10e274df0214");
        private static Guid _costing = new Guid("b456c463-ac90-4700-9522-775fa8cdc7e3");
        private static Guid _numbering = new Guid("78e0e018-6699-49d8-8b93-c8baf647398f");

        public static Guid Companies { get { return _companies; } }
        public static Guid Costing { get { return _costing; } }
        public static Guid Numbering { get { return _numbering; } }
    }
}
