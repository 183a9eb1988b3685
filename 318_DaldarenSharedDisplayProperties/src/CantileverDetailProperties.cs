using System;

using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;

using System.Collections.Generic;
using System.Linq;

using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	#region CantileverDetailProperties
	/// <summary>
	/// Base for the cantilever end settings: detail type, end vertical plies, orientation and
	/// setback, plus nested end detail and box gutter settings. Subclasses supply Copy.
	/// </summary>
	[Serializable]
	public abstract class CantileverDetailProperties : PropertiesBase, IRoofTrussDetailProperty, IPersist, ISerializable, ISettingDependency, IDeserializationCallback {
		#region SerializedVersion
		/// <summary>
		/// Version of the saved data, read by OnDeserialization. Keep Current last and do not
		/// reorder the members.
		/// </summary>
		private enum SerializedVersion
		{
			AddedCommonDetailProps,		// Development 25.2 release
			Current
		}
		#endregion

		#region Member Variables
		private PosiStrutRoofEndDetailTypes detailType;
		private EndVerticalPlyCount endVerticalPlies;
        private MemberOrientationType verticalMemberOrientation;
        private float endVerticalSetback;

		private EndDetailProperties _endDetailProps;
		private BoxGutterProperties _boxGutterProps;
		private SerializedVersion _serializedVersion;
		#endregion

		#region Constructors/Destructor
		public CantileverDetailProperties()
		{
			InitializeDefaultValues();
			_serializedVersion = SerializedVersion.Current;
		}
		/// <summary>
		/// Only the nested settings are filled here. The plain fields keep their zero defaults, not
		/// InitializeDefaultValues, and _serializedVersion is left at its first member.
		/// </summary>
		public CantileverDetailProperties(IRoofPosiStrutCantileverDetailData data, NonDesignMaterialSelection ribbonBlockMaterial)
		{
			EndDetailProps = EndDetailProperties.New();
			// Starts from a default EndDetailProperties and then applies the interface data and
			// ribbon block material on top of it.
			EndDetailProps = EndDetailProperties.New_FromBottomChordEndInterface(EndDetailProps, data, ribbonBlockMaterial);
			BoxGutterProps = new BoxGutterProperties();
		}

		/// <summary>Copy all properties from the given source</summary>
		/// <param name="src">The property object to copy from</param>
		public CantileverDetailProperties(CantileverDetailProperties src) : base(src) {
			endVerticalPlies = src.endVerticalPlies;
			DetailType = src.DetailType;
			VerticalMemberOrientation = src.VerticalMemberOrientation;
			EndVerticalSetback = src.EndVerticalSetback;
			EndDetailProps = EndDetailProperties.New(src.EndDetailProps);
			BoxGutterProps = new BoxGutterProperties(src.BoxGutterProps);
			_serializedVersion = SerializedVersion.Current;
		}

		public abstract IRoofTrussDetailProperty Copy();

		#endregion

		#region Public Properties
		/// <summary>Gets or sets the detail to be used at the end of the chord</summary>
		public PosiStrutRoofEndDetailTypes DetailType {
			get { return detailType; }
			internal set { detailType = value; }
		}

		/// <summary>Gets or sets the number of verticals in the end vertical</summary>
		public EndVerticalPlyCount EndVerticalPlies {
			get { return endVerticalPlies; }
			internal set { endVerticalPlies = value; }
		}

		/// <summary>Gets or sets the member orientation of the end verticals</summary>
		public MemberOrientationType VerticalMemberOrientation {
			get { return verticalMemberOrientation; }
			internal set { verticalMemberOrientation = value; }
		}

		/// <summary>Gets or sets the amount the first truss end vertical is setback from the first truss</summary>
		public float EndVerticalSetback {
			get { return endVerticalSetback; }
			internal set { endVerticalSetback = value; }
		}

		/// <summary>Gets inner End Detail properties</summary>
		public EndDetailProperties EndDetailProps {
			get { return _endDetailProps; }
			set { _endDetailProps = value; }
		}

		/// <summary>Gets inner box and gutter properties</summary>
		public BoxGutterProperties BoxGutterProps {
			get { return _boxGutterProps; }
			set { _boxGutterProps = value; }
		}

		#endregion

		#region System
		public virtual bool SameDetailProperties(object obj) {
			// Exact runtime type match, so two different subclasses never compare equal even when
			// all shared fields match.
			if (obj == null || GetType() != obj.GetType()) { return false; }

			return SameProperties((CantileverDetailProperties)obj);
		}


		/// <summary>
		/// Subclasses that add fields should override this and combine their checks with this base
		/// result.
		/// </summary>
		private protected virtual bool SameProperties(CantileverDetailProperties other) {
			return endVerticalPlies == other.endVerticalPlies &&
				   DetailType == other.DetailType &&
				   VerticalMemberOrientation == other.VerticalMemberOrientation &&
				   Units.EqualWithinTolerance(EndVerticalSetback, other.EndVerticalSetback, Units.Type.Distance) &&
				   EndDetailProps == other.EndDetailProps &&
				   BoxGutterProps == other.BoxGutterProps &&
				   _serializedVersion == other._serializedVersion;
        }
		#endregion

		#region Overrides
		public override void InitializeDefaultValues()
		{
			// The end vertical defaults to two plies with no ribbon and a zero setback.
			endVerticalPlies = EndVerticalPlyCount.Two;
			DetailType = PosiStrutRoofEndDetailTypes.NoRibbon;
			VerticalMemberOrientation = MemberOrientationType.Plumb;
			EndVerticalSetback = 0.0f;
			EndDetailProps = EndDetailProperties.New();
			BoxGutterProps = new BoxGutterProperties();
		}
		#endregion

		#region Serialization Constructor
		/// <summary>Constructor called during deserialization</summary>
		/// <param name="info">The stored data storage instance</param>
		/// <param name="context">The data streaming context</param>
		protected CantileverDetailProperties(SerializationInfo info, StreamingContext context)
			: base()
		{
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
			// Data saved at AddedCommonDetailProps or earlier gets default end detail settings.
			// The box gutter settings are not reset here.
			if (_serializedVersion <= SerializedVersion.AddedCommonDetailProps) {
				EndDetailProps = EndDetailProperties.New();
			}
			// Runs on every load so that == comparisons see shared instances.
			EndDetailProps = EndDetailProperties.Intern(EndDetailProps);
			_serializedVersion = SerializedVersion.Current;
		}
		#endregion
	}
	#endregion
}
