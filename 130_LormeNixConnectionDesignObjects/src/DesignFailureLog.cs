using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry.Utilities;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// A class that encapsulates failure information concerning a design.
    /// </summary>
    [Serializable]
    [XmlRepresentable]
    public class DesignFailureLog : IDesignFailureLog, ICloneable
    {
        #region Fields

        /// <summary>
        /// Keyed by status, so each general failure appears at most once, and adding it again
        /// replaces the details held for it.
        /// </summary>
        private Dictionary<HangerDesignStatus, string[]> _generalDesignFailures = new Dictionary<HangerDesignStatus, string[]>();
        /// <summary>
        /// The single and overall reaction lists are kept free of duplicates only by AddSingleCheck
        /// and AddOverallCheck; the returned lists themselves can be changed freely by callers.
        /// </summary>
        private List<HangerDesignStatus> _singleReactionCheckFailures = new List<HangerDesignStatus>();
        private List<HangerDesignStatus> _overallReactionCheckFailures = new List<HangerDesignStatus>();
        private List<ProductUsageCheckStatus> _usageFailures = new List<ProductUsageCheckStatus>();
        private List<IStandardConnectionLog> _standardConnectionLogs = new List<IStandardConnectionLog>();

        /// <summary>
        /// Ranges and conditions are exposed as live dictionaries and filled by callers. They are
        /// not counted in DesignFailures, Count or AreFailures.
        /// </summary>
        private Dictionary<HangerDesignStatus, FailureRange> _failureRanges = new Dictionary<HangerDesignStatus, FailureRange>();
        private Dictionary<HangerDesignStatus, List<ConditionFailure>> _failureConditions = new Dictionary<HangerDesignStatus, List<ConditionFailure>>();
        #endregion//Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DesignFailureLog()
            : base()
        {
        }

        #endregion//Constructors

        #region Properties

        /// <summary>
        /// Gets a list of all the failures associated with this solution.
        /// </summary>
        [XmlEnumerableElement]
        public List<HangerDesignStatus> DesignFailures
        {
            // A new list is built on every read, so changing the result does not change this log.
            // Calling Count or AreFailures repeatedly rebuilds the list each time.
            get { return GetAllDesignFailures(); }
        }

        /// <summary>
        /// Gets a list of all the general failures associated with this solution.
        /// </summary>
        [XmlEnumerableElement]
        public List<HangerDesignStatus> GeneralDesignFailures
        {
            // The result is a copy of the keys, so adding to it does not record a failure; use
            // AddGeneral for that.
            get { return (_generalDesignFailures.Keys).ToList(); }
        }

        /// <summary>
        /// Gets a list of all the reaction check failures associated with this solution.
        /// </summary>
        [XmlEnumerableElement]
        public List<HangerDesignStatus> SingleReactionCheckFailures
        {
            // This is the live backing list, so an item added here bypasses the duplicate check in
            // AddSingleCheck.
            get { return _singleReactionCheckFailures; }
        }

        /// <summary>
        /// Gets a list of all the multiple reaction check failures associated with this solution.
        /// </summary>
        [XmlEnumerableElement]
        public List<HangerDesignStatus> OverallReactionCheckFailures
        {
            get { return _overallReactionCheckFailures; }
        }

        /// <summary>
        /// Gets a list of all the product usage check failures associated with this solution.
        /// </summary>
        [XmlEnumerableElement]
        public List<ProductUsageCheckStatus> UsageFailures
        {
            get { return _usageFailures; }
        }

        /// <summary>
        /// Gets the standard connection logs associated with this solution.
        /// </summary>
        [XmlEnumerableElement]
        public List<IStandardConnectionLog> StandardConnectionLogs
        {
            get { return _standardConnectionLogs; }
        }

        /// <summary>
        /// A simple boolean flag to test for the existance of failures
        /// </summary>
        [XmlElement]
        public bool AreFailures
        {
            // This is true only when general or reaction check failures exist. Usage failures,
            // standard connection logs, ranges and conditions do not make it true.
            get { return DesignFailures.Count > 0; }
        }

        /// <summary>
        /// A simple boolean flag to test for the existance of general failures
        /// </summary>
        [XmlElement]
        public bool AreGeneralDesignFailures
        {
            get { return _generalDesignFailures.Count > 0; }
        }

        /// <summary>
        /// A simple boolean flag to test for the existance of reaction check failures
        /// </summary>
        [XmlElement]
        public bool AreSingleReactionCheckFailures
        {
            get { return _singleReactionCheckFailures.Count > 0; }
        }

        /// <summary>
        /// A simple boolean flag to test for the existance of multiple reaction check failures
        /// </summary>
        [XmlElement]
        public bool AreOverallReactionCheckFailures
        {
            get { return _overallReactionCheckFailures.Count > 0; }
        }

        /// <summary>
        /// Gets the count of failures
        /// </summary>
        [XmlElement]
        public int Count
        {
            // A status recorded in more than one group counts once.
            get { return DesignFailures.Count; }
        }

        /// <summary>
        /// Gets the failure information range
        /// </summary>
        [XmlEnumerableElement]
        public Dictionary<HangerDesignStatus, FailureRange> FailureRanges
        {
            get { return _failureRanges; }
        }

        /// <summary>
        /// Gets the failure information conditions
        /// </summary>
        [XmlEnumerableElement]
        public Dictionary<HangerDesignStatus, List<ConditionFailure>> FailureConditions
        {
            get { return _failureConditions; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a reportable failure.
        /// </summary>
        /// <param name="status">The failure status for the reportable failure.</param>
        /// <param name="details">The failure detail that is specified for the failure reason.</param>
        public void AddGeneral(HangerDesignStatus status, params string[] details)
        {
            // Indexer assignment overwrites any earlier details for the same status instead of
            // merging them. With no details given, an empty array is stored and the status still
            // counts as a failure.
            _generalDesignFailures[status] = details;
        }

        /// <summary>
        /// Gets the failure results for a certain status.
        /// </summary>
        /// <param name="status">The failure status.</param>
        /// <returns>The failure results of the specified <paramref name="status"/>.</returns>
        public string[] FailureDetail(HangerDesignStatus status)
        {
            // An unknown status gives a fresh empty array, never null, so callers can enumerate
            // without checking.
            if (!_generalDesignFailures.ContainsKey(status))
            {
                return new string[] {};
            }
            return _generalDesignFailures[status];
        }

        /// <summary>
        /// Adds a reportable failed check.
        /// </summary>
        /// <param name="status">The failure detail for the reportable failure.</param>
        /// <remarks>This is currently just used for reaction checks.</remarks>
        public void AddSingleCheck(HangerDesignStatus status)
        {
            // Contains is a linear scan, so each add costs time proportional to the list length.
            if (!_singleReactionCheckFailures.Contains(status))
            {
                _singleReactionCheckFailures.Add(status);
            }
        }

        /// <summary>
        /// Adds a reportable failed check.
        /// </summary>
        /// <param name="status">The failure detail for the reportable failure.</param>
        /// <remarks>This is currently just used for reaction checks.</remarks>
        public void AddOverallCheck(HangerDesignStatus status)
        {
            if (!_overallReactionCheckFailures.Contains(status))
            {
                _overallReactionCheckFailures.Add(status);
            }
        }

        /// <summary>
        /// Gets all the design failures
        /// </summary>
        /// <returns>A complete list of all design failures from currently existing failure statuses</returns>
        private List<HangerDesignStatus> GetAllDesignFailures()
        {
            // General keys come first, then single checks, then overall checks, and callers see
            // them in that order.
            List<HangerDesignStatus> ret = new List<HangerDesignStatus>(_generalDesignFailures.Keys);

            //filter the multiple reaction check failures
            foreach (HangerDesignStatus value in _singleReactionCheckFailures)
            {
                if (!ret.Contains(value))
                {
                    ret.Add(value);
                }
            }
            // Single and overall checks are filtered against what is already gathered, so each
            // status appears once.
            foreach (HangerDesignStatus value in _overallReactionCheckFailures)
            {
                if (!ret.Contains(value))
                {
                    ret.Add(value);
                }
            }

            return ret;
        }

        #endregion//Methods

        #region ICloneable Members

        public object Clone()
        {
            // This is a shallow copy. The clone shares every dictionary and list with the
            // original, so adding a failure to one shows up in the other.
            return this.MemberwiseClone();
        }

        #endregion

        #region FailureRange
        /// <summary>
        /// Represents a general numeric range that caused an engineered connection problem.
        /// </summary>
        [Serializable]
        [XmlRepresentable]
        public class FailureRange
        {
            #region Internal Fields
            /// <summary>
            /// A null minimum or maximum means that bound does not apply.
            /// </summary>
            private float _value;
            private float? _minValue;
            private float? _maxValue;
            private string _valueDescription;
            private string _minValueDescription;
            private string _maxValueDescription;
            #endregion

            #region Constructor
            /// <summary>
            /// Initializes a new instance of the <see cref="DesignFailureLog.FailureRange"/> class.
            /// </summary>
            /// <param name="value">The value.</param>
            /// <param name="minValue">The minimum value.</param>
            /// <param name="maxValue">The maximum value.</param>
            public FailureRange(float value, float? minValue, float? maxValue = null)
            {
                _value = value;
                _minValue = minValue;
                _maxValue = maxValue;
                // Descriptions default to empty, not null, so AreSame compares two ranges built
                // with this constructor as equal on descriptions.
                _valueDescription = String.Empty;
                _minValueDescription = String.Empty;
                _maxValueDescription = String.Empty;
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="DesignFailureLog.FailureRange"/> class.
            /// </summary>
            /// <param name="valueDescription">The object's value description.</param>
            /// <param name="value">The object's value.</param>
            /// <param name="minValueDescription">The object's minimum value description.</param>
            /// <param name="minValue">The object's minimum value.</param>
            /// <param name="maxValueDescription">The object's maximum value description.</param>
            /// <param name="maxValue">The object's maximum value.</param>
            public FailureRange(string valueDescription, float value, string minValueDescription, float? minValue, string maxValueDescription, float? maxValue)
            {
                _value = value;
                _minValue = minValue;
                _maxValue = maxValue;
                _valueDescription = valueDescription;
                _minValueDescription = minValueDescription;
                _maxValueDescription = maxValueDescription;
            }
            #endregion
            #region Methods
            
            /// <summary>
            /// A value indicating whether this <see cref="FailureRange"/> is the same as a <paramref name="failureRange"/>.
            /// </summary>
            /// <param name="failureRange">The check failure range.</param>
            /// <returns><c>true</c> if they contain the same values; otherwise <c>false</c>.</returns>
            public bool AreSame(FailureRange failureRange)
            {
                // Comparing with null gives false.
                bool rVal = false;

                if (failureRange != null)
                {
                    rVal = true;
                    if (ValueDescription != failureRange.ValueDescription)
                    {
                        rVal = false;
                    }
                    // A mismatch in value or minimum description sets the result to false but does
                    // not stop the checks. If the maximum description matches, the value check
                    // still runs and can only set false again, so the result stays correct.
                    if (MinValueDescription != failureRange.MinValueDescription)
                    {
                        rVal = false;
                    }
                    if (MaxValueDescription != failureRange.MaxValueDescription)
                    {
                        rVal = false;
                    }
                    else if (!Tolerance.IsNearEqual(Value, failureRange.Value))
                    {
                        rVal = false;
                    }
                    else
                    {
                        // Bounds are compared only when both sides have them. A null bound on
                        // either side counts as matching any value, so {min 2} and {min null} are
                        // the same.
                        if (MinValue != null)
                        {
                            if (failureRange.MinValue != null)
                            {
                                // A minimum mismatch returns at once, while a maximum mismatch
                                // sets the flag. Either way the result is false.
                                if (!Tolerance.IsNearEqual((double) MinValue, (double) failureRange.MinValue))
                                {
                                    return false;
                                }
                            }
                        }
                        if (MaxValue != null)
                        {
                            if (failureRange.MaxValue != null)
                            {
                                if (!Tolerance.IsNearEqual((double) MaxValue, (double) failureRange.MaxValue))
                                {
                                    rVal = false;
                                }
                            }
                        }
                    }
                }

                return rVal;
            }
            #endregion
            #region Properties
            /// <summary>
            /// Gets the value for the general numeric range.
            /// </summary>
            [XmlElement]
            public float Value
            {
                get { return _value; }
            }

            /// <summary>
            /// Gets the minimum value range.
            /// </summary>
            /// <remarks>
            /// This value may not have an associated value.
            /// </remarks>
            [XmlElement]
            public float? MinValue
            {
                get { return _minValue; }
            }

            /// <summary>
            /// Gets the maximum value range.
            /// </summary>
            /// <remarks>
            /// This value may not have an associated value.
            /// </remarks>
            [XmlElement]
            public float? MaxValue
            {
                get { return _maxValue; }
            }

            /// <summary>
            /// Gets the value description.
            /// </summary>
            [XmlElement]
            public string ValueDescription
            {
                get { return _valueDescription; }
            }

            /// <summary>
            /// Gets the min value description.
            /// </summary>
            [XmlElement]
            public string MinValueDescription
            {
                get { return _minValueDescription; }
            }

            /// <summary>
            /// Gets the max value description.
            /// </summary>
            [XmlElement]
            public string MaxValueDescription
            {
                get { return _maxValueDescription; }
            }
            #endregion
        }
        #endregion
        #region ReactionConditionCheckInformation
        /// <summary>
        /// Represents simple calculation check information for a reaction condition check.
        /// </summary>
        [Serializable]
        [XmlRepresentable]
        public class ReactionConditionCheckInformation
        {
            #region Internal Fields
            /// <summary>
            /// Null means the value was never set; IsValid requires both values to be set.
            /// </summary>
            private bool? _isUsedConstructDepthReduced = null;
            private float? _usedConstructDepth = null;
            #endregion

            #region Constructor
            /// <summary>
            /// Initializes a new instance of the <see cref="DesignFailureLog.ReactionConditionCheckInformation"/> class.
            /// </summary>
            public ReactionConditionCheckInformation()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="DesignFailureLog.ReactionConditionCheckInformation"/> class.
            /// </summary>
            /// <param name="reactionConditionCheckInformation">Information about the prior information.</param>
            public ReactionConditionCheckInformation(DesignFailureLog.ReactionConditionCheckInformation reactionConditionCheckInformation)
                :this()
            {
                if (reactionConditionCheckInformation != null)
                {
                    // This copies values from the other instance, so the new instance is
                    // independent. A null source leaves both fields null.
                    _isUsedConstructDepthReduced = reactionConditionCheckInformation._isUsedConstructDepthReduced;
                    _usedConstructDepth = reactionConditionCheckInformation._usedConstructDepth;
                }
            }
            #endregion

            #region Properties
            /// <summary>
            /// Gets or sets a value indicating whether the construct depth was reduced during a prior calculation.
            /// </summary>
            /// <value>
            ///   <c>true</c> if [is used construct depth reduced]; otherwise, <c>false</c>.
            /// </value>
            [XmlElement]
            public bool? IsUsedConstructDepthReduced
            {
                get { return _isUsedConstructDepthReduced; }
                set { _isUsedConstructDepthReduced = value; }
            }

            /// <summary>
            /// Gets or sets a value indicating the depth of the used construct.
            /// </summary>
            [XmlElement]
            public float? UsedConstructDepth
            {
                get { return _usedConstructDepth; }
                set { _usedConstructDepth = value; }
            }
            #endregion

            #region Public Properties
            /// <summary>
            /// Determines if the current object is valid
            /// </summary>
            public bool IsValid
            {
                get { return _isUsedConstructDepthReduced != null && _usedConstructDepth != null; }
            }
            #endregion
        }
        #endregion
        #region Failure Conditions
        /// <summary>
        /// Represents the information associated with the condition that failed the reaction check.
        /// </summary>
        [Serializable]
        [XmlRepresentable]
        public class ConditionFailure
        {
            #region Internal Fields
            private bool? _isSupporting;
            private string _name;
            private string _resultNote;
            private HangerConditionType _conditionType;
            /// <summary>
            /// This is created in the default constructor and exposed without a setter, so it is
            /// never null unless deserialization replaces it.
            /// </summary>
            private Dictionary<ConditionCheckStatus, FailureRange> _failureRanges;
            private ReactionConditionCheckInformation _reactionConditionCheckInformation;
            #endregion

            #region Constructor
            /// <summary>
            /// Initializes a new instance of the <see cref="DesignFailureLog.ConditionFailure"/> class.
            /// Both a Name and a ResultNote are required for this constructor.
            /// </summary>
            public ConditionFailure()
            {
                _isSupporting = null;
                _name = String.Empty;
                _resultNote = String.Empty;
                _conditionType = HangerConditionType.Unknown;
                _failureRanges = new Dictionary<ConditionCheckStatus, FailureRange>();
                _reactionConditionCheckInformation = null;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="DesignFailureLog.ConditionFailure"/> class.
            /// </summary>
            /// <param name="conditionFailure">The condition failure to copy data from.</param>
            /// <remarks>
            /// Use this constructor if the <see cref="DesignFailureLog.ConditionFailure"/> will have FailureRanges.
            /// Both a Name and a ResultNote are required for this constructor.
            /// </remarks>
            public ConditionFailure(DesignFailureLog.ConditionFailure conditionFailure)
                : this()
            {
                if (conditionFailure != null)
                {
                    // The reaction information is copied, so changing it through one failure does
                    // not change it for the other. Failure ranges are rebuilt one by one.
                    _isSupporting = conditionFailure.IsSupporting;
                    _name = conditionFailure.Name;
                    _resultNote = conditionFailure.ResultNote;
                    _conditionType = conditionFailure.ConditionType;
                    _reactionConditionCheckInformation = conditionFailure.ReactionConditionCheckInformation != null
                        ? new DesignFailureLog.ReactionConditionCheckInformation(conditionFailure.ReactionConditionCheckInformation)
                        : null;

                    if (conditionFailure.FailureRanges != null)
                    {
                        foreach (ConditionCheckStatus status in conditionFailure.FailureRanges.Keys)
                        {
                            FailureRange failureRange = conditionFailure.FailureRanges[status];

                            // Null ranges in the source are dropped. A source holding a null entry
                            // therefore gives a copy with a smaller count, and AreSame then
                            // reports the two as different.
                            if (failureRange != null)
                            {
                                _failureRanges.Add(status,
                                                   new FailureRange(failureRange.ValueDescription, failureRange.Value,
                                                                    failureRange.MinValueDescription,
                                                                    failureRange.MinValue,
                                                                    failureRange.MaxValueDescription,
                                                                    failureRange.MaxValue));
                            }
                        }
                    }
                }
            }
            #endregion

            #region Methods

            /// <summary>
            /// A value indicating whether this <see cref="ConditionFailure"/> is the same as a <paramref name="conditionFailure"/>.
            /// </summary>
            /// <param name="conditionFailure">The check failure range.</param>
            /// <returns><c>true</c> if they contain the same values; otherwise <c>false</c>.</returns>
            public bool AreSame(ConditionFailure conditionFailure)
            {
                // As in FailureRange.AreSame, comparing with null gives false here.
                bool rVal = conditionFailure != null;

                if (conditionFailure != null)
                {
                    // IsSupporting is compared only when both sides have a value; null acts as a
                    // wildcard, as the property documents.
                    if (conditionFailure.IsSupporting != null)
                    {
                        if(IsSupporting != null)
                        {
                            if (conditionFailure.IsSupporting != IsSupporting)
                            {
                                return false;
                            }
                        }
                    }

                    if (conditionFailure.ConditionType != ConditionType)
                    {
                        rVal = false;
                    }
                    else
                    if (conditionFailure.Name != Name)
                    {
                        rVal = false;
                    }
                    else if (conditionFailure.ResultNote != ResultNote)
                    {
                        rVal = false;
                    }
                    else if (conditionFailure.FailureRanges.Count != FailureRanges.Count)
                    {
                        rVal = false;
                    }
                        // are the reaction condition equal?
                    else if (!this.AreSame(conditionFailure.ReactionConditionCheckInformation, this.ReactionConditionCheckInformation))
                    {
                        rVal = false;
                    }
                    else
                    {
                        // examine each fail range
                        foreach (KeyValuePair<ConditionCheckStatus, FailureRange> failRange in conditionFailure.FailureRanges)
                        {
                            if (FailureRanges.ContainsKey(failRange.Key))
                            {
                                FailureRange laThis = failRange.Value;

                                // This runs this range's AreSame against the other's range, so
                                // nulls and the near-equality tolerance follow
                                // FailureRange.AreSame.
                                if (FailureRanges[failRange.Key].AreSame(laThis))
                                {
                                    // same continue
                                    continue;
                                }
                                else
                                {
                                    // not the same, fails, get out
                                    rVal = false;
                                    break;
                                }
                            }
                            else
                            {
                                // does not contain the range, fails, get out
                                rVal = false;
                                break;
                            }
                        }
                    }
                }

                return rVal;
            }


            /// <summary>
            /// Test if two <see cref="ReactionConditionCheckInformation"/> instances are same.
            /// </summary>
            /// <param name="reactInfo1">First ReactionConditionCheckInformation instance.</param>
            /// <param name="reactInfo2">Second ReactionConditionCheckInformation instance.</param>
            /// <returns>True, if they are same.</returns>
            private bool AreSame(ReactionConditionCheckInformation reactInfo1, ReactionConditionCheckInformation reactInfo2)
            {
                bool rv = true;
                // Two nulls count as the same, and exactly one null counts as different. Each
                // field must be set on both sides or on neither; a depth is then compared with
                // tolerance.
                if ((reactInfo1 != null) && (reactInfo2 != null))
                {
                    if (rv)
                    {
                        bool isRIFilled = reactInfo1.IsUsedConstructDepthReduced != null;
                        bool isREFilled = reactInfo2.IsUsedConstructDepthReduced != null;
                        if (isRIFilled != isREFilled ||
                            (isRIFilled && isREFilled && reactInfo1.IsUsedConstructDepthReduced.Value != reactInfo2.IsUsedConstructDepthReduced.Value))
                        {
                            rv = false;
                        }
                    }
                    if(rv)
                    {
                        bool isRIFilled = reactInfo1.UsedConstructDepth != null;
                        bool isREFilled = reactInfo2.UsedConstructDepth != null;
                        if(isRIFilled != isREFilled ||
                            (isRIFilled && isREFilled && !Tolerance.IsNearEqual(reactInfo1.UsedConstructDepth.Value, (double)reactInfo2.UsedConstructDepth.Value)))
                            
                        {
                            rv = false;
                        }
                    }
                }
                else if((reactInfo1 != null && reactInfo2 == null) || ((reactInfo1 == null && reactInfo2 != null)))
                {
                    rv = false;
                }
                return rv;
            }


            #endregion
            #region Properties

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="ConditionFailure"/> is for a supporting condition (not-supporting when the value is <c>false</c>, or any value when <c>null</c>).
            /// </summary>
            [XmlElement]
            public bool? IsSupporting
            {
                get
                {
                    return this._isSupporting;
                }
                set
                {
                    this._isSupporting = value;
                }
            }


            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            [XmlElement]
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            /// <summary>
            /// Gets or sets the result note.
            /// </summary>
            [XmlElement]
            public string ResultNote
            {
                get { return _resultNote; }
                set { _resultNote = value; }
            }

            /// <summary>
            /// Gets or sets the association results from the reaction condition net and skew calculations
            /// </summary>
            [XmlElement]
            public ReactionConditionCheckInformation ReactionConditionCheckInformation
            {
                get { return _reactionConditionCheckInformation; }
                set { _reactionConditionCheckInformation = value; }
            }
            /// <summary>
            /// Gets a value indicating whether this instance is information only.
            /// </summary>
            [XmlElement]
            public bool IsInformationOnly
            {
                // This is true when reaction information is present and no range was recorded,
                // meaning the entry carries data rather than a limit breach.
                get { return _reactionConditionCheckInformation != null && (_failureRanges == null || _failureRanges.Count == 0); }
            }

            /// <summary>
            /// Gets or sets the type of the condition.
            /// </summary>
            [XmlEnumerableElement]
            public HangerConditionType ConditionType
            {
                get { return _conditionType; }
                set { _conditionType = value; }
            }

            /// <summary>
            /// Gets the failure ranges.
            /// </summary>
            /// <remarks>The range of what the failure condition was attempted to meet.</remarks>
            [XmlEnumerableElement]
            public Dictionary<ConditionCheckStatus, FailureRange> FailureRanges
            {
                get { return _failureRanges; }
            }

            #endregion
        }
        #endregion
    }
}
