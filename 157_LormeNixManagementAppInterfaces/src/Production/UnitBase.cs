/*
 * Lists the serializable measurement bases a quantity can be expressed in, with None as the zero
 * default.
 */
namespace LormeNix.ManagementApp.Interfaces.Production {

    using System.Runtime.Serialization;


    /// <summary>
    /// Every member carries EnumMember, so each value can cross the data contract.
    /// </summary>
    [DataContract]
    public enum UnitBase {
        [EnumMember]
        None  =  0,

        [EnumMember]
        Nominal_Volume  =  1,

        [EnumMember]
        Actual_Volume  =  2,

        [EnumMember]
        Piece  =  3,

        [EnumMember]
        Length  =  4,

        [EnumMember]
        Box  =  5,

        [EnumMember]
        Weight  =  6,

        [EnumMember]
        Area  =  7
    }

}
