using System;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Interfaces.Properties;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// This class contains everything that can be stored in file for a plumb overhang truss end detail.
    /// </summary>
    [Serializable]
    public class OverhangEndDetailProperties : CustomizableDetailProperties, IRoofTrussDetailProperty, IRoofDetailProperties, IPersist, ISerializable
    {
        #region private data members

        OverhangEndDetailTypes endDetailType;
        float verticalOffset;

        #endregion

        #region properties

        public OverhangEndDetailTypes EndDetailType
        {
            get { return endDetailType; }
            set { endDetailType = value; }
        }

        public float VerticalOffset
        {
            get { return verticalOffset; }
            set { verticalOffset = value; }
        }

        #endregion

        #region ICustomDetailProperties members

        /// <summary>
        /// Custom detail
        /// </summary>
        public override bool IsCustomDetail
        {
            get { return EndDetailType == OverhangEndDetailTypes.Custom; }
        }

        public override CustomDetailCondition DetailConditionType
        {
            get { return CustomDetailCondition.Roof; }
        }

        /// <summary>
        /// Compares two objects, returns true if they are the same
        /// </summary>
        public override bool SameDetailProperties(object obj)
        {
            // compare the base class first
            if (!base.SameDetailProperties(obj))
                return false;

            OverhangEndDetailProperties rightSide = obj as OverhangEndDetailProperties;

            if (rightSide != null)
            {
                // compare detail type
                if (endDetailType != rightSide.endDetailType)
                    return false;

                // compare vertical offset
                if (!Units.EqualWithinTolerance(verticalOffset, rightSide.verticalOffset, Units.Type.Distance))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Compareable method for overhangs.
        /// </summary>
        private protected override bool SameProperties(CustomizableDetailProperties other)
        {
            var rightSide = other as OverhangEndDetailProperties;
            //check the base first
            return rightSide != null &&
                base.SameProperties(rightSide) &&
                EndDetailType == rightSide.EndDetailType &&
                Units.EqualWithinTolerance(VerticalOffset, rightSide.VerticalOffset, Units.Type.Distance);
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public OverhangEndDetailProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public OverhangEndDetailProperties(OverhangEndDetailProperties src)
            : base(src)
        {
            endDetailType = src.EndDetailType;
            verticalOffset = src.VerticalOffset;
        }

        /// <summary>
        /// Initialize the detail from a Framing Model.
        /// </summary>
        public OverhangEndDetailProperties(IRoofOverhangEndData detailData)
        {
            switch (detailData.OverhangEndDetailType)
            {
                case RoofOverhangEndDetailType.Level:
                    endDetailType = OverhangEndDetailTypes.Level;
                    break;
                case RoofOverhangEndDetailType.Plumb:
                    endDetailType = OverhangEndDetailTypes.Plumb;
                    break;
                case RoofOverhangEndDetailType.Square:
                    endDetailType = OverhangEndDetailTypes.Square;
                    break;
                case RoofOverhangEndDetailType.DoubleCut:
                    // DoubleCut stays DoubleCut only under the job or roof truss settings
                    // container configuration; elsewhere it becomes AdvanceSquareEnd.
                    endDetailType = (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.JobPropertiesSettingsContainer | LormeNix.Settings.Configuration.RoofTrussSettingsContainer)) ? OverhangEndDetailTypes.DoubleCut : OverhangEndDetailTypes.AdvanceSquareEnd;
                    break;
                default:
                    endDetailType = OverhangEndDetailTypes.Square;
                    break;
            }
            // The model offset is read as inches and stored in internal length units; for example
            // 6 becomes the internal equivalent of 6 inches.
            verticalOffset = UnitsFactory.DefaultInstance.DistanceToInternal(detailData.VerticalOffset, Units.LengthUnits.Inches);
        }

        /// <summary>
        /// Resets all default values to a default state
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Only the type is reset; verticalOffset keeps its current value.
            endDetailType = OverhangEndDetailTypes.Plumb;
        }

        /// <summary>
        /// Copies the properties from one object over to another
        /// </summary>
        /// <returns>A copy of this object</returns>
        public override IRoofTrussDetailProperty Copy()
        {
            return new OverhangEndDetailProperties(this);
        }

        /// <summary>
        /// Gets a clone of this object
        /// </summary>
        public override object Clone()
        {
            return Copy();
        }

        #region ISerializable

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        protected OverhangEndDetailProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Serializes this object
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion

        #region IRoofDetailProperties implementation
        /// <summary>
        /// Allows for the update of all the base roof detail properties
        /// </summary>
        /// <param name="overhangType"></param>
        /// <param name="verticalOffset"></param>
        /// <param name="heelType"></param>
        public void UpdateRoofDetailProperties(OverhangTypes overhangType, float verticalOffset, HeelReductionMethod heelType)
        {
            // Plumb is the fallback for any overhang type not matched below. heelType is not used.
            endDetailType = OverhangEndDetailTypes.Plumb;
            if (overhangType == OverhangTypes.Level)
            {
                this.endDetailType = OverhangEndDetailTypes.Level;
            }
            else if (overhangType == OverhangTypes.Square)
            {
                this.endDetailType = OverhangEndDetailTypes.Square;
            }
            else if (overhangType == OverhangTypes.DoubleCut)
            {
                this.endDetailType = OverhangEndDetailTypes.DoubleCut;
            }
            // The offset is stored as given, with no unit conversion.
            this.verticalOffset = verticalOffset;
        }
        #endregion
    }
}
