/*
 * Holds the roof-specific descriptive truss settings: one overhang detail object and one end
 * detail type for each end of the truss. The constructors and InitializeDefaultValues give both
 * overhangs a Plumb end and both ends a Heel detail. The copy constructor duplicates the overhang
 * objects, so a copy and its source can be edited separately. Serialized instances are rebuilt
 * through SerializeHelper.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.DescriptiveTruss;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DescriptiveRoofTrussProperties : DescriptiveTrussProperties
    {
        /// <summary>
        /// The end detail choices for a roof truss end; LocDisplayName supplies the localized name
        /// shown for each value.
        /// </summary>
        public enum RoofEndDetailTypes
        {
            [LocDisplayName(Strings.ID.anno_riv_heel)]
            Heel,
        }
        #region Constructors

        /// <summary>
        /// Builds a roof truss with Plumb overhangs and Heel details at both ends.
        /// </summary>
        public DescriptiveRoofTrussProperties() : base()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// The supplied overhang objects replace the default ones after InitializeDefaultValues
        /// runs. They therefore keep their own EndDetailType rather than Plumb, and they are stored
        /// by reference, so the caller shares them; only the two end detail types take the Heel
        /// default.
        /// </summary>
        public DescriptiveRoofTrussProperties(OverhangEndDetailProperties leftOverhangDetailProperties, OverhangEndDetailProperties rightOverhangDetailProperties) : base()
        {
            InitializeDefaultValues();
            this.leftOverhangDetailProperties = leftOverhangDetailProperties;
            this.rightOverhangDetailProperties = rightOverhangDetailProperties;
        }

        public DescriptiveRoofTrussProperties(DescriptiveRoofTrussProperties propertiesToCopy)
            : base(propertiesToCopy)
        {
            // New OverhangEndDetailProperties instances are built from the source's objects, so
            // editing this copy's overhangs does not change the source.
            this.leftOverhangDetailProperties = new OverhangEndDetailProperties(propertiesToCopy.leftOverhangDetailProperties);
            this.rightOverhangDetailProperties = new OverhangEndDetailProperties(propertiesToCopy.rightOverhangDetailProperties);
            this.leftEndDetailType = propertiesToCopy.leftEndDetailType;            
            this.rightEndDetailType = propertiesToCopy.rightEndDetailType;                  
        }
        #endregion

        #region Class properties

        /// <summary>
        /// Field initializers run before any constructor body, so both overhang objects exist
        /// before InitializeDefaultValues or SerializeHelper.DataIn writes to them.
        /// </summary>
        private OverhangEndDetailProperties leftOverhangDetailProperties = new OverhangEndDetailProperties();
        private OverhangEndDetailProperties rightOverhangDetailProperties = new OverhangEndDetailProperties();
                
        private RoofEndDetailTypes leftEndDetailType;
        private RoofEndDetailTypes rightEndDetailType;
        #endregion

        #region Properties

        /// <summary>
        /// Get/Set the Left Overhang Detail Properties
        /// </summary>
        public OverhangEndDetailProperties LeftOverhangDetailProperties
        {
            get { return leftOverhangDetailProperties; }
            // Stores the given reference without copying it.
            set { leftOverhangDetailProperties = value; }
        }

        /// <summary>
        /// Get/Set the Right Overhang Detail Properties
        /// </summary>
        public OverhangEndDetailProperties RightOverhangDetailProperties
        {
            get { return rightOverhangDetailProperties; }
            set { rightOverhangDetailProperties = value; }
        }

        public RoofEndDetailTypes LeftEndDetailType
        {
            get { return leftEndDetailType; }
            set { leftEndDetailType = value; }
        }
        public RoofEndDetailTypes RightEndDetailType
        {
            get { return rightEndDetailType; }
            set { rightEndDetailType = value; }
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Always Roof, whatever the stored values are.
        /// </summary>
        public override DescriptiveBuildType DescriptiveBuildType { get { return DescriptiveBuildType.Roof; } }

        /// <summary>
        /// Base defaults are applied first, and the roof fields are then set on top: Plumb for both
        /// overhang ends and Heel for both truss ends.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            this.leftOverhangDetailProperties.EndDetailType = OverhangEndDetailTypes.Plumb;
            this.rightOverhangDetailProperties.EndDetailType = OverhangEndDetailTypes.Plumb;
            this.leftEndDetailType = RoofEndDetailTypes.Heel;
            this.rightEndDetailType = RoofEndDetailTypes.Heel;
        }
        #endregion
        #region Serialization

        /// <summary>
        /// Used by .NET serialization; SerializeHelper.DataIn fills the fields from info, and
        /// InitializeDefaultValues is not called here.
        /// </summary>
        private DescriptiveRoofTrussProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
