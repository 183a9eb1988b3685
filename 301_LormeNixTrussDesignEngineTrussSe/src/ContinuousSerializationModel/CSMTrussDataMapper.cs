/*
 * Static conversions between the serialization TrussList and ITrussList, where both methods return
 * null whatever argument they receive.
 */
namespace LormeNix.TrussDesignEngine.TrussSerialization.ContinuousSerializationModel
{
    public static class CSMTrussDataMapper
    {
        public static LormeNix.TrussBase.ITrussList DTOtoTDE(LormeNix.Serialization.Truss.TrussList dto)
        {
            return null;
        }

        public static LormeNix.Serialization.Truss.TrussList TDEtoDTO(LormeNix.TrussBase.ITrussList tde)
        {
            return null;
        }
    }
}
