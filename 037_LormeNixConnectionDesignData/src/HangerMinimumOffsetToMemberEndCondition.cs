/*
 * Holds the settings of a MinimumOffsetToMemberEnd hanger condition. The required offset is given
 * either as a positive number or as a named dimension through OffsetCalculationMethod, and the
 * condition also carries connector usage, connected construct type, element arrangement, an
 * inclusion count or depth, and check locations. The constructors chain from the default one,
 * which sets neutral values, through usage type and name to the one that parses a string array.
 * Parsing stops after the offset when it yields neither a positive number nor a known keyword,
 * which leaves the remaining settings at their defaults. HasValidData then reports whether enough
 * was set, and DataEquals compares all settings, floats within Tolerance.
 */
namespace LormeNix.ConnectionDesign.Data {
    using System;
    using System.Globalization;
    using System.Text;
    using LormeNix.ConnectionDesign.Interfaces;
    using LormeNix.ConnectionDesign.Objects;
    using LormeNix.Geometry.Utilities;

    public class HangerMinimumOffsetToMemberEndCondition : HangerCondition {

        #region Constants and Fields

        /// <summary>
        /// The parsing constructor sets this only from a positive numeric offset. With a keyword
        /// offset it stays 0, and OffsetCalculationMethod names the dimension instead.
        /// </summary>
        private float _minimumOffsetRequired;
        private ConnectorUsage _connectorUsage;
        private ConnectedConstructType _connectedConstructType;
        private ConnectedElementArrangement _connectedElementArrangement;
        private InclusionMethod _inclusionMethod;
        /// <summary>
        /// Parsing fills only one of these two, chosen by InclusionMethod: Number uses
        /// InclusionNumber and Depth uses InclusionDepth.
        /// </summary>
        private int _inclusionNumber;
        private float _inclusionDepth;
        private OffsetCalculationMethod _offsetCalculationMethod;
        /// <summary>
        /// Built with bitwise OR during parsing, so one value can hold Left, Right and Centre at
        /// once.
        /// </summary>
        private CheckLocation _checkLocation;

        #endregion Constants and Fields

        #region Public Properties

        public float MinimumOffsetRequired {
            get {
                return _minimumOffsetRequired;
            }
            set {
                _minimumOffsetRequired = value;
            }
        }

        public ConnectorUsage ConnectorUsage {
            get {
                return _connectorUsage;
            }
            set {
                _connectorUsage = value;
            }
        }

        public ConnectedConstructType ConnectedConstructType {
            get {
                return _connectedConstructType;
            }
            set {
                _connectedConstructType = value;
            }
        }

        public ConnectedElementArrangement ConnectedElementArrangement {
            get {
                return _connectedElementArrangement;
            }
            set {
                _connectedElementArrangement = value;
            }
        }

        public InclusionMethod InclusionMethod {
            get {
                return _inclusionMethod;
            }
            set {
                _inclusionMethod = value;
            }
        }

        public int InclusionNumber {
            get {
                return _inclusionNumber;
            }
            set {
                _inclusionNumber = value;
            }
        }

        public float InclusionDepth {
            get {
                return _inclusionDepth;
            }
            set {
                _inclusionDepth = value;
            }
        }

        /// <summary>
        /// After parsing, Number goes with a numeric MinimumOffsetRequired, and the other values go
        /// with a keyword offset.
        /// </summary>
        public OffsetCalculationMethod OffsetCalculationMethod {
            get {
                return _offsetCalculationMethod;
            }
            set {
                _offsetCalculationMethod = value;
            }
        }

        public CheckLocation CheckLocation {
            get {
                return _checkLocation;
            }
            set {
                _checkLocation = value;
            }
        }

        #endregion Public Properties
        #region Constructors and Destructors

        /// <summary>
        /// Gives neutral values, except that OffsetCalculationMethod starts as Number. The other
        /// constructors run this first and then overwrite fields.
        /// </summary>
        public HangerMinimumOffsetToMemberEndCondition()
        {
            this.ConditionType = HangerConditionType.MinimumOffsetToMemberEnd;
            this.Name = HangerConditionType.MinimumOffsetToMemberEnd.ToString();
            _minimumOffsetRequired = 0;
            _connectorUsage = ConnectorUsage.None;
            _connectedConstructType = ConnectedConstructType.Undefined;
            _connectedElementArrangement = ConnectedElementArrangement.None;
            _inclusionMethod = InclusionMethod.None;
            _inclusionNumber = 0;
            _inclusionDepth = 0;
            _offsetCalculationMethod = OffsetCalculationMethod.Number;
            _checkLocation = CheckLocation.None;
        }

        internal HangerMinimumOffsetToMemberEndCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            this.ConditionUsageType = hangerConditionUsageType;
        }

        internal HangerMinimumOffsetToMemberEndCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            this.Name = name;
        }

        /// <summary>
        /// Reads parameters by position: 1 is the offset, 2 connector usage, 3 construct type, 4
        /// arrangement, 5 inclusion and 6 check location. Index 0 is never read, and a missing
        /// trailing position keeps its default. Throws ArgumentNullException for a null array and
        /// ArgumentException for an unknown offset keyword.
        /// </summary>
        internal HangerMinimumOffsetToMemberEndCondition(string name, HangerConditionUsageType hangerConditionUsageType,
            string[] parameters)
            : this(name, hangerConditionUsageType)
        {
            if(parameters == null) {
                throw new ArgumentNullException(@"parameters");
            }

            this.ConditionType = HangerConditionType.MinimumOffsetToMemberEnd;

            float minimumOffsettoMemberEnd = 0.0f;
            string minimumOffsetString = parameters.Length > 1 ? parameters[1].Trim() : string.Empty;
            // A number counts only when it parses with invariant culture, thousands separators
            // allowed, and is above zero. For example "1,200" gives 1200, while "0" or "-3" do not
            // count and fall through to the keyword check.
            bool hasNumericalOffset = parameters.Length > 1 &&
                float.TryParse(minimumOffsetString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minimumOffsettoMemberEnd) && minimumOffsettoMemberEnd > 0.0d;
            // Overrides the Number default from the constructor, so an empty value leaves
            // the method None.
            _offsetCalculationMethod = OffsetCalculationMethod.None;
            if(!hasNumericalOffset)
            {
                // Keywords match case-insensitively by prefix against the enum names, so "depthX"
                // gives Depth; the checks run in order and the first hit wins.
                string offsetParamString = minimumOffsetString.ToLower();
                if(!string.IsNullOrEmpty(offsetParamString))
                {
                    // Text that matches no keyword but parses as a float in the current culture,
                    // such as "0" or "-3", raises no error. It leaves the method None, so parsing
                    // stops after this block.
                    if(offsetParamString.StartsWith(OffsetCalculationMethod.Depth.ToString().ToLower()))
                    {
                        _offsetCalculationMethod = OffsetCalculationMethod.Depth;
                    }
                    else if(offsetParamString.StartsWith(OffsetCalculationMethod.Width.ToString().ToLower()))
                    {
                        _offsetCalculationMethod = OffsetCalculationMethod.Width;
                    }
                    else if(offsetParamString.StartsWith(OffsetCalculationMethod.Height.ToString().ToLower()))
                    {
                        _offsetCalculationMethod = OffsetCalculationMethod.Height;
                    }
                    else if(offsetParamString.StartsWith(OffsetCalculationMethod.LeftFlangeWidth.ToString().ToLower()))
                    {
                        _offsetCalculationMethod = OffsetCalculationMethod.LeftFlangeWidth;
                    }
                    else if(offsetParamString.StartsWith(OffsetCalculationMethod.RightFlangeWidth.ToString().ToLower()))
                    {
                        _offsetCalculationMethod = OffsetCalculationMethod.RightFlangeWidth;
                    }
                    else if(offsetParamString.StartsWith(OffsetCalculationMethod.MaxFlangeWidth.ToString().ToLower()))
                    {
                        _offsetCalculationMethod = OffsetCalculationMethod.MaxFlangeWidth;
                    }
                    else if (!float.TryParse(minimumOffsetString, out _))
                    {
                        // A bad keyword is reported as an argument error.
                        throw new ArgumentException(new StringBuilder().AppendFormat(@"Wrong 'MinimumOffsetToMemberEnd' value is specified: '{0}'.{1}",
                            minimumOffsetString, Environment.NewLine).AppendFormat(@"Must be one of the following: {0}, {1}, {2}, {3}, {4} or {5}{6}",
                            OffsetCalculationMethod.Depth.ToString(), OffsetCalculationMethod.Width.ToString(),
                            OffsetCalculationMethod.Height.ToString(),
                            OffsetCalculationMethod.LeftFlangeWidth.ToString(), OffsetCalculationMethod.RightFlangeWidth.ToString(),
                            OffsetCalculationMethod.MaxFlangeWidth.ToString(), Environment.NewLine).ToString(), @"parameters");
                    }
                }
            }

            // Just in case both minimumOffsetString and offsetParamString are empty (make no point to go further).
            if(hasNumericalOffset || _offsetCalculationMethod != OffsetCalculationMethod.None)
            {
                // A numeric offset replaces the None set above and is recorded as Number; for
                // example "2.5" gives MinimumOffsetRequired 2.5 with method Number.
                if(hasNumericalOffset)
                {
                    this.MinimumOffsetRequired = minimumOffsettoMemberEnd;
                    _offsetCalculationMethod = OffsetCalculationMethod.Number;
                }

                // For position 2, integer 1 is Supporting and 2 is Supported. Any other integer,
                // or text not equal to either name ignoring case, leaves Both. Text is matched
                // whole, not by prefix.
                this.ConnectorUsage = ConnectorUsage.Both;
                if (parameters.Length > 2) {
                    string connectorUsageParameter = parameters[2].Trim();
                    int connectorUsageIntValue;
                    if (int.TryParse(connectorUsageParameter, out connectorUsageIntValue)) {
                        if (connectorUsageIntValue == 1) {
                            this.ConnectorUsage = ConnectorUsage.Supporting;
                        }
                        else if (connectorUsageIntValue == 2) {
                            this.ConnectorUsage = ConnectorUsage.Supported;
                        }
                    }
                    else if (!string.IsNullOrEmpty(connectorUsageParameter)) {
                        if (connectorUsageParameter.ToLower() == ConnectorUsage.Supporting.ToString().ToLower()) {
                            this.ConnectorUsage = ConnectorUsage.Supporting;
                        }
                        else if (connectorUsageParameter.ToLower() == ConnectorUsage.Supported.ToString().ToLower()) {
                            this.ConnectorUsage = ConnectorUsage.Supported;
                        }
                    }
                }

                // Material is the default when position 3 is absent; when it is present, the
                // mapping to a ConnectedConstructType is left to HangerConditionUtilities.
                ConnectedConstructType = ConnectedConstructType.Material;
                if (parameters.Length > 3) {
                    this.ConnectedConstructType = HangerConditionUtilities.GetConnectedConstructType(parameters[3].Trim());
                }
                this.ConnectedElementArrangement = ConnectedElementArrangement.None;
                if (parameters.Length > 4) {
                    string arrangementParameter = parameters[4].Trim();
                    int arrangementIntValue;
                    // Integers 1, 2 and 3 give Single, Double and Triple; any other integer leaves
                    // None.
                    if (int.TryParse(arrangementParameter, out arrangementIntValue)) {
                        if (arrangementIntValue == 1) {
                            this.ConnectedElementArrangement = ConnectedElementArrangement.Single;
                        }
                        else if (arrangementIntValue == 2) {
                            this.ConnectedElementArrangement = ConnectedElementArrangement.Double;
                        }
                        else if (arrangementIntValue == 3) {
                            this.ConnectedElementArrangement = ConnectedElementArrangement.Triple;
                        }
                    }
                    else if (!string.IsNullOrEmpty(arrangementParameter)) {
                        // Text matches when the enum name ends with it, ignoring case, and Single
                        // is tried first. So "le" gives Single even though all three names end
                        // with it, while "ble" gives Double.
                        if (ConnectedElementArrangement.Single.ToString().ToLower().EndsWith(arrangementParameter.ToLower())) {
                            this.ConnectedElementArrangement = ConnectedElementArrangement.Single;
                        }
                        else if (ConnectedElementArrangement.Double.ToString().ToLower().EndsWith(arrangementParameter.ToLower())) {
                            this.ConnectedElementArrangement = ConnectedElementArrangement.Double;
                        }
                        else if (ConnectedElementArrangement.Triple.ToString().ToLower().EndsWith(arrangementParameter.ToLower())) {
                            this.ConnectedElementArrangement = ConnectedElementArrangement.Triple;
                        }
                    }
                }
                // Position 5 chooses between a count and a depth. A non-zero integer below 10,
                // negatives included, becomes Number with that count, and 10 or more becomes a
                // Depth of that size: "4" gives Number 4 and "12" gives Depth 12. A non-integer
                // such as "4.5" becomes a Depth of 4.5 unless it is near zero.
                this.InclusionMethod = InclusionMethod.None;
                if (parameters.Length > 5) {
                    string inlusionParameter = parameters[5].Trim();
                    int inlusionIntValue;
                    if (int.TryParse(inlusionParameter, out inlusionIntValue)) {
                        // 0 is the none value
                        if (inlusionIntValue != 0) {
                            if (inlusionIntValue < 10) {
                                this.InclusionMethod = InclusionMethod.Number;
                                this.InclusionNumber = inlusionIntValue;
                            }
                            else {
                                this.InclusionMethod = InclusionMethod.Depth;
                                this.InclusionDepth = inlusionIntValue;
                            }
                        }
                    }
                    else if (float.TryParse(inlusionParameter, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minimumOffsettoMemberEnd) && !Tolerance.IsNearZero(minimumOffsettoMemberEnd)) {
                        // minimumOffsettoMemberEnd is reused as the out variable of the TryParse
                        // above. Its offset was already copied into MinimumOffsetRequired, so
                        // overwriting it loses nothing.
                        this.InclusionMethod = InclusionMethod.Depth;
                        this.InclusionDepth = minimumOffsettoMemberEnd;
                    }
                }

                // Position 6 is lowercased and matched by prefix. "all" gives Centre, Left and
                // Right together, "leftright" gives Left and Right, and otherwise the first of
                // left, right or centre that matches wins. "rightleft" gives only Right, and
                // "center" matches nothing and leaves None.
                _checkLocation = CheckLocation.None;
                if(parameters.Length > 6)
                {
                    string checkLocationParameter = parameters[6].Trim().ToLower();
                    if(!string.IsNullOrEmpty(checkLocationParameter))
                    {
                        // Order matters here, because 'leftright' starts with 'left'.
                        string rightLeftString = CheckLocation.Left.ToString().ToLower()
                            + CheckLocation.Right.ToString().ToLower();
                        if(checkLocationParameter.StartsWith(@"all"))
                        {
                            _checkLocation = CheckLocation.Centre;
                            _checkLocation |= CheckLocation.Left;
                            _checkLocation |= CheckLocation.Right;
                        }
                        else if(checkLocationParameter.StartsWith(rightLeftString))
                        {
                            _checkLocation = CheckLocation.Left;
                            _checkLocation |= CheckLocation.Right;
                        }
                        else if(checkLocationParameter.StartsWith(CheckLocation.Left.ToString().ToLower()))
                        {
                            _checkLocation = CheckLocation.Left;
                        }
                        else if(checkLocationParameter.StartsWith(CheckLocation.Right.ToString().ToLower()))
                        {
                            _checkLocation = CheckLocation.Right;
                        }
                        else if(checkLocationParameter.StartsWith(CheckLocation.Centre.ToString().ToLower()))
                        {
                            _checkLocation = CheckLocation.Centre;
                        }
                    }
                }
            }
        }

        #endregion Constructors and Destructors

        #region Public Methods

        #region HangerMinimumOffsetToMemberEndCondition Methods

        /// <summary>
        /// Requires a connector usage, a defined construct type, and either an offset not near zero
        /// or an offset method. A keyword-only offset passes with MinimumOffsetRequired 0, while
        /// text such as "0" leaves usage at None after parsing and fails.
        /// </summary>
        public bool HasValidData()
        {
            return _connectorUsage != ConnectorUsage.None
                && _connectedConstructType != ConnectedConstructType.Undefined
                && (!Tolerance.IsNearZero(_minimumOffsetRequired) || _offsetCalculationMethod != OffsetCalculationMethod.None);
        }

        #endregion HangerMinimumOffsetToMemberEndCondition Methods

        #region XmlDatabaseObject Members

        /// <summary>
        /// Compares only the fields declared in this class, so two conditions with different Name
        /// or ConditionUsageType can be data-equal. Floats use Tolerance.IsNearEqual, and obj must
        /// have exactly this runtime type.
        /// </summary>
        public override bool DataEquals(Object obj)
        {
            if((object) this == null || obj == null) {
                return false;
            }

            if(this.GetType() != obj.GetType()) {
                return false;
            }

            HangerMinimumOffsetToMemberEndCondition condition = (HangerMinimumOffsetToMemberEndCondition) obj;
            if(_connectorUsage == condition._connectorUsage && _connectedElementArrangement ==
                condition._connectedElementArrangement && _inclusionMethod == condition._inclusionMethod &&
                _inclusionNumber == condition._inclusionNumber && _connectedConstructType == condition._connectedConstructType
                && _offsetCalculationMethod == condition._offsetCalculationMethod
                    && _checkLocation == condition._checkLocation
                && Tolerance.IsNearEqual(_minimumOffsetRequired, condition._minimumOffsetRequired) &&
                Tolerance.IsNearEqual(_inclusionDepth, condition._inclusionDepth)) {
                return true;
            }

            return false;
        }

        #endregion XmlDatabaseObject Members

        #endregion Public Methods
    }
}
