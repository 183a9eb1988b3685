/*
 * Bit values for load origin; LO_WIND_AND_SEISMIC is 0x03, both bits set together.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadOriginEnum
    {
        LO_WIND = 0x01,
        LO_SEISMIC = 0x02,
        LO_WIND_AND_SEISMIC=0x03
    
    }
}
