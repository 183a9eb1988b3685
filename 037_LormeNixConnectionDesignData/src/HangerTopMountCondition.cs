using System;
using System.Globalization;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// A hanger condition that defines a top mounted hanger.
    /// </summary>
    public class HangerTopMountCondition : HangerCondition
    {
        #region FIELD_MEMBERS
        /// <summary>
        /// Specifies the starting offset of the bearing tab on the left.
        /// </summary>
        private float _leftBearingTabStart;
        /// <summary>
        /// Specifies the ending offset of the bearing tab on the left.
        /// </summary>
        private float _leftBearingTabEnd;
        /// <summary>
        /// Specifies the starting offset of the bearing tab on the right.
        /// </summary>
        private float _rightBearingTabStart;
        /// <summary>
        /// Specifies the ending offset of the bearing tab on the right.
        /// </summary>
        private float _rightBearingTabEnd;
        /// <summary>
        /// Specifies the overall length of the left tail of the load bearing tab.
        /// </summary>
        private float _leftTabDepth;
        /// <summary>
        /// Specifies the overall length of the right tail of the load bearing tab.
        /// </summary>
        private float _rightTabDepth;

        private float _minFlangeLength;
        private float _maxFlangeLength;
        private float _verticalTolerance;
        private bool _matchConstructTops;
        private bool _matchConstructVerticalSegments;
        private bool _mathchHangerToSupportedVerticalSegment;
        #endregion 

        #region PROPERTIES
        /// <summary>
        /// Gets or sets the starting offset of the bearing tab on the left in inches.
        /// </summary>
        public float LeftBearingTabStart
        {
            get { return _leftBearingTabStart; }
            set { _leftBearingTabStart = value; }
        }

        /// <summary>
        /// Gets or sets the ending offset of the bearing tab on the left in inches.
        /// </summary>
        public float LeftBearingTabEnd
        {
            get { return _leftBearingTabEnd; }
            set { _leftBearingTabEnd = value; }
        }

        /// <summary>
        /// Gets or sets the starting offset of the bearing tab on the right in inches.
        /// </summary>
        public float RightBearingTabStart
        {
            get { return _rightBearingTabStart; }
            set { _rightBearingTabStart = value; }
        }

        /// <summary>
        /// Gets or sets the ending offset of the bearing tab on the right in inches.
        /// </summary>
        public float RightBearingTabEnd
        {
            get { return _rightBearingTabEnd; }
            set { _rightBearingTabEnd = value; }
        }

        /// <summary>
        /// Gets or sets the overall length of the left tail of the load bearing tab in inches.
        /// </summary>
        public float LeftTabDepth
        {
            get { return _leftTabDepth; }
            set { _leftTabDepth = value; }
        }

        /// <summary>
        /// Gets or sets the overall length of the right tail of the load bearing tab in inches.
        /// </summary>
        public float RightTabDepth
        {
            get { return _rightTabDepth; }
            set { _rightTabDepth = value; }
        }

        public float MinFlangeLength
        {
            get { return _minFlangeLength; }
            set { _minFlangeLength = value; }
        }

        public float MaxFlangeLength
        {
            get { return _maxFlangeLength; }
            set { _maxFlangeLength = value; }
        }

        public float VerticalTolerance
        {
            get { return _verticalTolerance; }
            set { _verticalTolerance = value; }
        }

        public bool MatchConstructTops
        {
            get { return _matchConstructTops; }
            set { _matchConstructTops = value; }
        }

        public bool MatchConstructVerticalSegments
        {
            get { return _matchConstructVerticalSegments; }
            set { _matchConstructVerticalSegments = value; }
        }

        public bool MathchHangerToSupportedVerticalSegment
        {
            get { return _mathchHangerToSupportedVerticalSegment; }
            set { _mathchHangerToSupportedVerticalSegment = value; }
        }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        /// <summary>
        /// Default constructor
        /// </summary>
        public HangerTopMountCondition() 
            : base()
        {
            // The constructor chain sets the condition type and name here, so every other
            // constructor starts from these defaults before any parameter overrides them.
            ConditionType = HangerConditionType.TopMount;
            Name = HangerConditionType.TopMount.ToString();
            // A value of -1 is left on any tab offset or depth that the parameter array does not
            // supply or that fails to parse as a float.
            _leftBearingTabStart = -1;
            _leftBearingTabEnd = -1;
            _rightBearingTabStart = -1;
            _rightBearingTabEnd = -1;
            _leftTabDepth = -1;
            _rightTabDepth = -1;
            // The flange limits start at the extremes of float, so with no values supplied any
            // flange length lies between them.
            _minFlangeLength = float.MinValue;
            _maxFlangeLength = float.MaxValue;
            // With a tolerance of 0 and all three match flags false, a condition built from a
            // short parameter array keeps these values.
            _verticalTolerance = 0;
            _matchConstructTops = false;
            _matchConstructVerticalSegments = false;
            _mathchHangerToSupportedVerticalSegment = false;
        }

        /// <summary>
        /// Constructor used by the NTDatabase.
        /// </summary>
        /// <param name="hangerConditionUsageType">The usage that this condition should be applied to when part of a 
        /// set of <see cref="HangerCondition"/> objects</param>
        internal HangerTopMountCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            // Only the usage type is added here; the type, name and numeric defaults come from the
            // default constructor.
            ConditionUsageType = hangerConditionUsageType;
        }

        /// <summary>
        /// Constructor used by the VBC
        /// </summary>
        /// <param name="name">The name of this object used to identify it.</param>
        /// <param name="hangerConditionUsageType">The usage that this condition should be applied to when part of a 
        /// set of <see cref="HangerCondition"/> objects</param>
        internal HangerTopMountCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            // This replaces the default name, which is the text of HangerConditionType.TopMount.
            Name = name;
        }

        /// <summary>
        /// Constructor used by the VBC
        /// </summary>
        /// <param name="name">The name of this object used to identify it.</param>
        /// <param name="hangerConditionUsageType">The usage that this condition should be applied to 
        /// when part of a set of <see cref="HangerCondition"/> objects</param>
        /// <param name="parameters">An array of parameterd describing the data in this object</param>
        internal HangerTopMountCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            :this(name, hangerConditionUsageType)
        { 
            // A null array throws, but an empty or one-element array is accepted and leaves every
            // default in place.
            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }
            // Index 0 is never read here; values start at index 1, in the same order as the
            // properties are declared.
            float parsedValue;
            // Each field is set only when its index exists and the text parses, so a blank or
            // unreadable entry keeps the default instead of failing the whole load.
            if (parameters.Length > 1 && float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
            {
                this.LeftBearingTabStart = parsedValue;
            }
            if (parameters.Length > 2 && float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
            {
                this.LeftBearingTabEnd = parsedValue;
            }
            if (parameters.Length > 3 && float.TryParse(parameters[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
            {
                this.RightBearingTabStart = parsedValue;
            }
            if (parameters.Length > 4 && float.TryParse(parameters[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
            {
                this.RightBearingTabEnd = parsedValue;
            }
            if (parameters.Length > 5 && float.TryParse(parameters[5], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
            {
                this.LeftTabDepth = parsedValue;
            }
            if (parameters.Length > 6 && float.TryParse(parameters[6], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
            {
                this.RightTabDepth = parsedValue;
            }
            // Min and max flange lengths are stored as given; nothing here checks that the minimum
            // is not above the maximum.
            if (parameters.Length > 7 && float.TryParse(parameters[7], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
            {
                MinFlangeLength = parsedValue;
            }
            if (parameters.Length > 8 && float.TryParse(parameters[8], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
            {
                MaxFlangeLength = parsedValue;
            }
            if (parameters.Length > 9 && float.TryParse(parameters[9], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue))
            {
                VerticalTolerance = parsedValue;
            }
            // A flag becomes true only for the exact text "true", ignoring case and outer spaces;
            // "1", "yes" or any other text leaves it false.
            if (parameters.Length > 10 && parameters[10].ToLower().Trim() == "true")
            {
                MatchConstructTops = true;
            }
            if (parameters.Length > 11 && parameters[11].ToLower().Trim() == "true")
            {
                MatchConstructVerticalSegments = true;
            }
            if (parameters.Length > 12 && parameters[12].ToLower().Trim() == "true")
            {
                MathchHangerToSupportedVerticalSegment = true;
            }
        }
        #endregion CONSTRUCTORS

        #region POLYMORPHIC_FUNCTIONS

        /// <summary>
        /// Returns true of the data within this object equals the passed in object.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>True if this object equals the passed in object, false otherwise.</returns>
        public override bool DataEquals(object obj)
        {
            // Every field must match for a true result, including the three flags and the
            // tolerance.
            if (this == null || obj == null)
            {
                return false;
            }
            else
            {
                // The exact runtime types must match, so a subclass instance never equals a base
                // instance here.
                if (base.GetType() != obj.GetType())
                {
                    return false;
                }
                else
                {
                    HangerTopMountCondition testCondition = (HangerTopMountCondition)obj;

                    // float.Equals compares exact values, so 1.0 and 1.0000001 are unequal, while
                    // two NaN values count as equal.
                    if (this.LeftBearingTabStart.Equals(testCondition.LeftBearingTabStart))
                    {
                        if (this.LeftBearingTabEnd.Equals(testCondition.LeftBearingTabEnd))
                        {
                            if (this.RightBearingTabStart.Equals(testCondition.RightBearingTabStart))
                            {
                                if (this.RightBearingTabEnd.Equals(testCondition.RightBearingTabEnd))
                                {
                                    if (this.LeftTabDepth.Equals(testCondition.LeftTabDepth))
                                    {
                                        if (this.RightTabDepth.Equals(testCondition.RightTabDepth))
                                        {
                                            if (this.MinFlangeLength.Equals(testCondition.MinFlangeLength))
                                            {
                                                if (this.MaxFlangeLength.Equals(testCondition.MaxFlangeLength))
                                                {
                                                    if (this.VerticalTolerance.Equals(testCondition.VerticalTolerance) &&
                                                        this.MatchConstructTops == testCondition.MatchConstructTops &&
                                                        this.MatchConstructVerticalSegments == testCondition.MatchConstructVerticalSegments &&
                                                        this.MathchHangerToSupportedVerticalSegment == testCondition.MathchHangerToSupportedVerticalSegment)
                                                    {
                                                        return true;
                                                    }
                                                    else
                                                    {
                                                        return false;
                                                    }
                                                }
                                                else
                                                {
                                                    return false;
                                                }
                                            }
                                            else
                                            {
                                                return false;
                                            }
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        #endregion POLYMORPHIC_FUNCTIONS
    }
}
