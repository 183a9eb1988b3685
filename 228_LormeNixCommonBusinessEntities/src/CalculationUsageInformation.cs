namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Captures usage information of a given calculation
    /// </summary>
    public class CalculationUsageInformation
    {
        /// <summary>
        /// The type of the given usage
        /// </summary>
        private readonly CalculationUsageType _usageType;

        /// <summary>
        /// Value describing how the usage assembles to a calulation configuration - for example, the field name in a report
        /// </summary>
        private readonly string _usageReference;

        /// <summary>
        /// The type of the given usage
        /// </summary>
        public CalculationUsageType UsageType
        {
            get
            {
                return _usageType;
            }
        }

        /// <summary>
        /// Value describing how the usage assembles to a calulation configuration - for example, the field name in a report
        /// </summary>
        public string UsageReference
        {
            get
            {
                return _usageReference;
            }
        }

        /// <summary>
        /// Constructor for the CalculationUsageInformation class
        /// </summary>
        /// <param name="usageType">The type of the given usage</param>
        /// <param name="usageReference">Value describing how the usage assembles to a calulation configuration - for example, the field name in a report</param>
        public CalculationUsageInformation(CalculationUsageType usageType, string usageReference)
        {
            _usageType = usageType;
            _usageReference = usageReference;
        }
    }
}
