/*
 * Bundles external connections, the analog and analysis models, design data, load modifications,
 * lateral braces and keyed messages into one object whose constructor only stores the references
 * it is given.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class ResultantData
    {
        public ResultantData()
        { }

        public ResultantData(ExternalConnections connections, AnalogModel analogModel,
                             AnalysisModel analysisModel, TrussDesignData designData,
                             LoadModifications loadModifications, List<LateralBrace> lateralBraces,
                             SortedList<int, DesignResultMessage> failuresAndWarnings)
        {
            Connections = connections;
            AnalogModel = analogModel;
            AnalysisModel = analysisModel;
            DesignData = designData;
            LoadModifications = loadModifications;
            LateralBraces = lateralBraces;
            FailuresAndWarnings = failuresAndWarnings;
        }

        public ExternalConnections Connections { get; set; }
        public AnalogModel AnalogModel { get; set; }
        public AnalysisModel AnalysisModel { get; set; }
        public TrussDesignData DesignData { get; set; }
        public LoadModifications LoadModifications { get; set; }
        public List<LateralBrace> LateralBraces { get; set; }
        /// <summary>
        /// SortedList keeps entries in ascending key order and throws ArgumentException when Add
        /// meets a duplicate key. A list built elsewhere and assigned here keeps the order and keys
        /// it already has.
        /// </summary>
        public SortedList<int, DesignResultMessage> FailuresAndWarnings { get; set; }
    }
}
