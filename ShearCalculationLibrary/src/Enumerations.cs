// Part of ShearCalculationLibrary, which no part of the suite holds; written from its callers
// (part 330's ShearPanelProperties) with only the values they use. The panels' makers
// (Manufacturer) are the suite's own (part 330, Daldaren.Shared.DisplayProperties).
namespace ShearCalculationLibrary.ProgramData.Enumerations
{
    /// <summary>
    /// The kinds of a TrusJoist shear panel.
    /// </summary>
    public enum TJType
    {
        bribeLioShearBrace
    }

    /// <summary>
    /// The wall side a HardyFrame panel's cavity is set to.
    /// </summary>
    public enum HFCavityJustification
    {
        Primary
    }

    /// <summary>
    /// How a shear panel's shear is analysed (no caller names a value yet).
    /// </summary>
    public enum ShearPanelAnalysis
    {
    }
}
