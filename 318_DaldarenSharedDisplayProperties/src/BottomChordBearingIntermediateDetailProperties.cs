using System;
using System.Collections.Generic;

using System.Linq;

using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;

using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	#region BottomChordBearingIntermediateDetailProperties
	/// <summary>
	/// Settings for one intermediate bottom-chord bearing: vertical count and orientation, plus the
	/// shared intermediate detail settings held in IntermediateDetailProps.
	/// </summary>
	[Serializable]
	public class BottomChordBearingIntermediateDetailProperties : PropertiesBase, IRoofTrussDetailProperty, IPersist, ISerializable, ISettingDependency, IDeserializationCallback
    {
		#region SerializedVersion
		/// <summary>
		/// Stored with the object so OnDeserialization can tell how old the data is. Add new
		/// members just before Current and never reorder, since the comparison there relies on
		/// declaration order.
		/// </summary>
		private enum SerializedVersion
		{
			AddedCommonDetailProps,		// Development 25.2 release
			Current
		}
		#endregion

		#region Member Variables
		private EndVerticalPlyCount numberOfVerticals;
        private MemberOrientationType memberOrientation;

        private BottomChordIntermediateDetailProperties _intermediateDetailProps;
		private SerializedVersion _serializedVersion;
		#endregion
		#region Constructors/Destructor
		public BottomChordBearingIntermediateDetailProperties()
		{
			InitializeDefaultValues();
			_serializedVersion = SerializedVersion.Current;
		}

		/// <summary>
		/// The vertical count and orientation take their default values, IntermediateDetailProps
		/// comes from the given data, and _serializedVersion is set to Current.
		/// </summary>
		public BottomChordBearingIntermediateDetailProperties(IRoofPosiStrutBottomChordBearingIntermediateData data)
		{
			InitializeDefaultValues();
			IntermediateDetailProps = BottomChordIntermediateDetailProperties.New_FromBottomChordIntermediateInterface(data);
			_serializedVersion = SerializedVersion.Current;
		}

		/// <summary>Copy all properties from the given source</summary>
		/// <param name="src">The property object to copy from</param>
		public BottomChordBearingIntermediateDetailProperties(BottomChordBearingIntermediateDetailProperties src)
			: base(src)
		{
			numberOfVerticals = src.numberOfVerticals;
            memberOrientation = src.memberOrientation;

            // The nested properties come from BottomChordIntermediateDetailProperties.New rather
            // than being shared by reference with the source.
            IntermediateDetailProps = BottomChordIntermediateDetailProperties.New(src.IntermediateDetailProps);
            
            _serializedVersion = SerializedVersion.Current;
		}

		public IRoofTrussDetailProperty Copy()
		{
			return new BottomChordBearingIntermediateDetailProperties(this);
		}

		/// <summary>
		/// IntermediateDetailProps is compared with ==, so the result depends on how that type
		/// defines equality or on instances being interned. The serialized version also takes part
		/// in the comparison.
		/// </summary>
		public bool SameDetailProperties(object obj)
		{
			BottomChordBearingIntermediateDetailProperties props = obj as BottomChordBearingIntermediateDetailProperties;

			return (props != null) &&
                    (numberOfVerticals == props.numberOfVerticals) &&
                    (memberOrientation == props.memberOrientation) &&
                    (IntermediateDetailProps == props.IntermediateDetailProps) &&
                    (_serializedVersion == props._serializedVersion);
		}

		#endregion

		#region Public Properties
		/// <summary>Gets or sets the number of verticals in the end vertical</summary>
		public EndVerticalPlyCount NumberOfVerticals
		{
			get { return numberOfVerticals; }
			internal set { numberOfVerticals = value; }
		}

		/// <summary>Gets or sets the member orientation of the end verticals</summary>
		public MemberOrientationType MemberOrientation
		{
			get { return memberOrientation; }
			internal set { memberOrientation = value; }
		}

        /// <summary> Gets or sets inner roof properties </summary>
        public BottomChordIntermediateDetailProperties IntermediateDetailProps
        {
            get { return _intermediateDetailProps; }
            set { _intermediateDetailProps = value; }
        }

        #endregion

        #region Overrides
        public override void InitializeDefaultValues()
		{
			numberOfVerticals = EndVerticalPlyCount.One;
			memberOrientation = MemberOrientationType.Plumb;
			IntermediateDetailProps = BottomChordIntermediateDetailProperties.New();
		}
		#endregion

		#region Serialization Constructor
		/// <summary>Constructor called during deserialization</summary>
		/// <param name="info">The stored data storage instance</param>
		/// <param name="context">The data streaming context</param>
		public BottomChordBearingIntermediateDetailProperties(SerializationInfo info, StreamingContext context)
			: base()
		{
			// SerializeHelper fills the fields; OnDeserialization then upgrades older data and
			// brings _serializedVersion to Current.
			SerializeHelper.DataIn(this, info, context);
		}
		#endregion

		#region ISerializable Overrides
		/// <summary>Method to output the data from this truss object to the given stream.</summary>
		/// <param name="info">The stored data storage instance</param>
		/// <param name="context">The data streaming context</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion

		#region ISettingDependency Methods
		public IEnumerable<SettingDependencyData> GetSettingDependencies()
		{
			return Enumerable.Empty<SettingDependencyData>();
		}
		
		public bool ContainConsiderLists
		{
			get { return true; }
		}
		#endregion

		#region IDeserializationCallback Methods
		void IDeserializationCallback.OnDeserialization(object sender) {
			// Data saved at AddedCommonDetailProps or earlier has no usable intermediate detail
			// settings, so defaults replace whatever was read.
			if (_serializedVersion <= SerializedVersion.AddedCommonDetailProps) {
				// Development 25.2 release and previous
				IntermediateDetailProps = BottomChordIntermediateDetailProperties.New();
			}
			// Interning runs on every load, old or new, so loaded objects share instances in the
			// same way the == comparison in SameDetailProperties expects.
			IntermediateDetailProps = BottomChordIntermediateDetailProperties.Intern(IntermediateDetailProps);
			_serializedVersion = SerializedVersion.Current;
		}
		#endregion
	}
	#endregion
}
