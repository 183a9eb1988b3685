using System;
using System.Globalization;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// A hanger condition that defines the dimensions of a top mounted hanger using a vertical web.
    /// </summary>
    public class HangerVerticalWebCondition : HangerCondition
    {
        #region FIELD_MEMBERS
        /// <summary>
        /// Specifies the minimum web thickness required.
        /// </summary>
        private float _webRequiredWidth;
        /// <summary>
        /// Specifies the minimum web height required.
        /// </summary>
        private float _webRequiredHeight;

        /// <summary>
        /// Specifies the minimum bottom chord height required.
        /// </summary>
        private float _bottomChordMinHeight;
        /// <summary>
        /// Specifies the maximum bottom chord height required.
        /// </summary>
        private float _bottomChordMaxHeight;
        #endregion FIELD_MEMBERS

        #region PROPERTIES
        /// <summary>
        /// Gets or sets the minimum web thickness required.
        /// </summary>
        public float WebRequiredWidth
        {
            get { return _webRequiredWidth; }
            set { _webRequiredWidth = value; }
        }

        /// <summary>
        /// Gets or sets the minimum web height required.
        /// </summary>
        public float WebRequiredHeight
        {
            get { return _webRequiredHeight; }
            set { _webRequiredHeight = value; }
        }

        /// <summary>
        /// Gets or sets the minimum bottom chord height required.
        /// </summary>
        public float BottomChordMinHeight
        {
            get { return _bottomChordMinHeight; }
            set { _bottomChordMinHeight = value; }
        }

        /// <summary>
        /// Gets or sets the maximum bottom chord height required.
        /// </summary>
        public float BottomChordMaxHeight
        {
            get { return _bottomChordMaxHeight; }
            set { _bottomChordMaxHeight = value; }
        }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        /// <summary>
        /// Default constructor
        /// </summary>
        public HangerVerticalWebCondition() 
            : base()
        {
            // All four sizes start at 0 when the parameter array leaves them out or they fail to
            // parse.
            ConditionType = HangerConditionType.VerticalWeb;
            Name = HangerConditionType.VerticalWeb.ToString();
            _webRequiredWidth = 0;
            _webRequiredHeight = 0;
            _bottomChordMinHeight = 0;
            _bottomChordMaxHeight = 0;
        }

        /// <summary>
        /// Constructor used by the NTDatabase.
        /// </summary>
        /// <param name="hangerConditionUsageType">The usage that this condition should be applied to when part of a 
        /// set of <see cref="HangerCondition"/> objects</param>
        internal HangerVerticalWebCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            // Only the usage type is added here; the condition type, name and zero sizes come from
            // the default constructor.
            ConditionUsageType = hangerConditionUsageType;
        }

        /// <summary>
        /// Constructor used by the VBC
        /// </summary>
        /// <param name="name">The name of this object used to identify it.</param>
        /// <param name="hangerConditionUsageType">The usage that this condition should be applied to when part of a 
        /// set of <see cref="HangerCondition"/> objects</param>
        internal HangerVerticalWebCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            // This replaces the default name, which is the text of
            // HangerConditionType.VerticalWeb.
            Name = name;
        }

        /// <summary>
        /// Constructor used by the VBC
        /// </summary>
        /// <param name="name">The name of this object used to identify it.</param>
        /// <param name="hangerConditionUsageType">The usage that this condition should be applied to 
        /// when part of a set of <see cref="HangerCondition"/> objects</param>
        /// <param name="parameters">An array of parameterd describing the data in this object</param>
        internal HangerVerticalWebCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            :this(name, hangerConditionUsageType)        
        {
            // A null array throws; shorter arrays are accepted and keep the zero defaults for the
            // missing entries.
            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }
            float parsedFloat;
            // As in the other conditions, index 0 is skipped and values are read from index 1 in
            // declaration order.
            if (parameters.Length > 1 && float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedFloat))
            {
                WebRequiredWidth = parsedFloat;
            }
            if (parameters.Length > 2 && float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedFloat))
            {
                WebRequiredHeight = parsedFloat;
            }
            // The bottom chord minimum and maximum are stored as given, with no check that minimum
            // is not above maximum.
            if (parameters.Length > 3 && float.TryParse(parameters[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedFloat))
            {
                BottomChordMinHeight = parsedFloat;
            }
            if (parameters.Length > 4 && float.TryParse(parameters[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedFloat))
            {
                BottomChordMaxHeight = parsedFloat;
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
            if (this == null || obj == null)
            {
                return false;
            }
            else
            {
                if (base.GetType() != obj.GetType())
                {
                    return false;
                }
                else
                {
                    HangerVerticalWebCondition testCondition = (HangerVerticalWebCondition)obj;

                    // All four sizes are compared with exact float equality.
                    if (this.WebRequiredWidth.Equals(testCondition.WebRequiredWidth))
                    {
                        if (this.WebRequiredHeight.Equals(testCondition.WebRequiredHeight))
                        {
                            if (this.BottomChordMinHeight.Equals(testCondition.BottomChordMinHeight))
                            {
                                if (this.BottomChordMaxHeight.Equals(testCondition.BottomChordMaxHeight))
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
            }
        }      
        #endregion POLYMORPHIC_FUNCTIONS
    }
}
