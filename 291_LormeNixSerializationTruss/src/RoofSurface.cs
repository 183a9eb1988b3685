namespace LormeNix.Serialization.Truss
{
    public enum RoofSurface
    {
        //The slipperiness of roof surfaces should be determined considering all of the following factors:
        //roof slope, surface temperature, exposure to water condensation, surfacing material, surface texture.

        //An unobstructed surface is one on which snow, once started sliding, will continue to slide off the eave,
        //either freely or with the aid of gravity.

        //Unobstructed slippery surfaces, including metal, slate, glass, and bare rooftops where the sliding of snow
        //will not be interrupted, shall include, but are not limited to, those of exposed conditions with a Class A
        //or Class B roof as defined in "Appendix D" of the current edition of ASCE 7.
        Unobstructed_Slippery,
        
        /// <summary>
        /// Any surface that does not meet the unobstructed slippery condition above.
        /// </summary>
        Other
    }
}
