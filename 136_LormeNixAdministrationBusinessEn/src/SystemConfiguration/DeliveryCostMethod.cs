using System;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Defines the delivery cost methods.
	/// </summary>
	[PersistentlySerializable(Namespace = SystemConfigurationSerializationHelper.Namespace)]
    [FlagsAttribute]
    public enum DeliveryCostMethod
    {
        /// <summary>
        /// No cost.
        /// </summary>
        [XmlEnum("1")]
        None = 1,
        /// <summary>
        /// Fixed cost.
        /// </summary>
        [XmlEnum("2")]
        FixedCost = 2,
        /// <summary>
        /// Cost based on distance.
        /// </summary>
        [XmlEnum("4")]
        CostPerDistance = 4,
        /// <summary>
        /// Cost based on the delivery area.
        /// </summary>
        [XmlEnum("8")]
        CostByArea = 8,
        /// <summary>
        /// Cost based on a formula.
        /// </summary>
        [XmlEnum("16")]
        FormulaBased = 16,
        // The method that the delivery cost calculation (part 179) tests for; appended.
        [XmlEnum("32")]
        PostcodeInArea = 32,
        BackCharge = 64,
        DeliveryArea = 128,
        Exclude = 256,
        Fixed = 512,
        TotalAmount = 1024,
        // By the load's weight and the distance, which the simple projects shell's pricing view (part 156) reads; appended.
        WeightAndDistance = 2048
    }
}
