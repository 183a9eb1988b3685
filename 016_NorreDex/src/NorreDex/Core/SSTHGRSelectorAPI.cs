using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using GalraRen;
using GalraRen.Enums;
using NorreDex.Core.Models;
using NorreDex.Core.Algorithm;
using NorreDex.Core.Data;
using NorreDex.Core.Utils;
using NorreDex.Core.Exceptions;

namespace NorreDex.Core
{
    /// <summary>
    ///  NorreDex calculate hangers for input parameters.
    /// </summary>
    public class NorreDex
    {
        /// <summary>
        /// Calculates hanger configurations based on provided input parameters
        /// </summary>
        public DALTATOConnectorStatus Calculate(List<DaltatoHgrIn6> inputs, out List<DaltatoHgrResults6> results)
        {
            // Any failure, including an empty list at First() or a null selector, is rethrown as
            // an internal calculation exception rather than returned as a status.
            try
            {
                results = new List<DaltatoHgrResults6>();

                // use the first input to determine the algorithm to be used
                DaltatoHgrIn6 first = inputs.First();

                // validate input building code
                if (!ValidateBuildingCode(first.buildingCode))
                    return GetErrorText(DALTATOConnectorError.DALTATO_ERROR_BUILDING);

                // select the algorithm to be used for hanger selector
                ConnectorSelector connectorSelector = null;
                // This range check must match ValidateBuildingCode; a code that passes validation
                // but falls in neither range leaves the selector null.
                if (first.buildingCode >= GalraRen.Enums.DALTATO_BUILDING_CODE.DALTATO_US_FIRST && first.buildingCode <= GalraRen.Enums.DALTATO_BUILDING_CODE.DALTATO_US_LAST)
                    connectorSelector = new ConnectorSelectorUS();
                else if (first.buildingCode >= GalraRen.Enums.DALTATO_BUILDING_CODE.DALTATO_CA_FIRST && first.buildingCode <= GalraRen.Enums.DALTATO_BUILDING_CODE.DALTATO_CA_LAST)
                    connectorSelector = new ConnectorSelectorCA();

                // Execute the number of query
                foreach (DaltatoHgrIn6 input in inputs)
                {
                    // create the structure to hold results for query
                    DaltatoHgrResults6 queryResult = new DaltatoHgrResults6();
                    // The result is added before validation, so results stays index-aligned with
                    // inputs even when an input fails.
                    results.Add(queryResult);

                    // validate the input
                    DALTATOConnectorError error = connectorSelector.Validate(input);
                    // A failed input gets its error text and no outputs list; outputs stays null
                    // for it.
                    if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
                    {
                        queryResult.errors = GetErrorText(error);
                        continue;
                    }

                    // execute the calculation
                    queryResult.outputs = new List<DaltatoHgrOut6>();
                    // Only the first input picks the selector, so later inputs with a different
                    // building code are still run through the same selector.
                    connectorSelector.Calculate(input, ref queryResult.outputs);

                    // check if required parameters would be more suitable
                    if (!queryResult.outputs.Any())
                        queryResult.errors = connectorSelector.FindAlternatives(input);
                }
                // The overall status is success even when single inputs failed; per-input errors
                // live in each result.
                return new DALTATOConnectorStatus(DALTATOConnectorError.DALTATO_ERROR_NONE);
            }
            catch (Exception ex)
            {
                throw ExceptionUtils.CreateInternalCalculationException("Internal error occurred during calculation", ex);
            }
        }

        /// <summary>
        /// Returns list of all metal hangers available for requested building code
        /// </summary>
        public List<Hanger> GetAllMetalHangers(DALTATO_BUILDING_CODE buildingCode)
        {
            // Concatenates the hangers of every series in series order; duplicates across series
            // are kept.
            List<Serie> series = DataServer.GetSeries((DALTATO_BUILDING_CODE)buildingCode);
            List<Hanger> hangers = new List<Hanger>();
            series.ForEach((serie) =>
            {
                hangers.AddRange(serie.Hangers);
            });
            return hangers;
        }

        /// <summary>
        /// Returns list of popular hanger series, can be queried depending on building code
        /// </summary>
        public List<Serie> GetAllHangersSeries(DALTATO_BUILDING_CODE buildingCode)
        {
            return DataServer.GetSeries((DALTATO_BUILDING_CODE)buildingCode);
        }

        /// <summary>
        /// Returns suitable member size that is supported by provided hanger such as header and joist
        /// </summary>
        public string GetHangerMemberSizes(DALTATO_BUILDING_CODE buildingCode)
        {
            // Returns error text instead of throwing, so the caller must tell an error string from
            // a member size listing.
            if (!ValidateBuildingCode(buildingCode))
                return GetErrorText(DALTATOConnectorError.DALTATO_ERROR_BUILDING).Text;

            // select the algorithm to be used for hanger selector
            ConnectorSelector connectorSelector = null;
            if (buildingCode >= DALTATO_BUILDING_CODE.DALTATO_US_FIRST && buildingCode <= DALTATO_BUILDING_CODE.DALTATO_US_LAST)
                connectorSelector = new ConnectorSelectorUS();
            else if (buildingCode >= DALTATO_BUILDING_CODE.DALTATO_CA_FIRST && buildingCode <= DALTATO_BUILDING_CODE.DALTATO_CA_LAST)
                connectorSelector = new ConnectorSelectorCA();

            // Headers use only the 90 angle map, while joists use the map for all angles.
            Dictionary<SSTHGR_MATL, string> headerMemberSizes = connectorSelector.GetHangerMemberSizesMap(buildingCode, SSTHGR_MEMBER_ANGLES.SSTHGR_MEMBER_ANGLES_90);
            Dictionary<SSTHGR_MATL, string> joistMemberSizes = connectorSelector.GetHangerMemberSizesMap(buildingCode, SSTHGR_MEMBER_ANGLES.SSTHGR_MEMBER_ANGLES_ALL);

            // String concatenation in a loop; fine for small maps but quadratic in the number of
            // entries.
            string memberSizes = "Headers: \n";
            foreach (KeyValuePair<SSTHGR_MATL, string> values in headerMemberSizes)
                memberSizes += values.Key.ToString() + ": " + values.Value + "\n";

            memberSizes += "\n\n";
            memberSizes += "Joists: \n";
            foreach (KeyValuePair<SSTHGR_MATL, string> values in joistMemberSizes)
                memberSizes += values.Key.ToString() + ": " + values.Value + "\n";
            return memberSizes;
        }

        /// <summary>
        /// Returns compatible members if hanger is not applicable for input
        /// </summary>
        public DALTATOConnectorStatus WhyNotConnector(DaltatoHgrIn6 input, out List<WhyNotResult> results)
        {
            try
            {
                results = new List<WhyNotResult>();

                // validate input building code
                if (!ValidateBuildingCode(input.buildingCode))
                    return GetErrorText(DALTATOConnectorError.DALTATO_ERROR_BUILDING);

                // select the algorithm to be used for hanger selector
                ConnectorSelector connectorSelector = null;
                // Same selection ranges as Calculate and ValidateBuildingCode; keep all three in
                // step.
                if (input.buildingCode >= DALTATO_BUILDING_CODE.DALTATO_US_FIRST && input.buildingCode <= DALTATO_BUILDING_CODE.DALTATO_US_LAST)
                    connectorSelector = new ConnectorSelectorUS();
                else if (input.buildingCode >= DALTATO_BUILDING_CODE.DALTATO_CA_FIRST && input.buildingCode <= DALTATO_BUILDING_CODE.DALTATO_CA_LAST)
                    connectorSelector = new ConnectorSelectorCA();

                // Make sure the view did constraint the problems to only one hanger model
                if (string.IsNullOrEmpty(input.filters.model))
                    return new DALTATOConnectorStatus(DALTATOConnectorError.DALTATO_ERROR_BUILDING, WhyNotReason.WN_ModelNotSpecified.ToString());

                // Validate Input
                DALTATOConnectorError error = connectorSelector.Validate(input);
                // Validation runs after the model check, so a missing model is reported even for
                // otherwise invalid input.
                if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
                    return GetErrorText(error);

                // execute the query
                connectorSelector.WhyNotConnector(input, ref results);

                return new DALTATOConnectorStatus(DALTATOConnectorError.DALTATO_ERROR_NONE);
            }
            catch (Exception ex)
            {
                throw ExceptionUtils.CreateInternalCalculationException("Internal system error occurred during compatibility analysis", ex);
            }
        }

        /// <summary>
        /// Looks up the error text by matching the note ID to the numeric error code; when no note
        /// exists, a text built from the enum name is used instead.
        /// </summary>
        internal static DALTATOConnectorStatus GetErrorText(DALTATOConnectorError error)
        {
            // get error code description if no matching entry is found then create a new text for error
            Models.Note note = DataServer.GetNotes().Find(x => x.ID == (int)error);
            if (note == null)
                note = new Models.Note((int)error, Models.Note.Note_Type.NT_ERROR, "Unknown reason with error code: " + error.ToString(), error.ToString());

            return new DALTATOConnectorStatus(error, note.Text, note.ErrorName);
        }

        private bool ValidateBuildingCode(DALTATO_BUILDING_CODE buildingCode)
        {
            // Accepts two contiguous enum ranges, so reordering DALTATO_BUILDING_CODE values changes
            // which codes are accepted.
            return (buildingCode >= DALTATO_BUILDING_CODE.DALTATO_US_FIRST && buildingCode <= DALTATO_BUILDING_CODE.DALTATO_US_LAST) ||
                   (buildingCode >= GalraRen.Enums.DALTATO_BUILDING_CODE.DALTATO_CA_FIRST && buildingCode <= GalraRen.Enums.DALTATO_BUILDING_CODE.DALTATO_CA_LAST);
        }
    }

    public class OpenApiIgnoreEnumAttribute : Attribute { }

    public class DALTATOConnectorStatus
    {
        string _Text;
        DALTATOConnectorError _Code;
        /// <summary>
        /// Only ErrorName and IsAlternative are kept out of JSON; Text and Code are still written.
        /// </summary>
        [JsonIgnore]
        private string _ErrorName;
        [JsonIgnore]
        private bool _IsAlternative;

        public string Text {
            get => _Text;
            private set { _Text = value; }
        }
        public DALTATOConnectorError Code {
            get => _Code;
            private set { _Code = value; }
        }

        public string ErrorName 
        { 
            get => _ErrorName;
            private set { _ErrorName = value; } 
        }

        public bool IsAlternative
        {
            get => _IsAlternative;
            private set { _IsAlternative = value; }
        }

        /// <summary>
        /// Lets a status be used where a string is expected; converting a null status throws.
        /// </summary>
        public static implicit operator string(DALTATOConnectorStatus error) { return error._Text; }

        // default constructor
        public DALTATOConnectorStatus() { }

        public DALTATOConnectorStatus(DALTATOConnectorError code, string text = "")
        {
            _Code = code;
            _Text = text;
        }

        public DALTATOConnectorStatus(DALTATOConnectorError code, string text, string errorName, bool isAlternative = false)
        {
            _Code = code;
            _Text = text;
            _ErrorName = errorName;
            _IsAlternative = isAlternative;
        }
    }

    public abstract class DaltatoHgrMemberIn
    {
        public SSTHGR_MATL type;                    // ID type for the member Ex: SSTHGR_MATERIAL2x8_DF, SSTHGR_MATERIAL_HSS8x8x1_4
        public double width;                        // Width of the member in inches
        public double height;                       // Height of the member in inches
        public int ply;                             // ply of the member
        /// <summary>
        /// Internal integer copies of the sizes, kept apart from the public doubles; nothing here
        /// keeps them in step.
        /// </summary>
        internal int width1000;
        internal int height1000;
        internal Size size;
        protected DaltatoHgrMemberIn() { }
    }

    public class DaltatoHgrHeaderIn : DaltatoHgrMemberIn  // HGR176
    {
        public double kingWidth;
        /// <summary>
        /// Highest of the two values, or the next match.
        /// </summary>
        public double kingHeight;                   // KING_HEIGHT is highest of two screws used, or the next match
        public int topChordPly;
        internal DaltatoHgrHeaderIn DeepCopy()
        {
            // A shallow copy is enough here because the header holds only value fields plus size,
            // which is copied by reference if it is a class.
            return (DaltatoHgrHeaderIn)MemberwiseClone();
        }
    }

    public class DaltatoHgrLoadedMemberIn
    {
        public int load;
        public int uplift;
        internal DaltatoHgrLoadedMemberIn DeepCopy()
        {
            return (DaltatoHgrLoadedMemberIn)MemberwiseClone();
        }
    }

    public class DaltatoHgrAngledMemberIn
    {
        public double skew;
        public SSTHGR_SKEW skewType;
        public double slope;
        public SSTHGR_SLOPE slopeType;
        internal DaltatoHgrAngledMemberIn DeepCopy()
        {
            return (DaltatoHgrAngledMemberIn)MemberwiseClone();
        }
    }

    public class DaltatoHgrJoistIn : DaltatoHgrMemberIn // HGR177
    {
        public DaltatoHgrLoadedMemberIn loads = new DaltatoHgrLoadedMemberIn();
        public DaltatoHgrAngledMemberIn angle = new DaltatoHgrAngledMemberIn();
        internal DaltatoHgrJoistIn DeepCopy()
        {
            // MemberwiseClone would share loads and angle with the source, so both are copied
            // explicitly.
            var copy = (DaltatoHgrJoistIn)MemberwiseClone();
            copy.loads = loads.DeepCopy();
            copy.angle = angle.DeepCopy();
            return copy;
        }
    }

    public class DaltatoHgrFilterIn
    {
        public double width;                       // Joist width
        public double height;                      // Joist height
        internal int width1000;
        internal int height1000;
        public string series;                      // Final selection must match with this series
        public string model;                       // Model must use specified style to connect
        public SSTHGR_WEB_STIFFENER webStiffeners;

        public enum SSTHGR_WEB_STIFFENER
        {
            SSTHGR_WS_FREE,
            SSTHGR_WS_IMPOSED,
            SSTHGR_WS_EXEMPT
        }
        internal DaltatoHgrFilterIn DeepCopy()
        {
            var copy = (DaltatoHgrFilterIn)MemberwiseClone();
            // Strings cannot be changed, so the copy is not needed to keep them apart; model is
            // left shared.
            copy.series = this.series != null ? string.Copy(this.series) : null;
            return copy;
        }
    }

    public class DaltatoHgrVerticalAlignement
    {
        public SSTHGR_ALIGNMENT_ORIGIN alignmentOrigin = SSTHGR_ALIGNMENT_ORIGIN.SSTHGR_ALIGNMENT_TOP;
        public SSTHGR_ALIGNMENT_DIRECTION alignmentDirection;
        public double alignmentOffset;
        internal DaltatoHgrVerticalAlignement DeepCopy()
        {
            return (DaltatoHgrVerticalAlignement)MemberwiseClone();
        }
    }

    public class DaltatoHgrIn6
    {
        public DALTATO_BUILDING_CODE buildingCode;                          // Code Selection
        public DALTATO_MANUFACTURER manufacturer;                           // Manufacturer Selection, use SSTAPI_MFG_NONE, SSTAPI_MFG_MASTER, SSTAPI_MFG_ALL to look at all records
        public int loadType;                                             // =0 use live load, =1 use total load
        public int upliftType;                                          // =0 use component and cladding, =1 use wind load
        public double tfoc;                                             // TopFlange Offset Connections
        public SSTHGR_TFOC tfocType;                                    // Type of Top Flange Offset Connections
        public double tfsl;                                             // TopFlange Skewed Length
        public SSTHGR_TFSL tfslType;                                    // Type of Top Flange Skewed Length
        public SSTHGR_TFOS tfosType;                                    // Type of Top Flange Offset Style
        public SSTHGR_ANSITPI ansiTpi;                                  // Valid for CODE 40-42
        public SSTHGR_STYLE style;                                      // HGR176 & 177
        public SSTHGR_FASTENER_TYPE fastenerType;
        public SSTHGR_CONCEALED_FLANGE sideType;
        public SSTHGR_LEDGER ledgerType;                                // Not used. Use style = SSTHGR_STYLE_FUTURE

        public DaltatoHgrHeaderIn header = new DaltatoHgrHeaderIn();            // HGR176
        /// <summary>
        /// Always three slots: [0] front, [1] back, [2] clipped. DeepCopy assumes exactly this
        /// length.
        /// </summary>
        public DaltatoHgrJoistIn[] joist = new DaltatoHgrJoistIn[3] { new DaltatoHgrJoistIn(), new DaltatoHgrJoistIn(), new DaltatoHgrJoistIn() };   // MAX_NUMBER_OF_JOISTS, [0]=Front, [1]=Back, [2]=clipped
        internal DaltatoHgrVerticalAlignement verticalAlignement = new DaltatoHgrVerticalAlignement();

        public SSTHGR_SORT sort = SSTHGR_SORT.SSTHGR_SORT_ICI;
        public DaltatoHgrFilterIn filters = new DaltatoHgrFilterIn();           // HGR178

        internal DaltatoHgrIn6 DeepCopy()
        {
            var copy = (DaltatoHgrIn6)MemberwiseClone();
            copy.header = header.DeepCopy();
            // A new array is needed; MemberwiseClone alone would share the joist array with the
            // source.
            copy.joist = new DaltatoHgrJoistIn[3];
            copy.joist[0] = joist[0].DeepCopy();
            copy.joist[1] = joist[1].DeepCopy();
            copy.joist[2] = joist[2].DeepCopy();
            copy.verticalAlignement = verticalAlignement.DeepCopy();
            copy.filters = filters.DeepCopy();
            return copy;
        }
    }

    public class DaltatoHgrOut6
    {
        public string modelID;
        public string model;
        public string catalog;
        public bool fastenersProvided;
        public GalraRen.Enums.DALTATO_NAIL[] hNailType = new GalraRen.Enums.DALTATO_NAIL[2]; // Same as members
        public int[] hNailQty = new int[2];                                   // Same as members
        public GalraRen.Enums.DALTATO_NAIL jNailType;
        public int jNailQty;
        public GalraRen.Enums.DALTATO_NAIL tfNailType;
        public int tfNailQty;
        public string spec = "";   // Additional Info from Database such as Slider or Shaped
        public int load;           // xxx lbs on the model
        public int uplift;         // xxx lbs if on wind load
        public int ici;            // Index of Cost for sorting
        public double msrp;         // Current cost per model
        public SSTHGR_BACKBLOCK backBlock;   // Backblock use on the model
        public SSTHGR_NOTES note;            // Will find more for modeller
        public List<string> notes;

        /// <summary>
        /// Shallow copy: the nail arrays and the notes list stay shared with the source.
        /// </summary>
        internal DaltatoHgrOut6 Clone()
        {
            return (DaltatoHgrOut6)MemberwiseClone();
        }

        /// <summary>
        /// Uses the first member's nail type, or the second's when the first is 0.
        /// </summary>
        internal GalraRen.Enums.DALTATO_NAIL GetHeaderNailType() => (hNailType[0] != 0) ? hNailType[0] : hNailType[1];

        /// <summary>
        /// Same fallback rule for quantity: index 0 unless it is zero. For example {0, 12} gives
        /// 12.
        /// </summary>
        internal int GetHeaderNailQty() => (hNailQty[0] != 0) ? hNailQty[0] : hNailQty[1];

        // The format required was introduced for model number changes in ELI159150
        public string modelSpec => string.IsNullOrEmpty(spec) ? model : string.Format("{0} {1}", model, spec);

        public double wSize;
        public double hSize;
        public double bSize;
        public double tfSize;
    }

    public class DaltatoHgrResults6
    {
        /// <summary>
        /// Defaults to no error, so a result counts as successful unless Calculate replaces it.
        /// </summary>
        public DALTATOConnectorStatus errors = new DALTATOConnectorStatus(DALTATOConnectorError.DALTATO_ERROR_NONE);
        public List<DaltatoHgrOut6> outputs;
    }

    public class WhyNotOut
    {
        public WhyNotReason reason;
        public string solution;

        internal WhyNotOut(WhyNotReason failure)
        {
            reason = failure;
        }

        internal WhyNotOut(WhyNotReason failure, string sol)
        {
            reason = failure;
            solution = sol;
        }

        public override string ToString()
        {
            return reason.ToString();
        }
    }

    public class WhyNotResult
    {
        public DALTATOConnectorStatus errors = new DALTATOConnectorStatus(DALTATOConnectorError.DALTATO_ERROR_NONE);
        public string connectorName;
        public List<WhyNotOut> outputs;
    }
}
