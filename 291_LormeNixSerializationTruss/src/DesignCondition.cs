/*
 * Gathers the input and result data for one design condition of a named truss. It holds user
 * loads, spacing, bearings, load cases, comparison bearings, connections, drag loads, loading
 * options, results and a repetitive-stress flag.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DesignCondition
{
    public List<StructureLoad>? UserLoads { get; set; }
    public float? Spacing { get; set; }
    public List<Bearing>? Bearings { get; set; }
    public List<LoadCase>? LoadCases { get; set; }
    public List<ComparisonBearing>? ComparisonBearings { get; set; }
    public List<StructureTrussConnection>? Connections { get; set; }
    public List<DragLoadCondition>? DragLoads { get; set; }
    public CountryLoadingOptions? LoadingOptions { get; set; }
    public ResultantData? ConditionResults { get; set; }
    /// <summary>
    /// Nullable, so an unset value stays distinct from false.
    /// </summary>
    public bool? UseRepetitiveStress { get; set; }
    public string? TrussName { get; set; }

    public DesignCondition() { }

    /// <summary>
    /// Stores every argument as given; lists are kept as references, so later changes to a passed
    /// list show through this object.
    /// </summary>
    public DesignCondition(List<StructureLoad> userLoads, float? spacing, List<Bearing> bearings, List<LoadCase> loadCases
        , List<ComparisonBearing> comparisonBearings, List<StructureTrussConnection> connections, List<DragLoadCondition> dragLoads
        , CountryLoadingOptions loadingOptions, ResultantData conditionResults, bool? useRepetitiveStress, string trussName)
    {
        UserLoads = userLoads;
        Spacing = spacing;
        Bearings = bearings;
        LoadCases = loadCases;
        ComparisonBearings = comparisonBearings;
        Connections = connections;
        DragLoads = dragLoads;
        LoadingOptions = loadingOptions;
        ConditionResults = conditionResults;
        UseRepetitiveStress = useRepetitiveStress;
        TrussName = trussName;
    }
}
