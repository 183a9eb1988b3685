/*
 * Design standards: UnitedStates 0, Canada 1, and the others from Australia 100 to NewZealand2022
 * 104.
 */
namespace LormeNix.Serialization.Truss
{
    public enum DesignStandard
    {
        UnitedStates = 0,
        Canada = 1,
        Australia = 100,
        NewZealand = 101,
        Japan = 102,
        China = 103,
        NewZealand2022 = 104
    };
}
