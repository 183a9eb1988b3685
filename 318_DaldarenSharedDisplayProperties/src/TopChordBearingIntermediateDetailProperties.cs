using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.Persistence.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using Daldaren.Materials;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Class that encapsulates the details for posi-strut truss roof detail. These properties describe how a posi-strut
    /// roof detail should look like.
    /// </summary>
    [Serializable]
    public class TopChordBearingIntermediateDetailProperties : PropertiesBase, IRoofTrussDetailProperty, ISerializable, ISettingDependency, IDeserializationCallback
    {
        /// <summary>
        /// Controls the serialized format version to target (writing) or source (reading).
        /// </summary>
        private enum SerializedVersion
        {
            /// <summary>
            /// Enum order matters: versions are compared with &lt;=, so any new entry goes before
            /// Current and never after it.
            /// </summary>
            AddedCommonDetailProps, // Introduced fields shared across detail types (aka, not just posiStrut)
            Current                 // <--- retain the last one. Do not directly define other instances.
        };

        // Properties
        private EndVerticalPlyCount leftEndVerticalPlies;
        private EndVerticalPlyCount rightEndVerticalPlies;
        private float bearingGapDistance;
        private bool continuousBottomChord;
        private bool includeBlock;
        private TopChordIntermediateDetailProperties _intermediateDetailProps;

        /// <summary>
        /// Set to Current by every constructor except the deserializing one, where SerializeHelper
        /// is expected to fill it and OnDeserialization then upgrades it.
        /// </summary>
        SerializedVersion _serializedVersion;

        /// <summary>
        /// Default constructor. Sets all values to their defaults.
        /// </summary>
        public TopChordBearingIntermediateDetailProperties() : base()
        {
            this.InitializeDefaultValues();
            _serializedVersion = SerializedVersion.Current;
        }

        /// <summary>
        /// Constructor that takes the intermediate detail data and block material and sets this instance to those values
        /// </summary>
        /// <param name="data"></param>
        public TopChordBearingIntermediateDetailProperties(IRoofPosiStrutTopChordBearingIntermediateData data, NonDesignMaterialSelection blockMaterial)
        {
            this.InitializeDefaultValues();
            _serializedVersion = SerializedVersion.Current;
            // The ply, gap, continuous chord and block fields take their defaults from
            // InitializeDefaultValues; the intermediate props come from the given data.
            IntermediateDetailProps = TopChordIntermediateDetailProperties.New_FromTopChordIntermediateInterface(data, blockMaterial);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="src">The other object to copy data from.</param>
        public TopChordBearingIntermediateDetailProperties(TopChordBearingIntermediateDetailProperties src) : base(src)
        {
            leftEndVerticalPlies = src.leftEndVerticalPlies;
            rightEndVerticalPlies = src.rightEndVerticalPlies;
            bearingGapDistance = src.bearingGapDistance;
            continuousBottomChord = src.continuousBottomChord;
            IncludeBlock = src.IncludeBlock;
            // Built through the New factory from the source's props instead of assigning the same
            // reference.
            IntermediateDetailProps = TopChordIntermediateDetailProperties.New(src.IntermediateDetailProps);
            _serializedVersion = SerializedVersion.Current;
        }

        #region Properties

        /// <summary>
        /// Get/Set LeftEndVerticalPlies. By default set to one (i.e. use one member to make the vertical)
        /// </summary>
        public EndVerticalPlyCount LeftEndVerticalPlies { get => leftEndVerticalPlies; internal set => leftEndVerticalPlies = value; }

        /// <summary>
        /// Get/set the right endVertical plyCount
        /// </summary>
        public EndVerticalPlyCount RightEndVerticalPlies { get => rightEndVerticalPlies; internal set => rightEndVerticalPlies = value; }

        /// <summary>
        /// Get/Set the distance of the gap between the front vertical and the bottom chord splice(s) if any. 
        /// </summary>
        public float BearingGapDistance { get => bearingGapDistance; internal set => bearingGapDistance = value; }

        /// <summary>
        /// Get/Set whether the bottom chord is continuous.
        /// </summary>
        public bool ContinuousBottomChord { get => continuousBottomChord; internal set => continuousBottomChord = value; }

        /// <summary>
        /// Get/Set whether the detail includes a block.
        /// </summary>
        public bool IncludeBlock { get => includeBlock; internal set => includeBlock = value; }

        public TopChordIntermediateDetailProperties IntermediateDetailProps { get => _intermediateDetailProps; set => _intermediateDetailProps = value; }

        #endregion

        #region Common Methods

        public IRoofTrussDetailProperty Copy()
        {
            return new TopChordBearingIntermediateDetailProperties(this);
        }

        public bool SameDetailProperties(object obj)
        {
            TopChordBearingIntermediateDetailProperties other = obj as TopChordBearingIntermediateDetailProperties;

            // IntermediateDetailProps is compared by reference, so it matches only when both sides
            // hold the same instance, as produced by Intern. The gap is compared within the Units
            // tolerance, so tiny float differences still count as equal.
            return other != null
                && this.leftEndVerticalPlies == other.leftEndVerticalPlies
                && this.rightEndVerticalPlies == other.rightEndVerticalPlies
                && Units.EqualWithinTolerance(this.bearingGapDistance, other.bearingGapDistance)
                && this.continuousBottomChord == other.continuousBottomChord
                && this.IncludeBlock == other.IncludeBlock
                && ReferenceEquals(IntermediateDetailProps, other.IntermediateDetailProps)
                && this._serializedVersion == other._serializedVersion;
        }

        public override void InitializeDefaultValues()
        {
            leftEndVerticalPlies = EndVerticalPlyCount.One;
            rightEndVerticalPlies = EndVerticalPlyCount.One;
            // The default gap is 10 display units, stored after conversion to internal units.
            bearingGapDistance = UnitsFactory.DefaultInstance.DistanceToInternal(10.0f);
            continuousBottomChord = false;
            IncludeBlock = false;
            IntermediateDetailProps = TopChordIntermediateDetailProperties.New();
        }
        #endregion

        #region Serialized/Deserialization Methods

        public TopChordBearingIntermediateDetailProperties(SerializationInfo info, StreamingContext context)
        {
            // Field restoration is left to SerializeHelper; OnDeserialization runs afterwards to
            // fill what the stream lacks.
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region ISettingDependency

        public IEnumerable<SettingDependencyData> GetSettingDependencies()
        {
            return Enumerable.Empty<SettingDependencyData>();
        }

        public bool ContainConsiderLists { get => true; }

        #endregion


        #region IDeserializationCallback Members

        /// <summary>
        /// Only restores the NonPersisted members of the PropertiesBase, protected
        /// members and internal data members not part of the serialization stream need to
        /// be established via this method. This is a callback method that is secondary to 
        /// implementing the ISerializable interface.
        /// </summary>
        /// <param name="sender"></param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Streams written at AddedCommonDetailProps or earlier hold no usable intermediate
            // props, so a fresh default replaces them before interning.
            if (_serializedVersion <= SerializedVersion.AddedCommonDetailProps)
            {
                IntermediateDetailProps = TopChordIntermediateDetailProperties.New();
            }

            // Interning swaps in a shared instance, which the reference comparison in
            // SameDetailProperties relies on.
            IntermediateDetailProps = TopChordIntermediateDetailProperties.Intern(IntermediateDetailProps);

            // record this to be safe/working in case we loaded and then re-saved before
            // the value got updated in a fall through case.
            _serializedVersion = SerializedVersion.Current;
        }

        #endregion
    }
}
